/*
 * Drives the account side of the game end to end inside a GameBoot. Each test boots the client
 * against its in-process server, acts through the intro scene's inputs or directly on UI
 * components, steps frames with StandIn, and then checks the server's account records,
 * PlayerPrefs, GlobalClass/GlobalInfo and the loaded level. Views the host does not build (area
 * list, notice, feedback, settings, dialog) are assembled here by hand before the component under
 * test runs. TipWatch gathers TipBox texts frame by frame, so a tip that appears and goes away
 * between asserts is still seen. Each test owns its GameBoot in a using block, so it is disposed
 * when the test ends.
 */
using System;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 7: log in and register, server area, notices, feedback, settings, analytics.
/// </summary>
public class AccountJobTests
{
    /// <summary>
    /// Three refusals run in one boot, in this order: a badly formed password is stopped on the
    /// client, a wrong password goes to the server and comes back refused, and a stopped server
    /// fails on the network. The server is stopped last because the first two cases need it.
    /// </summary>
    [Fact]
    public void LoginRefusesBadPasswordWrongPasswordAndNoServer()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            // Carol exists with right1, so the later submits test only the password and then the
            // connection.
            boot.Server.Accounts.Create("carol", "right1", DateTime.UtcNow);
            // Submits start only once the input animator reports its state; the 50-frame bound
            // makes a stuck intro fail the test instead of hanging it.
            Assert.True(StandIn.RunUntil(() => AccountInfoInputAnimatorControl.NowStateIsIn, 50));
            TipWatch tips = new TipWatch();

            // A password with other characters than letters and digits: a tip and no request.
            Submit(boot, "dave", "ab#1");
            // This is checked right after the click, before any frame runs, so the format check
            // has to refuse synchronously and leave the send table empty.
            Assert.Empty(NetWorkManager.m_SendDic);
            tips.Run(50);
            Assert.Contains("密码格式不正确", tips.Seen);
            // No account named dave on the server shows that no register request got through.
            Assert.Null(boot.Server.Accounts.Find("dave"));

            // A wrong password: the server answers msgId -4, the client shows the failure.
            Submit(boot, "carol", "wrong1");
            tips.Run(100);
            Assert.Contains("登录失败,激活码或密码错误", tips.Seen);
            // A refused login leaves the global uid empty.
            Assert.Equal(string.Empty, GlobalClass.GlobalUID);

            // No server.
            boot.Server.Stop();
            // These credentials are valid, so this failure can only come from the stopped server.
            Submit(boot, "carol", "right1");
            tips.Run(100);
            Assert.Contains("网络异常,登录失败", tips.Seen);
            // After the network failure the client stays on the intro scene.
            Assert.Equal("sc_Intro", Application.loadedLevelName);
        }
    }

    [Fact]
    public void NewAccountWipesPrefsRestartsNFrameAndUploadsAccount()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            // The notice is set before login so that the login reply carries it.
            boot.Server.Notice = "hi";
            // The marker is a probe: a new account wipes PlayerPrefs, so its absence after login
            // proves the wipe ran.
            PlayerPrefs.SetString("Marker", "old");
            // Kept to compare by reference, because a new account must restart NFrame and replace
            // this instance.
            NFrame first = NFrame.m_Instance;

            // No account named erin exists yet, so this login registers one.
            boot.Login("erin", "pw1");

            Assert.False(PlayerPrefs.HasKey("Marker"));
            Assert.False(ReferenceEquals(first, NFrame.m_Instance));
            Account account = boot.Server.Accounts.Find("erin");
            // The server's numeric uid, as a string, becomes the client's global uid.
            Assert.Equal(account.Uid.ToString(), GlobalClass.GlobalUID);
            Assert.Equal("0", account.Info["diamond"]);
            Assert.Equal("11", account.Info["account"]);
            // GlobalInfo.NoticeInfo holds JSON; it is parsed back into a NoticeInfo so its Content
            // can be compared.
            Assert.Equal("hi", LitJson.JsonMapper.ToObject<NoticeInfo>(GlobalInfo.NoticeInfo).Content);
            Assert.Equal("pw1", PlayerPrefs.GetString("passWord"));
            // The default scene Scene_CreateRole names no scene: the main city is loaded.
            Assert.Equal((int)NFSceneManager.SceneNameMacro.Scene_CreateRole, NFrame.Account.m_CurData.AtSceneID);
            Assert.Equal("sc_MainCity", Application.loadedLevelName);
        }
    }

    [Fact]
    public void ExistingAccountReadsNoticeAndAccountInfoThenGoesToItsScene()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            Account account = boot.Server.Accounts.Create("frank", "pw2", DateTime.UtcNow);
            // The uploaded info as string pairs; atSceneID 2, atSceneX 7, userMaxLevel 3 and
            // diamond 9 are the values the asserts read back after login.
            account.Info = new Dictionary<string, string>
            {
                { "account", "11" }, { "roleName", "22" }, { "savingTime", "1" }, { "atSceneID", "2" },
                { "atSceneX", "7" }, { "atSceneY", "8" }, { "lastAtSceneID", "2" }, { "atSceneSymbol", "chapter1" },
                { "lastAtSceneSymbol", "chapter1" }, { "changeSceneState", "0" }, { "userMaxLevel", "3" }, { "diamond", "9" }
            };
            // Diamond and SaveTime sit on the account apart from Info; a SaveTime of 1 is the
            // baseline the last assert must exceed.
            account.Diamond = 9;
            account.SaveTime = 1;
            boot.Server.Notice = "hi";
            // An existing account must keep this same NFrame instance.
            NFrame first = NFrame.m_Instance;

            boot.Login("frank", "pw2");
            // Extra frames let the city load and its save system upload the account.
            StandIn.Step(10);

            Assert.True(ReferenceEquals(first, NFrame.m_Instance));
            Assert.Equal("hi", LitJson.JsonMapper.ToObject<NoticeInfo>(GlobalInfo.NoticeInfo).Content);
            NAccount.AccountData data = NFrame.Account.m_CurData;
            Assert.Equal(2, data.AtSceneID);
            Assert.Equal(7, data.AtSceneX);
            Assert.Equal(3, data.UserMaxLevel);
            // The diamond count is read from the role's save data, not from the account data.
            Assert.Equal(9, NFrame.Account.Role.CheckDataInSave("diamond"));
            Assert.Equal("frank", PlayerPrefs.GetString("userName"));
            // The city's save system uploads the account again when it loads.
            Assert.True(account.SaveTime > 1);
        }
    }

    [Fact]
    public void ChosenServerAreaIsSentAtLoginAndAtAutoLogin()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            // The area list is built before the window opens, since opening it works on the nodes
            // built here.
            BuildAreaList(boot.Intro);
            boot.Intro.LoginWindow.NetWorkAreaWindowOpen();
            Assert.True(boot.Intro.LoginWindow.NetWorkArea.activeSelf);
            // Child index 2 is the third node; BuildAreaList numbers areas from 1, so its AreaNum
            // is 3.
            DALMELIN_Login_NetAreaNode third = boot.Intro.LoginWindow.NetWorkList.transform.GetChild(2).GetComponent<DALMELIN_Login_NetAreaNode>();
            // One frame so the node is set up before its close handler runs.
            StandIn.Step();

            third.NetWorkAreaWindowClose();

            Assert.False(boot.Intro.LoginWindow.NetWorkArea.activeSelf);
            Assert.Equal(3, boot.Intro.SubmitButton.netAreaNowChoose.NowChooseNetWorkArea);
            // The first Text under LoginBack shows the chosen area's name.
            Assert.Equal("Area 3", GameObject.Find("LoginBack").GetComponentsInChildren<Text>()[0].text);
            boot.Login("gina", "pw3");
            Assert.Equal(3, boot.Server.Accounts.Find("gina").ServerId);
            // The choice is also kept in PlayerPrefs, which is what the restart below reads.
            Assert.Equal(3, PlayerPrefs.GetInt("netAreaNowChoose"));

            // The next start logs in by itself with the saved area.
            boot.Server.Accounts.Find("gina").ServerId = 0;
            // The server record was just reset to 0, so a ServerId of 3 after the restart can only
            // come from the saved choice. The list is built again for the restarted intro before
            // Boot.
            boot.Restart();
            BuildAreaList(boot.Intro);
            boot.Boot();
            // canIn turning true within 500 frames means the automatic login has finished.
            Assert.True(StandIn.RunUntil(() => boot.Intro.StartButton.canIn, 500));
            Assert.Equal(3, boot.Server.Accounts.Find("gina").ServerId);
            Assert.Equal("Area 3", GameObject.Find("LoginBack").GetComponentsInChildren<Text>()[0].text);
        }
    }

    [Fact]
    public void NoticeFromLoginShowsInNoticeWindow()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Server.Notice = "hi";
            boot.Login("hank", "pw4");

            // The city opens TestUIRoot/UI_Notice_Window once by itself.
            GameObject root = new GameObject("TestUIRoot");
            // The window is built inactive under TestUIRoot; Auto_UI_NoticeWindow is what has to
            // open it.
            DALMELIN_NoticeInfo notice = BuildNoticeWindow(root.transform);
            new GameObject("AutoNotice").AddComponent<Auto_UI_NoticeWindow>();
            // Five frames give the auto opener time to act.
            StandIn.Step(5);
            Assert.True(notice.gameObject.activeSelf);
            Assert.Equal("hi", notice.noticeList.NoticeText.text);

            DALMELIN_NoticeBackButton back = new GameObject("NoticeBack").AddComponent<DALMELIN_NoticeBackButton>();
            back.UI_NoticeWindow = notice.gameObject;
            back.Close();
            Assert.False(notice.gameObject.activeSelf);

            // The settings button opens it again.
            notice.noticeList.NoticeText.text = string.Empty;
            // The text was emptied just above, so seeing hi again proves the settings button
            // refilled it.
            DALMELIN_Setting_NoticeButton open = new GameObject("NoticeButton").AddComponent<DALMELIN_Setting_NoticeButton>();
            open.NoticeWondow = notice.gameObject;
            open.SettingButton();
            StandIn.Step(3);
            Assert.Equal("hi", notice.noticeList.NoticeText.text);
        }
    }

    [Fact]
    public void FeedbackIsPostedToTheServer()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            TipWatch tips = new TipWatch();
            FeedbackView view = BuildFeedbackWindow();
            view.Opener.OpenFeedbackWindow();
            Assert.True(view.Window.gameObject.activeSelf);
            // Opening the feedback window disables the back button, and closing it must turn it
            // back on.
            Assert.False(view.Opener.BackButton.enabled);

            HostProgram.Type(view.Window.Title, "bug");
            HostProgram.Type(view.Window.Content, "the door is stuck");
            HostProgram.Type(view.Window.QQ, "12345");
            view.Window.Btn_Submit();
            // A hundred frames for the post to reach the server and the success tip to show.
            tips.Run(100);

            // Exactly one entry: the submit must not post twice.
            Assert.Single(boot.Server.Feedback);
            Assert.Equal("the door is stuck", boot.Server.Feedback[0]["content"].ToString());
            Assert.Equal("12345", boot.Server.Feedback[0]["qq"].ToString());
            Assert.Contains("问题反馈上传成功，谢谢您的支持", tips.Seen);
            // After a successful post the window closes and the back button is turned back on.
            Assert.False(view.Window.gameObject.activeSelf);
            Assert.True(view.Opener.BackButton.enabled);
        }
    }

    [Fact]
    public void FeedbackRefusesEmptyContentAndBadQQ()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            TipWatch tips = new TipWatch();
            FeedbackView view = BuildFeedbackWindow();
            view.Opener.OpenFeedbackWindow();

            // First submit: QQ is filled and content is empty, which gives the content tip.
            HostProgram.Type(view.Window.QQ, "12345");
            view.Window.Btn_Submit();
            HostProgram.Type(view.Window.Content, "text");
            // Second submit: content is filled and QQ is empty, which gives the incomplete-QQ tip.
            HostProgram.Type(view.Window.QQ, string.Empty);
            view.Window.Btn_Submit();
            // Third submit: 12a is not all digits, which gives the QQ format tip.
            HostProgram.Type(view.Window.QQ, "12a");
            view.Window.Btn_Submit();
            // Checked before any frame runs: none of the three refusals queued a request.
            Assert.Empty(NetWorkManager.m_SendDic);
            tips.Run(150);

            Assert.Contains("内容信息填充不完整", tips.Seen);
            Assert.Contains("QQ信息填充不完整", tips.Seen);
            Assert.Contains("QQ号格式不正确", tips.Seen);
            Assert.Empty(boot.Server.Feedback);
            // Refused submits leave the window open.
            Assert.True(view.Window.gameObject.activeSelf);

            // Cancel closes the window and turns the back button back on, just like a successful
            // submit.
            view.Window.Btn_Cancel();
            Assert.False(view.Window.gameObject.activeSelf);
            Assert.True(view.Opener.BackButton.enabled);
        }
    }

    [Fact]
    public void SettingsMuteMusicAndShareReward()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("ivy", "pw5");
            TipWatch tips = new TipWatch();
            // The settings window is built after login so its music toggles reflect the audio
            // state at that point.
            TPWin_SettingWindow settings = BuildSettingsWindow();
            StandIn.Step(2);
            Assert.True(settings.m_MusicOn.activeSelf);

            // The handler ignores its argument here, and each call toggles mute; the saved
            // AudioVolume follows it as 0 or 1.
            settings.Onbtn_MusicClick(null);
            Assert.True(NFrame.AudioManager.IsMute());
            Assert.Equal("0", PlayerPrefs.GetString("AudioVolume"));
            Assert.False(settings.m_MusicOn.activeSelf);
            Assert.True(settings.m_MusicOff.activeSelf);
            settings.Onbtn_MusicClick(null);
            Assert.False(NFrame.AudioManager.IsMute());
            Assert.Equal("1", PlayerPrefs.GetString("AudioVolume"));

            // The other music button pauses the listener.
            DALMELIN_Setting_Musicbutton music = new GameObject("MusicButton").AddComponent<DALMELIN_Setting_Musicbutton>();
            music.music_On = new GameObject("On");
            music.music_Off = new GameObject("Off");
            // This button toggles AudioListener.pause rather than the AudioManager mute checked
            // above.
            music.MusicButton();
            Assert.True(AudioListener.pause);
            music.MusicButton();
            Assert.False(AudioListener.pause);

            // The share SDK's daily reward: diamonds added, shown and saved.
            int diamond = NFrame.Account.Role.CheckDataInSave("diamond");
            // Posts the daily-share message as if ShareSDK sent it, with 5 as the amount that the
            // asserts read back as the diamond gain.
            NFrame.AddMessage((int)NMSGConst.MSG_DAILYSHAREGAME, "ShareSDK", "NO_ALL", 5, 0, null);
            tips.Run(10);
            Assert.Equal(diamond + 5, NFrame.Account.Role.CheckDataInSave("diamond"));
            Assert.Contains("每日分享游戏获得5钻石", tips.Seen);
            // Saved role data holds key, tab, value lines; if the role held 0 diamonds, the saved
            // text must contain diamond, a tab and 5.
            Assert.Contains("diamond\t" + (diamond + 5), PlayerPrefs.GetString("Saving_Default_22_RoleData"));
        }
    }

    [Fact]
    public void SettingsRestartAsksFirstThenClearsPrefsAndReloadsLevelZero()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("jack", "pw6");
            TPWin_SettingWindow settings = BuildSettingsWindow();
            TPUI_NormalNotice_TypeB dialog = BuildDialog();
            StandIn.Step(2);

            // The first click only shows the confirmation dialog; nothing is cleared until the
            // player answers.
            settings.OnBtn_RestartClick(null);
            Assert.True(dialog.m_NoButton.activeSelf);
            // No leaves the user name in PlayerPrefs and the city loaded.
            dialog.OnBtn_NOClick();
            StandIn.Step(2);
            Assert.Equal("jack", PlayerPrefs.GetString("userName"));
            Assert.Equal("sc_MainCity", Application.loadedLevelName);

            NFrame first = NFrame.m_Instance;
            settings.OnBtn_RestartClick(null);
            // Yes clears PlayerPrefs at once; the asserts run before any frame is stepped.
            dialog.OnBtn_YesClick();
            Assert.False(PlayerPrefs.HasKey("userName"));
            Assert.False(PlayerPrefs.HasKey("Saving_Default_22_RoleData"));
            StandIn.Step(2);
            // The reload to level 0 happens on the following frames and brings a new NFrame.
            Assert.Equal(0, Application.loadedLevel);
            Assert.False(ReferenceEquals(first, NFrame.m_Instance));
        }
    }

    /// <summary>
    /// The login starts Umeng with the app key and channel and signs the player in; the city's load
    /// finishes the level an expedition started; the connecter starts the SDK with its own key, and the quit
    /// signs off through it.
    /// </summary>
    [Fact]
    public void AnalyticsReportLoginLevelAndQuitToUmeng()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            // Adds a JW_Update_Data to the city as it is built, since that is what reports the
            // level finish on load.
            Parts.AlsoBuild("sc_MainCity", () => new GameObject("UpdateData").AddComponent<JW_Update_Data>());
            // An expedition started before the city loads again (TPWin_Expedition).
            JW_UM.StartLevel("chapter1");
            List<string> sent = Umeng.Analytics.Received;
            // Cleared so that only calls made from here on count.
            sent.Clear();

            boot.Login("kate", "pw7");
            Assert.Contains("StartWithAppKeyAndChannelId UMENG_APP_KEY Android", sent);
            Assert.Contains("ProfileSignIn " + GlobalClass.GlobalUID, sent);
            Assert.Contains("FinishLevel chapter1", sent);

            GameObject go = new GameObject("UmengSDKConnecter");
            // Created inactive so AppKey and ChannelId are set before the component wakes;
            // activating it then starts the SDK with them.
            go.SetActive(false);
            UmengSDKConnecter umeng = go.AddComponent<UmengSDKConnecter>();
            umeng.AppKey = "CITY_KEY";
            umeng.ChannelId = "iOS";
            go.SetActive(true);
            // The last two calls are the start with this key and channel, followed by the log
            // switch.
            Assert.Equal(new[] { "StartWithAppKeyAndChannelId CITY_KEY iOS", "SetLogEnabled False" }, sent.GetRange(sent.Count - 2, 2));
            Assert.DoesNotContain("ProfileSignOff", sent);
            // Sign-off is sent only on application quit, one frame after it is posted.
            StandIn.SendApplicationQuit();
            StandIn.Step();
            Assert.Contains("ProfileSignOff", sent);
        }
    }

    // ---- views the Host does not build ----

    static void Submit(GameBoot boot, string user, string password)
    {
        // Types both fields, then clicks submit as a player would; no frame is stepped, so callers
        // run frames or TipWatch afterwards.
        HostProgram.Type(boot.Intro.UserName, user);
        HostProgram.Type(boot.Intro.PassWord, password);
        HostProgram.Click(boot.Intro.SubmitButton.gameObject);
    }

    /// <summary>
    /// The area list (NetWorkArea/Frame/Scroll/NetWorkList/Area N) and the three labels of the chosen area.
    /// The list hides the "choose" button while it is open.
    /// </summary>
    static void BuildAreaList(IntroScene intro)
    {
        // LoginBack holds the chosen-area component; Text2 and Text3 are its other two labels.
        GameObject loginBack = intro.SubmitButton.netAreaNowChoose.gameObject;
        Scenes.Node<Text>("Text2", loginBack.transform);
        Scenes.Node<Text>("Text3", loginBack.transform);
        // Builds the hierarchy NetWorkAreaList/Frame/Scroll/NetWorkList, with the area nodes under
        // NetWorkList.
        GameObject area = new GameObject("NetWorkAreaList");
        Transform list = new GameObject("NetWorkList").transform;
        Transform scroll = new GameObject("Scroll").transform;
        scroll.SetParent(new GameObject("Frame").transform);
        scroll.parent.SetParent(area.transform);
        list.SetParent(scroll);
        // Areas are numbered 1 to 3 in child order, so AreaNum is the child index plus one.
        for (int i = 1; i <= 3; i++)
        {
            DALMELIN_Login_NetAreaNode node = Scenes.Node<DALMELIN_Login_NetAreaNode>("Area" + i, list);
            node.AreaNum = i;
            node.NetAreaNodeText1 = Scenes.Node<Text>("Name", node.transform);
            node.NetAreaNodeText1.text = "Area " + i;
            node.NetAreaNodeText2 = Scenes.Node<Text>("State", node.transform);
            node.NetAreaNodeText3 = Scenes.Node<Text>("Tag", node.transform);
            // Every node points back to LoginBack, which receives the choice.
            node.NetWorkAreaNowChoose = loginBack;
        }
        // Left inactive so that opening the window is what shows it.
        area.SetActive(false);
        intro.LoginWindow.NetWorkArea = area;
        intro.LoginWindow.NetWorkList = list.gameObject;
        intro.LoginWindow.NetWorkAreaNowChoose = new GameObject("ChooseAreaButton");
    }

    /// <summary>
    /// Builds the notice window inactive under the given root, with its list and a text the notice
    /// components fill.
    /// </summary>
    static DALMELIN_NoticeInfo BuildNoticeWindow(Transform root)
    {
        GameObject window = new GameObject("UI_Notice_Window");
        window.transform.SetParent(root);
        window.SetActive(false);
        DALMELIN_NoticeListSizeControll list = Scenes.Node<DALMELIN_NoticeListSizeControll>("NoticeList", window.transform);
        // The list gets a RectTransform and a GridLayoutGroup, which the size control works with.
        list.gameObject.AddComponent<RectTransform>();
        list.gameObject.AddComponent<GridLayoutGroup>();
        list.NoticeText = Scenes.Node<Text>("NoticeText", list.transform);
        DALMELIN_NoticeInfo notice = window.AddComponent<DALMELIN_NoticeInfo>();
        notice.noticeList = list;
        return notice;
    }

    /// <summary>
    /// Pairs the feedback window with the settings button that opens it, so tests can use both.
    /// </summary>
    class FeedbackView
    {
        public DALMELIN_QuestionFeedback_Window Window;
        public DALMELIN_Setting_Feedbackbutton Opener;
    }

    static FeedbackView BuildFeedbackWindow()
    {
        FeedbackView view = new FeedbackView();
        GameObject go = new GameObject("UI_QuestionFeedback_Window");
        // Built inactive so that the opener is what shows it.
        go.SetActive(false);
        view.Window = go.AddComponent<DALMELIN_QuestionFeedback_Window>();
        view.Window.Title = Scenes.Node<InputField>("Title", go.transform);
        view.Window.Content = Scenes.Node<InputField>("Content", go.transform);
        view.Window.QQ = Scenes.Node<InputField>("QQ", go.transform);
        view.Window.Email = Scenes.Node<InputField>("Email", go.transform);
        view.Window.Mobine = Scenes.Node<InputField>("Mobile", go.transform);
        view.Window.feedbackInfo = go.AddComponent<DALMELIN_FeedbackInfo>();

        view.Opener = new GameObject("FeedbackButton").AddComponent<DALMELIN_Setting_Feedbackbutton>();
        view.Opener.FeedbackWindow = go;
        // These buttons are created at the root, since a null parent is passed.
        view.Opener.VoiceButton = Scenes.Node<Button>("VoiceButton", null);
        view.Opener.FeedbackButton = view.Opener.gameObject.AddComponent<Button>();
        view.Opener.BackButton = Scenes.Node<Button>("BackButton", null);
        // The window's button array is the opener's three buttons; the tests check that set
        // through BackButton.enabled when the window opens and closes.
        view.Window.button = new Button[] { view.Opener.VoiceButton, view.Opener.FeedbackButton, view.Opener.BackButton };
        return view;
    }

    /// <summary>
    /// The window stays inactive while MusicOn and MusicOff are attached, then is activated so it
    /// wakes with both in place.
    /// </summary>
    internal static TPWin_SettingWindow BuildSettingsWindow()
    {
        GameObject go = new GameObject("UI_Setting_Window");
        go.SetActive(false);
        TPWin_SettingWindow settings = go.AddComponent<TPWin_SettingWindow>();
        settings.m_MusicOn = new GameObject("MusicOn");
        settings.m_MusicOn.transform.SetParent(go.transform);
        settings.m_MusicOff = new GameObject("MusicOff");
        settings.m_MusicOff.transform.SetParent(go.transform);
        go.SetActive(true);
        return settings;
    }

    /// <summary>
    /// The dialog stays active, with its title, description and OK, Yes and No buttons as children.
    /// </summary>
    internal static TPUI_NormalNotice_TypeB BuildDialog()
    {
        GameObject go = new GameObject("UI_NormalNotice_TypeB");
        TPUI_NormalNotice_TypeB dialog = go.AddComponent<TPUI_NormalNotice_TypeB>();
        dialog.m_Title = Scenes.Node<Text>("Title", go.transform);
        dialog.m_Desc = Scenes.Node<Text>("Desc", go.transform);
        dialog.m_OKButton = Scenes.Node<Button>("Btn_OK", go.transform).gameObject;
        dialog.m_YesButton = Scenes.Node<Button>("Btn_Yes", go.transform).gameObject;
        dialog.m_NoButton = Scenes.Node<Button>("Btn_NO", go.transform).gameObject;
        return dialog;
    }
}

/// <summary>
/// The tips TipBox shows (its tokens under m_TipRoot), gathered while frames run.
/// </summary>
internal class TipWatch
{
    /// <summary>
    /// Distinct tip texts, kept in the order they were first seen.
    /// </summary>
    public readonly List<string> Seen = new List<string>();

    /// <summary>
    /// Steps one frame at a time and reads the tips after each frame, so a short-lived tip is still
    /// caught.
    /// </summary>
    public void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            StandIn.Step();
            Read();
        }
    }

    /// <summary>
    /// Checks done before each step and once more at the end; with a maxFrames of 0 it steps
    /// nothing and just returns done().
    /// </summary>
    public bool RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done())
            {
                return true;
            }
            StandIn.Step();
            Read();
        }
        return done();
    }

    void Read()
    {
        // With no TipBox in the scene there is nothing to read this frame.
        TipBox box = UnityEngine.Object.FindObjectOfType<TipBox>();
        if (box == null)
        {
            return;
        }
        foreach (TipBoxToken token in box.m_TipRoot.GetComponentsInChildren<TipBoxToken>())
        {
            // A text already seen is skipped, so a tip that stays up for many frames is recorded
            // once.
            if (!Seen.Contains(token.m_Info.text))
            {
                Seen.Add(token.m_Info.text);
            }
        }
    }
}
