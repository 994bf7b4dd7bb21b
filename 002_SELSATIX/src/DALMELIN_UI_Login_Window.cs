/*
 * Drives the login screen. Once the framework has finished loading and an account object exists,
 * it either logs in automatically with a name, password and server choice saved in PlayerPrefs, or
 * slides in the manual account-input panel. Replies then chain through callbacks: the login reply
 * sets GlobalClass.GlobalUID and picks one of two request chains by the returned saveTime. Each
 * chain fetches NoticeInfo into GlobalInfo. One chain sends freshly built account data and moves
 * straight to the next scene; the other fetches stored account data, applies it and unlocks the
 * start button. WaitingWindow is shown while the login request is pending and hidden by both login
 * callbacks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using LitJson;
using static NNSaveDataSystem;
using System.Collections.Generic;
using System;

public class DALMELIN_UI_Login_Window : MonoBehaviour
{
	public GameObject AccountInfoInput;
	public GameObject NetWorkArea;
	public GameObject NetWorkAreaNowChoose;
	public GameObject NetWorkList;
	public int netWorkAreaNowChooseNum;
	public InputField userName;
	public InputField passWord;
	public DALMELIN_LoginInfo dalmelin_loginInfo;
	public DALMELIN_Login_NetAreaNowChoose dalmelin_netAreaNowChoose;
	public TP_scIntro_ProcedureSequence tp_scIntro_ProcedureSequence;
	public Button startGameButton;
	public GameObject WaitingWindow;
	public IEnumerator Init()
	{
		// Polls once per frame; both conditions are needed because the account callbacks later
		// reach into NFrame.Account.
		while (!NFrame.IsDone() || NFrame.Account == null)
		{
			yield return 0;
		}
		string userNameStr = PlayerPrefs.GetString ("userName", string.Empty);
		string passWordStr = PlayerPrefs.GetString ("passWord", string.Empty);
		int netAreaNowChoose = PlayerPrefs.GetInt ("netAreaNowChoose", -1);
        // Each saved string needs at least two characters and a server number must have been
        // stored; otherwise, including when the defaults come back, the manual input panel is
        // shown.
        if (userNameStr.Length> 1 && passWordStr.Length >1 && netAreaNowChoose != -1)
        {
			WaitingWindow.SetActive(true);
			userName.text = userNameStr;
			passWord.text = passWordStr;
			dalmelin_loginInfo.loginInfo.id = userNameStr;
			dalmelin_loginInfo.loginInfo.password = passWordStr;
			dalmelin_loginInfo.loginInfo.serverid = netAreaNowChoose;
			dalmelin_loginInfo.loginInfo.type = 1;
			// The stored server number is 1-based: with three nodes under NetWorkList, a value of
			// 3 reads child index 2, while a value of 4 skips the label copy but is still sent as
			// serverid 4.
			if (netAreaNowChoose < NetWorkList.transform.childCount + 1) {
				DALMELIN_Login_NetAreaNode node = NetWorkList.transform.GetChild(netAreaNowChoose-1).GetComponent<DALMELIN_Login_NetAreaNode>();
				dalmelin_netAreaNowChoose.gameObject.transform.GetChild(0).GetComponent<Text>().text = node.NetAreaNodeText1.text;
				dalmelin_netAreaNowChoose.gameObject.transform.GetChild(1).GetComponent<Text>().text = node.NetAreaNodeText2.text;
				dalmelin_netAreaNowChoose.gameObject.transform.GetChild(2).GetComponent<Text>().text = node.NetAreaNodeText3.text;
			}
			string loginInfoJson = dalmelin_loginInfo.ToJson();
			// Only the login request registers a failure callback; the later requests register
			// success callbacks only.
			NetWorkManager.getInstance().SendRequestData("LoginInfo",loginInfoJson,LoginInfoCallBack,LoginInfoCallBackFail);
        }
		else
		{
			AccountInfoInput.GetComponent<AccountInfoInputAnimatorControl>().In();
		}
	}
	void Start()
	{
		StartCoroutine(Init());
	}
	public void LoginInfoCallBackFail(string info)
	{
		WaitingWindow.SetActive(false);
		Debug.Log("Error");
	}

	public void LoginInfoCallBack(string loginInfo)
	{
		WaitingWindow.SetActive(false);
		Debug.Log(loginInfo);
		// An empty reply, or one containing ":-4", stops here and leaves the start button in its
		// current state.
		if (loginInfo.Length < 1)
		{
			Debug.Log("Error");
			return;
		}
		if (loginInfo.Contains(":-4"))
		{
			return;
		}
		dalmelin_loginInfo.ToObjectReturn(loginInfo);
		// Equal to this value leads to the chain that builds and sends new account data; any other
		// value leads to the chain that fetches existing data, so the else-if below is always true
		// when reached.
		if (dalmelin_loginInfo.loginInfoReturn.saveTime == 10000000000)
		{
			GlobalClass.GlobalUID = dalmelin_loginInfo.loginInfoReturn.msgId.ToString();
			Debug.Log(dalmelin_loginInfo.loginInfoReturn.msgId);
			Debug.Log(dalmelin_loginInfo.loginInfoReturn.saveTime);
			NetWorkManager.getInstance().GetRequestData("NoticeInfo",JsonMapper.ToJson(new DALMELIN_UID(GlobalClass.GlobalUID)),NoticeInfoCallBackAtFirst);
			SavingDataToJson.GetAccountInfoAtFirst();
			string jsonstr = JsonMapper.ToJson(SavingDataToJson.accoutInfo);
			NetWorkManager.getInstance().SendRequestData("AccountInfo",jsonstr,AccountInfoCallBackAtFirst);
		}
		else if(dalmelin_loginInfo.loginInfoReturn.saveTime != 10000000000)
		{
			GlobalClass.GlobalUID = dalmelin_loginInfo.loginInfoReturn.msgId.ToString();
			Debug.Log(dalmelin_loginInfo.loginInfoReturn.msgId);
			Debug.Log(dalmelin_loginInfo.loginInfoReturn.saveTime);
			NetWorkManager.getInstance().GetRequestData("NoticeInfo",JsonMapper.ToJson(new DALMELIN_UID(GlobalClass.GlobalUID)),NoticeInfoCallBack);
		}
        // Runs after either branch, so the start button is enabled as soon as login succeeds,
        // before any account reply arrives.
        TipBox.AddInfo("登录成功！");
        EnableStartGameButton();
	}

	public IEnumerator GoNextScreen()
	{
		yield return null;
		while (!NFrame.IsDone())
		{
			yield return null;
		}
		tp_scIntro_ProcedureSequence.GoNextScnee();
	}
	public void EnableStartGameButton()
	{
		startGameButton.enabled = true;
		// GetComponentsInChildren includes the button's own Image, so the whole button turns
		// opaque; DisableStartGameButton dims the same set to half alpha.
		Image[] temp = startGameButton.GetComponentsInChildren<Image>();
		foreach(Image i in temp)
		{
			i.color = new Color(i.color.r,i.color.g,i.color.b,1);
		}
	}
	public void DisableStartGameButton()
	{
		startGameButton.enabled = false;
		Image[] temp = startGameButton.GetComponentsInChildren<Image>();
		foreach(Image i in temp)
		{
			i.color = new Color(i.color.r,i.color.g,i.color.b,0.5f);
		}
	}
	public void NetWorkAreaWindowOpen()
	{
		NetWorkAreaNowChoose.SetActive(false);
		NetWorkArea.SetActive(true);
	}
	public void AccountInfoCallBackAtFirst(string str)
	{
		Debug.Log("AccountInfoCallBackAtFirst    " + str);
		Debug.Log("New Game In");
		JW_UM.Start_UM(GlobalClass.GlobalUID);
		NFrame.Account.Role.SetSaveDataValue("diamond", 0);
		AccountInfoInput.SetActive(false);
		// Sets canIn directly and changes scene whether or not the NoticeInfo reply has arrived
		// yet.
		startGameButton.gameObject.GetComponent<DALMELIN_Login_StartButton>().canIn = true;
		tp_scIntro_ProcedureSequence.GoNextScnee();
	}
	public void AccountInfoCallBack(string AccountInfo)
	{
		JW_UM.Start_UM(GlobalClass.GlobalUID);
		Debug.Log("AccountInfoJson is " + AccountInfo);
		GlobalInfo.AccountInfo = AccountInfo;
		// An empty reply still starts JW_UM and overwrites GlobalInfo.AccountInfo, but leaves
		// canIn and the button unchanged.
		if (AccountInfo.Length > 0)
		{
			SavingDataToJson.accoutInfo = JsonMapper.ToObject<AccountInfo>(AccountInfo);
			SavingDataToJson.SetAccountInfo();
			EnableStartGameButton();
			startGameButton.gameObject.GetComponent<DALMELIN_Login_StartButton>().canIn = true;
		}
	}
	public void MapInfoCallBack(string MapInfo)
	{
		Debug.Log("MapInfoJson is " + MapInfo);
		GlobalInfo.MapInfo = MapInfo;
	}
	public void NoticeInfoCallBackAtFirst(string NoticeInfo)
	{
		Debug.Log("NoticeInfoJsonAtFirst is " + NoticeInfo);
		GlobalInfo.NoticeInfo = NoticeInfo;
	}
	public void NoticeInfoCallBack(string NoticeInfo)
	{
		Debug.Log("NoticeInfoJson is " + NoticeInfo);
		GlobalInfo.NoticeInfo = NoticeInfo;
		// Account data is requested only after the notice reply arrives, so GlobalInfo.NoticeInfo
		// is already set when AccountInfoCallBack runs.
		NetWorkManager.getInstance().GetRequestData("AccountInfo",JsonMapper.ToJson(new DALMELIN_UID(GlobalClass.GlobalUID)),AccountInfoCallBack);
	}
}
