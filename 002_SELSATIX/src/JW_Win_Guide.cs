using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A guide overlay with a message, a button and a pointing finger; the last awakened instance is
/// kept in instance.
/// </summary>
public class JW_Win_Guide : MonoBehaviour {

    public delegate void Call_Back_Delegate();

    public Text text_Des;

    public Text text_But;

    //点击回调
    public Call_Back_Delegate call_Back;

    public GameObject showObject;

    public JW_Show_Finger show_Finger;

    public static JW_Win_Guide instance;

    // Use this for initialization
    void Awake() {

        instance = this;

    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 展示指导
    /// </summary>
    /// <param name="_Des">描述文字</param>
    /// <param name="_But">按钮文字</param>
    /// <param name="State_Delegate">回调</param>
    public void Show_Message(string _Des, string _But, Call_Back_Delegate State_Delegate) {
        // Replaces any earlier callback, so only the latest guide step answers the click.
        call_Back = State_Delegate;

        text_Des.text = _Des;
        text_But.text = _But;

        showObject.SetActive(true);
    }

    /// <summary>
    /// 按下确定按钮
    /// </summary>
    public void But_OK_Click() {

        print("But_OK_Click");

        if (call_Back != null) {
            call_Back();
        }

        Set_Show(false);
    }

    /// <summary>
    /// 按下背景后隐藏
    /// </summary>
    public void But_Bg_Click() {

        print("But_Bg_Click");
        if (call_Back != null) {
            call_Back();
        }

        Set_Show(false);
    }

    /// <summary>
    /// 开关显示
    /// </summary>
    public void Set_Show(bool State) {
        showObject.SetActive(State);
    }


    /// <summary>
    /// 设定显示位置
    /// </summary>
    public void Set_Show_Position(GameObject _ToObject, int _ShowIndext) {
        if (show_Finger != null) {
            show_Finger.Show_Position(_ToObject, _ShowIndext);
        }

    }




    [ContextMenu("Try_A")]
    public void Try_A() {

    }
}
