using System;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;
using Xunit;

/// <summary>The start: boot, tables, account, login against the server stand-in, the main city, a second run.</summary>
public class StartTests
{
    [Fact]
    public void BootLoginAndMainCityThenSecondRunReadsSaves()
    {
        List<string> exceptions = new List<string>();
        // Only messages logged with type "Exception" are kept; the final Assert.Empty turns any
        // exception logged anywhere in the run into a failure.
        Action<string, string> onLog = delegate(string type, string message)
        {
            if (type == "Exception")
            {
                exceptions.Add(message);
            }
        };
        using (GameBoot boot = new GameBoot())
        {
            // LogReceived is static, so the handler is removed in finally; otherwise it would
            // outlive this test and keep collecting into this list.
            StandIn.LogReceived += onLog;
            try
            {
                boot.Boot();
                Assert.True(NFrame.IsDone(), "IsDone");
                Assert.True(NResourceManager.Instance.IsReady, "IsReady");
                Assert.NotEmpty(NResourceManager.Instance.ItemStaticDic);
                Assert.True(NFrame.Account.AccountReady, "AccountReady");
                Assert.True(NFrame.FirstInGame, "FirstInGame");
                Assert.Equal("100", PlayerPrefs.GetString("FirstTime"));

                // A new account: the game wipes the prefs, starts a new NFrame, uploads the account and enters the city.
                MainCityScene city = boot.Login("alice", "abc123");
                Assert.Equal("sc_MainCity", Application.loadedLevelName);
                Assert.NotNull(boot.Server.Accounts.Find("alice"));
                Assert.Equal("alice", PlayerPrefs.GetString("userName"));
                Assert.NotEmpty(city.Building.GetAvaliableBuildingList());
                // The production data loads over later frames, so the test waits on it; the second
                // argument bounds the wait and a false result fails with the given message.
                Assert.True(StandIn.RunUntil(() => city.Production.DataReady, 200), "gather table not read");

                // Second run in the same process: the saved login is used, the saves are read back.
                boot.Restart();
                // FirstTime is still set after Restart, showing the prefs outlive the restart.
                Assert.Equal("100", PlayerPrefs.GetString("FirstTime"));
                boot.Boot();
                Assert.False(NFrame.FirstInGame, "FirstInGame on the second run");
                Assert.Equal("11", NFrame.Account.m_CurData.Account);
                Assert.Equal("22", NFrame.Account.m_CurData.RoleName);
                Assert.Equal((int)NFSceneManager.SceneNameMacro.Scene_CreateRole, NFrame.Account.m_CurData.AtSceneID);
                // The start button is clicked only after canIn turns true, so the saved login has
                // finished first.
                Assert.True(StandIn.RunUntil(() => boot.Intro.StartButton.canIn, 500), "the saved login did not finish");
                HostProgram.Click(boot.Intro.StartButton.gameObject);
                boot.EnterCity();
                Assert.Empty(exceptions);
            }
            finally
            {
                StandIn.LogReceived -= onLog;
            }
        }
    }

    [Fact]
    public void WorldSceneBuildsTheChapterMap()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("carol", "abc123");
            // The chapter symbol is set before loading sc_World, so the world scene reads it when
            // it builds the map.
            NFrame.Account.m_CurData.AtSceneSymbol = "chapter1";
            NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_World);
            Parts.WaitForScene("sc_World", 1000);
            Assert.Equal(NHexagonMapData.HexagonMapState.msReady, Scenes.World.HexagonMap.CurState);
            Assert.True(Scenes.World.DataController.m_Success);
            Assert.NotNull(Scenes.World.HexagonMap.CurPlayer);
        }
    }
}
