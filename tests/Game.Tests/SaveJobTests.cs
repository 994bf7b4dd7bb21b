/*
 * Drives the game's saving through full boots of a GameBoot: each test boots, changes role or
 * account data and saves through NSavingManager. It then restarts and boots again, or works on
 * boot.Server's archives, and checks PlayerPrefs, the role's save data and the tips TipWatch
 * collected. The cloud tests press the settings window's upload and download buttons, confirm on
 * the shared yes/no dialog, and wait on a PlayerPrefs key or a replaced NFrame instance. Both
 * offline-income tests go through WoodGainedAfterAway, which backdates the server's LastSeen and
 * measures the wood the city adds at its next start.
 */
using System;
using System.Text;
using SELSATIX.U3D.Frame;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 7: local save and load, cloud save, offline income and server time.
/// </summary>
public class SaveJobTests
{
    /// <summary>
    /// PlayerPrefs key of the saved role data; Save must also list it in the save list under
    /// NSavingManager.SavePlistKey.
    /// </summary>
    const string RoleKey = "Saving_Default_22_RoleData";
    /// <summary>
    /// Account-data key; deleting it together with RoleKey leaves the next boot no save to read.
    /// </summary>
    const string AccountKey = "Saving_Default_11_22";

    [Fact]
    public void LocalSaveIsReadBackOnTheNextStart()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            NFrame.Account.Role.AddSaveData("gold", 5);
            NFrame.Account.m_CurData.AtSceneX = 4;
            NSavingManager.Instance.Save();
            Assert.Contains("gold", PlayerPrefs.GetString(RoleKey));
            Assert.Contains(RoleKey, PlayerPrefs.GetString(NSavingManager.SavePlistKey));

            // Booting again after Restart means the values asserted below can only come from what
            // Save wrote to PlayerPrefs.
            boot.Restart();
            boot.Boot();

            Assert.Equal(5, NFrame.Account.Role.CheckDataInSave("gold"));
            Assert.Equal(4, NFrame.Account.m_CurData.AtSceneX);
        }
    }

    [Fact]
    public void MissingSaveKeysBuildAndSaveDefaults()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            NFrame.Account.Role.AddSaveData("gold", 5);
            NFrame.Account.m_CurData.AtSceneID = 2;
            NSavingManager.Instance.Save();

            boot.Restart();
            // Both keys are removed between Restart and Boot, so the next start finds no saved
            // role or account.
            PlayerPrefs.DeleteKey(RoleKey);
            PlayerPrefs.DeleteKey(AccountKey);
            boot.Boot();

            // A fresh default role lacks gold, so CheckDataInSave gives -1. The defaults set
            // IPT_PROFITOFFTIME to 3600 and the scene to Scene_CreateRole, and they are written
            // back under both keys.
            Assert.Equal(-1, NFrame.Account.Role.CheckDataInSave("gold"));
            Assert.Equal(3600, NFrame.Account.Role.GetProperty(NRole.RolePropTpye.IPT_PROFITOFFTIME).Value);
            Assert.Equal((int)NFSceneManager.SceneNameMacro.Scene_CreateRole, NFrame.Account.m_CurData.AtSceneID);
            Assert.True(PlayerPrefs.HasKey(RoleKey));
            Assert.True(PlayerPrefs.HasKey(AccountKey));
        }
    }

    [Fact]
    public void CloudSaveUploadsAndDownloadReplacesPrefsAndRestarts()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            TipWatch tips = new TipWatch();
            TPWin_SettingWindow settings = AccountJobTests.BuildSettingsWindow();
            TPUI_NormalNotice_TypeB dialog = AccountJobTests.BuildDialog();
            StandIn.Step(2);
            JW_ShowID showId = Scenes.Node<JW_ShowID>("UI_Setting_Window_ID_Display", null);
            // The ID display has no Text here, so one is added for the upload to write "ID:" plus
            // the archive id into.
            showId.show_User_ID = showId.gameObject.AddComponent<UnityEngine.UI.Text>();
            NFrame.Account.Role.AddSaveData("gold", 7);
            NSavingManager.Instance.Save();
            string saved = PlayerPrefs.GetString(RoleKey);

            settings.OnBtn_UploadClick(null);
            dialog.OnBtn_YesClick();
            // The upload's answer is detected by the ServerID key it stores.
            Assert.True(tips.RunUntil(() => PlayerPrefs.HasKey("ServerID"), 100), "no upload answer");

            // The server files this player's upload under the key 8888.
            Archive archive = boot.Server.Accounts.Archives["8888"];
            Assert.Equal(archive.Id.ToString(), PlayerPrefs.GetString("ServerID"));
            Assert.Equal("ID:" + archive.Id, showId.show_User_ID.text);
            // Archive data is base64 text that holds each saved key as {<key>value}, so the role
            // entry must equal what Save stored before the upload.
            Assert.Contains("{<" + RoleKey + ">" + saved + "}", Decode(archive.Data));

            // Gold is changed and saved after the upload so the download has to overwrite it:
            // afterwards RoleKey holds the uploaded text again and the next boot reads 7.
            NFrame.Account.Role.AddSaveData("gold", 100);
            NSavingManager.Instance.Save();
            // A finished download restarts the game, seen as NFrame.m_Instance becoming a
            // different object.
            NFrame first = NFrame.m_Instance;
            settings.OnBtn_DownloadClick(null);
            dialog.OnBtn_YesClick();
            Assert.True(tips.RunUntil(() => !ReferenceEquals(first, NFrame.m_Instance), 100), "no restart after the download");

            Assert.Equal(saved, PlayerPrefs.GetString(RoleKey));
            Assert.Equal(0, Application.loadedLevel);
            boot.Boot();
            Assert.Equal(7, NFrame.Account.Role.CheckDataInSave("gold"));
        }
    }

    [Fact]
    public void CloudSaveRefusesBadHashAndShowsServerErrors()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            TipWatch tips = new TipWatch();
            NFrame first = NFrame.m_Instance;

            // Nothing uploaded yet for this Game Center id: 10012.
            NSavingManager.Instance.DownLoadSaveChangeLocalSave();
            tips.Run(50);
            // The server's answer for an unknown archive must be among the tips Run collected.
            Assert.Contains("帐号不存在", tips.Seen);

            // The archive id held belongs to another Game Center id: 10015, nothing stored.
            Archive other = boot.Server.Accounts.SaveArchive("7777", Convert.ToBase64String(Encoding.UTF8.GetBytes("x")));
            // Holding another player's archive id makes this upload claim that archive, which the
            // server refuses.
            PlayerPrefs.SetString("ServerID", other.Id.ToString());
            NSavingManager.Instance.UpLoadSaveToServer();
            tips.Run(50);
            Assert.Contains("Id和GamecenterId不匹配", tips.Seen);
            // A refused upload files nothing under 8888.
            Assert.False(boot.Server.Accounts.Archives.ContainsKey("8888"));

            // An archive whose data does not match its hash.
            PlayerPrefs.DeleteKey("ServerID");
            // With no ServerID held, the upload creates a fresh archive under 8888, which the
            // lines below tamper with.
            NSavingManager.Instance.UpLoadSaveToServer();
            tips.Run(50);
            Archive archive = boot.Server.Accounts.Archives["8888"];
            string data = Decode(archive.Data);
            // The entry goes in before the @#@# marker, so the data no longer matches the hash
            // uploaded with it and the download must reject it.
            data = data.Insert(data.IndexOf("@#@#"), "{<Intruder>1}");
            archive.Data = Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
            NSavingManager.Instance.DownLoadSaveChangeLocalSave();
            tips.Run(50);

            Assert.Contains("下载存档失败", tips.Seen);
            // No Intruder key and the same NFrame instance show the rejected download neither
            // wrote prefs nor restarted.
            Assert.False(PlayerPrefs.HasKey("Intruder"));
            Assert.True(ReferenceEquals(first, NFrame.m_Instance));
        }
    }

    [Fact]
    public void OfflineIncomeForTimeAway()
    {
        using (GameBoot boot = new GameBoot())
        {
            // 130 s away at 2 wood every 20 s gives 6 whole cycles (120 s), so 12 wood.
            Assert.Equal(12, WoodGainedAfterAway(boot, 130));
        }
    }

    [Fact]
    public void OfflineIncomeIsCappedAtProfitOffTime()
    {
        using (GameBoot boot = new GameBoot())
        {
            // Two hours away count as IPT_PROFITOFFTIME (3600 s): 180 cycles of 2 wood.
            Assert.Equal(360, WoodGainedAfterAway(boot, 7200));
        }
    }

    /// <summary>
    /// A first session with one woodcutter (2 wood every 20 s) ends; the server last saw the player
    /// awaySeconds ago; the next session logs in by itself and the city gathers the offline income.
    /// </summary>
    static int WoodGainedAfterAway(GameBoot boot, int awaySeconds)
    {
        boot.Boot();
        boot.Login("liam", "pw8");
        NFrame.Account.Role.SetSaveDataValue("b_house", 1);
        NFrame.Account.Role.SetSaveDataValue("w_woodcutter", 1);
        // One house and one woodcutter are saved so the next session has a producer.
        NSavingManager.Instance.Save();

        boot.Restart();
        Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("LeaveTime")));
        Account account = boot.Server.Accounts.Find("liam");
        // Backdating LastSeen on the server sets how long the next login counts the player as
        // away.
        account.LastSeen = DateTime.UtcNow.AddSeconds(-awaySeconds);
        // Registered before Boot so that entering sc_MainCity builds the background window that
        // gathers the income.
        AddCityBackground();
        boot.Boot();
        // The saved login runs by itself; StartButton.canIn turning true shows it has finished.
        Assert.True(StandIn.RunUntil(() => boot.Intro.StartButton.canIn, 500), "the saved login did not finish");
        // Math.Max turns a missing wood entry (-1) into 0, so the difference counts only what the
        // city adds.
        int wood = Math.Max(0, NFrame.Account.Role.CheckDataInSave("material_0_1"));
        HostProgram.Click(boot.Intro.StartButton.gameObject);
        MainCityScene city = boot.EnterCity();
        Assert.True(StandIn.RunUntil(() => city.Production.DataReady, 200));
        // Twenty steps let the background window start and add the income before the count is
        // read.
        StandIn.Step(20);
        return NFrame.Account.Role.CheckDataInSave("material_0_1") - wood;
    }

    /// <summary>The city's background window (it gathers the offline income at its start) and the hero it looks for.</summary>
    static void AddCityBackground()
    {
        // Adds both nodes to the sc_MainCity build: the fighter unit the window looks for, then
        // the window itself.
        Parts.AlsoBuild("sc_MainCity", delegate
        {
            Scenes.Node<NUnit>("CH_P_Fighter", null);
            Scenes.Node<TPIWIN_MainCity_BackGround>("UI_MainCity_BackGround", null);
        });
    }

    static string Decode(string base64)
    {
        // Archive data is base64 of UTF-8 text; this gives back the text the asserts search.
        return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
    }
}
