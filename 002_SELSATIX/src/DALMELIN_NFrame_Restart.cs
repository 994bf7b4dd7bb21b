/*
 * Rebuilds the NFrame object for a new account. ReStart clears PlayerPrefs, destroys the object
 * tagged NFrame and waits 0.3 seconds. It then instantiates a fresh copy from the prefab and waits
 * until NFrame.IsDone. Last, it requests notices and posts the initial account data; the account
 * reply sets diamonds to 0, starts JW_UM and advances the scene.
 */
using UnityEngine;
using System.Collections;

public class DALMELIN_NFrame_Restart : MonoBehaviour {
    public GameObject NFrameObject;
    public bool isRestarting;
    /// <summary>
    /// Static reference to the most recently created NFrame copy.
    /// </summary>
    public static GameObject NFrameNowObject;
    public TP_scIntro_ProcedureSequence tp_scIntro_ProcedureSequence;
    public void _ReStart()
    {
        StartCoroutine(ReStart());
    }

    public IEnumerator ReStart()
    {
        PlayerPrefs.DeleteAll();
        // Destroy only takes effect at the end of the frame; the wait that follows lets the old
        // object go before the new one is created.
        Destroy(GameObject.FindWithTag("NFrame"));
        yield return new WaitForSeconds(0.3f);
        GameObject newNFrame = Instantiate(NFrameObject, Vector3.zero, Quaternion.identity)
                                           as GameObject;
        yield return 0;
        NFrameNowObject = newNFrame;
        // Polled once per frame; the requests below run only after the new NFrame reports it is
        // ready.
        while (!SELSATIX.U3D.Frame.NFrame.IsDone())
        {
            yield return 0;
            
        }
        Debug.Log("NowNewNFrameDone");
        NetWorkManager.getInstance().GetRequestData("NoticeInfo", LitJson.JsonMapper.ToJson(new DALMELIN_UID(GlobalClass.GlobalUID)), new NetWorkManager.CallBackFunc(NoticeInfoCallBackAtFirst));
        NNSaveDataSystem.SavingDataToJson.GetAccountInfoAtFirst();
        string Account_Str = LitJson.JsonMapper.ToJson(NNSaveDataSystem.SavingDataToJson.accoutInfo); 
        NetWorkManager.getInstance().SendRequestData("AccountInfo", Account_Str, new NetWorkManager.CallBackFunc(AccountInfoCallBackAtFirst));
        isRestarting = true;
    }

    /* 信息回调函数 ,用于收到通告信息（'New Game'情况下）*/
    public void NoticeInfoCallBackAtFirst(string NoticeInfo)
    {
        Debug.Log("NoticeInfoJsonAtFirst is " + NoticeInfo);
        GlobalInfo.NoticeInfo = NoticeInfo;
    }

    /* 账户查询回调函数（‘NewGame’） */
    public void AccountInfoCallBackAtFirst(string str)
    {
        Debug.Log("AccountInfoCallBackAtFirst    " + str);
        Debug.Log("New Game In");
        SELSATIX.U3D.Frame.NFrame.Account.Role.SetSaveDataValue("diamond", 0);
        JW_UM.Start_UM(GlobalClass.GlobalUID);

        tp_scIntro_ProcedureSequence.GoNextScnee();
    }

    public IEnumerator GoNextSence()
    {
        yield return new WaitForSeconds(1f);
        tp_scIntro_ProcedureSequence.GoNextScnee();
    }

    void Update()
    {
    }
    

}
