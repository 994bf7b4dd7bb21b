/*
 * Start button of the login scene. _StartGame advances to the next scene only when canIn is set;
 * otherwise it shows a login tip and slides in the account panel. StartGame resolves missing
 * references and then advances in every case. LoginInfoCallBack stores the server's msgId as the
 * global UID.
 */
using UnityEngine;

public class DALMELIN_Login_StartButton : MonoBehaviour
{
    public TP_scIntro_ProcedureSequence tp_scIntro_ProcedureSequence;
    public DALMELIN_LoginInfo dalmelin_loginInfo;
    public DALMELIN_Login_NetAreaNowChoose netAreaNowChoose;
    public GameObject AccountInfoInput;

    public bool canIn;

    public void _StartGame()
    {
        if (canIn)
        {
            tp_scIntro_ProcedureSequence.GoNextScnee();
        }
        else
        {
            TipBox.AddInfo("请先登录游戏");
            if (!AccountInfoInputAnimatorControl.NowStateIsIn)
            {
                AccountInfoInput.GetComponent<AccountInfoInputAnimatorControl>().In();
            }
        } 
    }

    public void StartGame()
    {
        if (!tp_scIntro_ProcedureSequence)
        {
            tp_scIntro_ProcedureSequence = GameObject.Find("IntroProcedure").GetComponent<TP_scIntro_ProcedureSequence>();
        }
        if (!dalmelin_loginInfo)
        {
            dalmelin_loginInfo = transform.parent.parent.GetComponent<DALMELIN_LoginInfo>();
        }
        if (!netAreaNowChoose)
        {
            // With a plain name, FindChild searches only the parent's direct children, so
            // LoginBack must be a sibling of this button.
            netAreaNowChoose = transform.parent.FindChild("LoginBack").GetComponent<DALMELIN_Login_NetAreaNowChoose>();
        }

        tp_scIntro_ProcedureSequence.GoNextScnee();
    }

    /* 登录信息回调函数 */
    public void LoginInfoCallBack(string loginInfo)
    {
        // The string is only checked for emptiness; the fields read below come from
        // loginInfoReturn as DALMELIN_LoginInfo.ToObjectReturn last filled it.
        if (loginInfo.Length < 1)
        {
            Debug.Log("Error");
            return;
        }
        // A msgId of 0, which is also the default for a reply that was never parsed, is treated as
        // an error.
        if (dalmelin_loginInfo.loginInfoReturn.msgId == 0)
        {
            Debug.Log("Error");
            return;
        }
        if (dalmelin_loginInfo.loginInfoReturn.saveTime == 0)
        {
            //新账号,不存在数据,使用UID去查账户信息
            GlobalClass.GlobalUID = dalmelin_loginInfo.loginInfoReturn.msgId.ToString();
            Debug.Log(dalmelin_loginInfo.loginInfoReturn.msgId);
            Debug.Log(dalmelin_loginInfo.loginInfoReturn.saveTime);
        }
        else
        {
            //已有该账号,使用UID去查账户信息
            GlobalClass.GlobalUID = dalmelin_loginInfo.loginInfoReturn.msgId.ToString();
            Debug.Log(dalmelin_loginInfo.loginInfoReturn.msgId);
            Debug.Log(dalmelin_loginInfo.loginInfoReturn.saveTime);
        }
    }
}
