/*
 * On scene entry, closes any level that JW_UM recorded, then requests the daily sign-in data and
 * the shop data unless JW_Data already holds them. Replies are parsed with LitJson and stored in
 * JW_Data. A sign-in reply with isSign 0 also opens the sign-in window.
 */
using UnityEngine;
using SELSATIX.U3D.Utilities;

public class JW_Update_Data : MonoBehaviour {

    // Use this for initialization
    void Awake() {
        // Does nothing unless JW_UM.StartLevel recorded a level; Awake runs before any request in
        // Start.
        JW_UM.FinishLevel();
    }
	
	// Use this for initialization
	void Start () {

        Request_List();

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Request_List
    /// </summary>
    void Request_List() {

        Request_Sign_Data();
        Request_Shop_Data();

    }


    /// <summary>
    /// 拉去当天的签到数据
    /// </summary>
    [ContextMenu("Request_Sign_Data")]
    void Request_Sign_Data() {
        print("Request_Sign_Data");

        // No request is made when the data is already cached, so re-entering the scene does not
        // reopen the window through this path.
        if (JW_Data.m_SignGetVO == null) {
            string n_Data = LitJson.JsonMapper.ToJson(new JW_Class.JW_Uid(GlobalClass.GlobalUID));
            print(n_Data);

            NetWorkManager.getInstance().GetRequestData("Signget", n_Data, Resive_Sign_Data, Resive_Sign_Error);
        }

        

    }


    void Resive_Sign_Data(string State_Data) {
        print(State_Data);

        JW_Class.SignGetVO n_SignGet = LitJson.JsonMapper.ToObject<JW_Class.SignGetVO>(State_Data);
        if (n_SignGet != null) {
            JW_Data.Set_SignGetVO(n_SignGet);

            Open_Sign_Win(n_SignGet);
        }

    }

    void Resive_Sign_Error(string _Data) {

    }


    /// <summary>
    /// 如果签到数据的结果是可签到阶段，那么开启签到窗口
    /// </summary>
    void Open_Sign_Win(JW_Class.SignGetVO _SignGetVO) {
        // Only isSign 0 opens the window, and only when a TestUIManager exists in the scene.
        if (_SignGetVO.isSign == 0) {

            TestUIManager _manager = FindObjectOfType<TestUIManager>();

            if (_manager != null) {
                _manager.OpenWindow("UI_Sign_Window");
            }

        }
    }



    /// <summary>
    /// 拉去钻石信息
    /// </summary>
    void Request_Shop_Data() {
        print("Request_Shop_Data");

        if (JW_Data.m_ShopVO == null) {
            string n_Data = LitJson.JsonMapper.ToJson(new JW_Class.JW_Uid(GlobalClass.GlobalUID));

            NetWorkManager.getInstance().GetRequestData("Shop", n_Data, Resive_Shop_Data, Net_Error);
        }
    }

    void Resive_Shop_Data(string _Data) {

        print(_Data);

        JW_Class.ShopVO n_ShopVO = LitJson.JsonMapper.ToObject<JW_Class.ShopVO>(_Data);

        if (n_ShopVO != null) {
            JW_Data.Set_ShopVO(n_ShopVO);
        }

    }

    void Net_Error(string _Error) {
        print("Net_Error : " + _Error);

    }

}
