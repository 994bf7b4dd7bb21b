/*
 * Drives the login request and the requests that follow it. Submit checks the password, fills the
 * shared DALMELIN_LoginInfo with user, password and chosen area, and posts 'LoginInfo'. When the
 * reply holds saveTime 10000000000, DALMELIN_NFrame_Restart rebuilds the NFrame, then fetches
 * notices and posts account data. Any other reply requests 'NoticeInfo', whose callback requests
 * 'AccountInfo', and that callback loads the save data and moves to the next scene. Credentials
 * and area are written to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text.RegularExpressions;
public class DALMELIN_Login_SubmitButton : MonoBehaviour
{
    public GameObject AccountInfoInput;
    public GameObject NetAreaNowChoose;
    public GameObject RootWindow;
    public Text passWordText;
    public InputField userNameInputField;
    public InputField passWordInputField;
    public DALMELIN_LoginInfo dalmelin_loginInfo;
    public DALMELIN_Login_NetAreaNowChoose netAreaNowChoose;
    public TP_scIntro_ProcedureSequence tp_scIntro_ProcedureSequence;
    public GameObject WaitingWindow;
    public DALMELIN_NFrame_Restart restart;

    void Start(){
        // Find only locates active objects, so IntroProcedure must be active when this runs.
        if (!tp_scIntro_ProcedureSequence)
        {
            tp_scIntro_ProcedureSequence = GameObject.Find("IntroProcedure").
                                               GetComponent<TP_scIntro_ProcedureSequence>();
        }

        
    }


    public void Submit()
    {
        // The pattern needs one or more ASCII letters or digits: 'abc123' passes, while an empty
        // field or 'abc 12' fails and nothing is sent.
        if (!System.Text.RegularExpressions.Regex.IsMatch(passWordInputField.text, "^[A-Za-z0-9]+$"))
        {
            TipBox.AddInfo("密码格式不正确");
            return;
        }
        // The waiting window stays up until one of the two callbacks hides it.
        WaitingWindow.SetActive(true);
        NetAreaNowChoose.SetActive(true);
        if (!RootWindow)
        {
            RootWindow = transform.parent.parent.parent.gameObject;
        }
        if (!dalmelin_loginInfo)
        {  
            dalmelin_loginInfo = RootWindow.GetComponent<DALMELIN_LoginInfo>();
        }
        if (!passWordText)
        {
            passWordText = transform.parent.FindChild("AccountInfoInput").
                FindChild("Password_Input").
                FindChild("PassWordText").GetComponent<Text>();
        }
        if (!passWordInputField)
        {
            passWordInputField = transform.parent.FindChild("AccountInfoInput").
                FindChild("Password_Input").
                GetComponent<InputField>();
        }

        // serverid is the area picked in the area list; type is set to 1 on every submit.
        dalmelin_loginInfo.loginInfo.id = userNameInputField.text;
        dalmelin_loginInfo.loginInfo.password = passWordInputField.text;
        dalmelin_loginInfo.loginInfo.serverid = netAreaNowChoose.NowChooseNetWorkArea;
        dalmelin_loginInfo.loginInfo.type = 1;
        string Json_Str = dalmelin_loginInfo.ToJson();

        
         NetWorkManager.getInstance().SendRequestData("LoginInfo",Json_Str , new NetWorkManager.CallBackFunc(LoginInfoCallBack),new NetWorkManager.CallBackFunc(LoginInfoCallBackFail));
    }

    /// <summary>
    /// On a network failure it hides the waiting window and shows a tip, leaving the account panel
    /// as it is.
    /// </summary>
    public void LoginInfoCallBackFail(string info)
    {
        WaitingWindow.SetActive(false);
        TipBox.AddInfo("网络异常,登录失败");
    }

    /* 登录信息回调函数 */
    public void LoginInfoCallBack(string loginInfo)
    {
        // Hidden first, so every early return below also clears it.
        WaitingWindow.SetActive(false);
        Debug.Log(loginInfo);
        Debug.Log("**********************************************");
        if (loginInfo.Length < 1)
        {
            Debug.Log("Error");
            return;
        }
        // A reply containing ':-4' counts as a rejected login: it is not parsed, and the panel
        // stays open.
        if (loginInfo.Contains(":-4"))
        {
            TipBox.AddInfo("登录失败,激活码或密码错误");
            return;
        }
        dalmelin_loginInfo.ToObjectReturn(loginInfo);
        // msgId becomes the global UID, so 0 is rejected.
        if (dalmelin_loginInfo.loginInfoReturn.msgId == 0)
        {
            Debug.Log("Error");
            return;
        }
        // Only this exact saveTime takes the restart path; any other value, 0 included, goes to
        // the existing-account branch.
        if (dalmelin_loginInfo.loginInfoReturn.saveTime == 10000000000L)
        {
            //新账号,不存在数据,使用UID去查账户信息
            GlobalClass.GlobalUID = dalmelin_loginInfo.loginInfoReturn.msgId.ToString();
            Debug.Log(dalmelin_loginInfo.loginInfoReturn.msgId);
            Debug.Log(dalmelin_loginInfo.loginInfoReturn.saveTime);
            PlayerPrefs.SetString("userName", userNameInputField.text);
            PlayerPrefs.SetString("passWord", passWordInputField.text);
            PlayerPrefs.SetInt("netAreaNowChoose", dalmelin_loginInfo.loginInfo.serverid);
            // StartCoroutine runs ReStart at once up to its first yield, and that part calls
            // PlayerPrefs.DeleteAll, wiping the three values just written; the writes after this
            // call store them again.
            restart._ReStart();
            

            PlayerPrefs.SetString("userName", userNameInputField.text);
            PlayerPrefs.SetString("passWord", passWordInputField.text);
            PlayerPrefs.SetInt("netAreaNowChoose", dalmelin_loginInfo.loginInfo.serverid);
        }
        else
        { 
            //已有该账号,使用UID去查账户信息
            GlobalClass.GlobalUID = dalmelin_loginInfo.loginInfoReturn.msgId.ToString();
            Debug.Log(dalmelin_loginInfo.loginInfoReturn.msgId);
            Debug.Log(dalmelin_loginInfo.loginInfoReturn.saveTime);
            PlayerPrefs.SetString("userName", userNameInputField.text);
            PlayerPrefs.SetString("passWord", passWordInputField.text);
            PlayerPrefs.SetInt("netAreaNowChoose", dalmelin_loginInfo.loginInfo.serverid);
            // Starts the existing-account chain: NoticeInfoCallBack then requests AccountInfo for
            // the same UID.
            NetWorkManager.getInstance().GetRequestData("NoticeInfo", LitJson.JsonMapper.ToJson(new DALMELIN_UID(GlobalClass.GlobalUID)), new NetWorkManager.CallBackFunc(NoticeInfoCallBack));
        }
            // Both branches reach this: the success tip shows and the panel hides before the
            // follow-up requests answer.
            TipBox.AddInfo("登录成功，开始游戏！");
            AccountInfoInput.SetActive(false);
    }

    /* 账户查询回调函数（‘NewGame’） */
    public void AccountInfoCallBackAtFirst(string str)
    {
        Debug.Log("AccountInfoCallBackAtFirst    " + str);
        Debug.Log("New Game In");
        SELSATIX.U3D.Frame.NFrame.Account.Role.SetSaveDataValue("diamond", 0);
        JW_UM.Start_UM(GlobalClass.GlobalUID);
        
        PlayerPrefs.SetString("userName", userNameInputField.text);
        PlayerPrefs.SetString("passWord", passWordInputField.text);
        PlayerPrefs.SetInt("netAreaNowChoose", dalmelin_loginInfo.loginInfo.serverid);
        tp_scIntro_ProcedureSequence.GoNextScnee();
    }

    public IEnumerator GoNextScreen()
    {
        yield return null;
        while (!SELSATIX.U3D.Frame.NFrame.IsDone())
        {
            yield return null;
        }
        tp_scIntro_ProcedureSequence.GoNextScnee();
    }

    /* 信息回调函数，用于收集账户信息 */
    public void AccountInfoCallBack(string AccountInfo)
    {
        // The raw reply goes into GlobalInfo even when empty. Only a non-empty reply is parsed
        // into the save system, starts JW_UM with the UID and advances the scene, so an empty one
        // leaves the player on this screen.
        Debug.Log("AccountInfoJson is " + AccountInfo);
        GlobalInfo.AccountInfo = AccountInfo;
        if (AccountInfo.Length > 0)
        {
            NNSaveDataSystem.SavingDataToJson.accoutInfo = LitJson.JsonMapper.ToObject<NNSaveDataSystem.AccountInfo>(AccountInfo);
            NNSaveDataSystem.SavingDataToJson.SetAccountInfo();

            JW_UM.Start_UM(GlobalClass.GlobalUID);
            tp_scIntro_ProcedureSequence.GoNextScnee();
        }
    }

    /* 信息回调函数，用于收集地图信息 */
    public void MapInfoCallBack(string MapInfo)
    {
        Debug.Log("MapInfoJson is " + MapInfo);
        GlobalInfo.MapInfo = MapInfo;
        
    }

    /* 信息回调函数 ,用于收到通告信息（'New Game'情况下）*/
    public void NoticeInfoCallBackAtFirst(string NoticeInfo)
    {
        Debug.Log("NoticeInfoJsonAtFirst is " + NoticeInfo);
        GlobalInfo.NoticeInfo = NoticeInfo;
    }
    /* 信息回调函数 ,用于收到通告信息*/
    public void NoticeInfoCallBack(string NoticeInfo)
    {
        // Stores the notice text for DALMELIN_NoticeInfo to parse when enabled, then asks for the
        // account data.
        Debug.Log("NoticeInfoJson is " + NoticeInfo);
        GlobalInfo.NoticeInfo = NoticeInfo;
        NetWorkManager.getInstance().GetRequestData("AccountInfo", LitJson.JsonMapper.ToJson(new DALMELIN_UID(GlobalClass.GlobalUID)), new NetWorkManager.CallBackFunc(AccountInfoCallBack));
    }
}
