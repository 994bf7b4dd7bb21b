/*
 * Feedback form. Btn_Submit checks the fields, copies them into the shared DALMELIN_FeedbackInfo
 * and posts the JSON as 'FeedBackInfo'. Success and Cancel enable the buttons in the array again
 * and close the form. A failure only shows a tip, so the form stays open with its input.
 */
using UnityEngine;
using UnityEngine.UI;

public class DALMELIN_QuestionFeedback_Window : MonoBehaviour
{

    public InputField Title;
    public InputField Content;
    public InputField QQ;
    public InputField Email;
    public InputField Mobine;

    /* 反馈信息的json脚本 */
    public DALMELIN_FeedbackInfo feedbackInfo;

    /* 挂载需要屏蔽的按钮的脚本 */
    public Button[] button = new Button[3];
	void Start () {
	
	}
	// 点击提交按钮时执行相应操作
    public void Btn_Submit(){


            /* 检查填写的信息是否完整，以及QQ是否格式正确，信息正确反馈信息并做出相应操作*/
            if (Content.text == string.Empty || Content.text == "（必填）请输入您要反馈的信息")
            {
                TipBox.AddInfo("内容信息填充不完整");
                return;
            }
            // As with the content, QQ counts as missing when it is empty or still shows its
            // placeholder; each check stops before anything is sent.
            if (QQ.text == string.Empty || QQ.text == "(必填)")
            {
                TipBox.AddInfo("QQ信息填充不完整");
                return;
            }

            // Only ASCII digits pass, so '12345' is accepted while '12 345' or an email address is
            // rejected.
            if (!System.Text.RegularExpressions.Regex.IsMatch(QQ.text, "^[0-9]+$"))
            {
                TipBox.AddInfo("QQ号格式不正确");
                return;
            }
            feedbackInfo.feedBackInfo.title  = Title.text;
            feedbackInfo.feedBackInfo.content = Content.text;
            feedbackInfo.feedBackInfo.qq = QQ.text;
            feedbackInfo.feedBackInfo.email = Email.text;
            feedbackInfo.feedBackInfo.mobine = Mobine.text;
            // version and platformID are constants; updateTime is today's date in the current
            // culture's short format, without the time.
            feedbackInfo.feedBackInfo.version = "1";
            feedbackInfo.feedBackInfo.updateTime = System.DateTime.Now.ToShortDateString().ToString();
            feedbackInfo.feedBackInfo.platformID = 1;
            string Json_Str = feedbackInfo.ToJson();
            Debug.Log(Json_Str);
            NetWorkManager.getInstance().SendRequestData("FeedBackInfo", Json_Str, 
                                                         new NetWorkManager.CallBackFunc(FeedBackCallBackSucceed),
                                                         new NetWorkManager.CallBackFunc(FeedBackCallBackFail));
        

    }

    /* 信息回馈成功回调函数 */
    public void FeedBackCallBackSucceed(string str)
    {
        TipBox.AddInfo("问题反馈上传成功，谢谢您的支持");
        // Every array element must be assigned, since each one is dereferenced.
        for (int i = 0; i < button.Length; ++i )
        {
            button[i].enabled = true;
        }
        gameObject.SetActive(false);
    }

    /* 信息回馈失败回调函数 */
    public void FeedBackCallBackFail(string str)
    {
        TipBox.AddInfo("问题反馈上传失败，请检查您的网络连接");
    }
    public void Btn_Cancel(){
        Debug.Log(gameObject);
        for (int i = 0; i < button.Length; ++i)
        {
            button[i].enabled = true;
        }
        gameObject.SetActive(false);
    }
}
