/*
 * Drives the expedition preparation window, the world map HUD's return-home button, its notice
 * dialog and the city's report window through their public handlers, after building each UI from
 * plain GameObjects whose child names are the ones the components look up. Each test boots and
 * logs in a user of its own through Start, fills the role's warehouse with AddSaveData, and
 * reaches sc_World through the same steps a player takes: BuildExpedition, TakeHero, Tap and OK,
 * bundled as Depart. The checks then read the warehouse counts, the expedition packet, PlayerPrefs
 * and the account's scene data. StandIn.Step and RunUntil advance frames between actions, and
 * every window is built inactive, filled in, then activated, so its start-up code finds its fields
 * set.
 */
using System;
using System.Collections.Generic;
using SELSATIX.Message;
using SELSATIX.U3D.Frame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Expedition jobs: preparation, return home and the report.</summary>
public class ExpeditionJobTests
{
    /// <summary>
    /// Hero is both the warehouse key and the m_Symbol that HeroCard matches; Bread is the resource
    /// that OK insists on, as the refusal test shows.
    /// </summary>
    const string Hero = "h_warrior1a";
    const string Bread = "material_2_1";

    [Fact]
    public void OkTakesTheTeamOutOfTheWarehouseAndLoadsTheWorld()
    {
        using (GameBoot boot = Start("h13p27"))
        {
            NRole role = NFrame.Account.Role;
            // Two heroes but only one taken, so one must stay behind in the warehouse after OK.
            role.AddSaveData(Hero, 2);
            role.AddSaveData(Bread, 5);
            ExpeditionWindow w = BuildExpedition();

            TakeHero(w, Hero);
            ShowTab(w, "Btn_resource");
            for (int i = 0; i < 5; i++)
            {
                Tap(w, Bread);
            }
            // One hero of at most three, and 5 taps make a weight of 5 against the bag's 15, so
            // each bread weighs 1.
            Assert.Equal("1/3", w.Window.Text_HeroNumber.text);
            Assert.Equal("5/15", w.Window.Text_Resource.text);
            Assert.Equal(1, role.ExpeditionTeam.TakingDatas[Hero].Num);

            // The key is deleted first so that finding the hero in it proves OK wrote the save.
            string saveKey = NSavingManager.SavingKey + role.SaveKey();
            PlayerPrefs.DeleteKey(saveKey);
            w.Window.OnBtn_OKClick(null);
            Assert.Contains(Hero, PlayerPrefs.GetString(saveKey));
            // All 5 bread leave the warehouse while the hero count drops from 2 to 1.
            Assert.Equal(0, role.CheckDataInSave(Bread));
            Assert.Equal(1, role.CheckDataInSave(Hero));
            Assert.Equal("chapter1", NFrame.Account.m_CurData.AtSceneSymbol);
            Assert.Equal(3, NFrame.Account.m_CurData.AtSceneID);
            Assert.Equal(1, NGameDataCollector.GetLogData("EXLPORE_TIMES", ""));
            // The packet's bread is checked only after the world scene and its map are ready.
            WaitForMap();
            Assert.Equal(5, role.RoleExpeditionTeamPacket.m_Items[Bread].Count);
        }
    }

    [Fact]
    public void OkRefusesWithoutHeroOrBreadAndTheBagKeepsItsLimits()
    {
        using (GameBoot boot = Start("h13p27b"))
        {
            NRole role = NFrame.Account.Role;
            role.AddSaveData(Hero, 4);
            role.AddSaveData(Bread, 20);
            ExpeditionWindow w = BuildExpedition();
            // MessageLog registers itself with the pool in its constructor, so it has to exist
            // before the first OK click for 11768 to be caught.
            MessageLog msgs = new MessageLog(11768, 11767, 11761);

            // No hero: the hero page opens and 11768 is sent.
            ShowTab(w, "Btn_resource");
            w.Window.OnBtn_OKClick(null);
            // Two frames let the window switch pages before activeSelf is read.
            StandIn.Step(2);
            Assert.True(w.Window.m_HeroList.gameObject.activeSelf);
            Assert.Equal(new List<int> { 11768 }, msgs.Got);

            // A hero but no bread: the resource page opens and 11767 is sent.
            TakeHero(w, Hero);
            w.Window.OnBtn_OKClick(null);
            StandIn.Step(2);
            Assert.True(w.Window.m_ResList.gameObject.activeSelf);
            Assert.Equal(new List<int> { 11768, 11767 }, msgs.Got);
            // The refused OK never leaves the city scene.
            Assert.Equal("sc_MainCity", Application.loadedLevelName);

            // IPT_TEAMNUM 3: the fourth hero is refused with 11761.
            ShowTab(w, "Btn_hero");
            // One hero is already taken, so three more taps try for a fourth; the warehouse holds
            // 4, so only the cap stops it.
            for (int i = 0; i < 3; i++)
            {
                TakeHero(w, Hero);
            }
            StandIn.Step(2);
            Assert.Equal(3, role.RoleExpeditionTeamPacket.CurrentTakeMemberNum);
            // Only the last id is checked, since each refused tap may add one.
            Assert.Equal(11761, msgs.Got[msgs.Got.Count - 1]);

            // A click on the bag's hero card takes one back.
            HostProgram.Click(w.Bag.GetComponentInChildren<BagHeroGridItem>().gameObject);
            Assert.Equal(2, role.RoleExpeditionTeamPacket.CurrentTakeMemberNum);
            Assert.Equal(2, role.GetSurplusData(Hero));

            // IPT_BAGSIZE 15: holding the bread card adds 1s, then 10s, up to the weight limit.
            ShowTab(w, "Btn_resource");
            // Held for 150 frames, then released; the weight must stop at exactly 15, not past it,
            // and the taken count equals the weight because each bread weighs 1.
            w.ResCard(Bread).OnCardPress();
            StandIn.Step(150);
            w.ResCard(Bread).OnCardRelease();
            StandIn.Step(2);
            Assert.Equal(15, role.RoleExpeditionTeamPacket.CurrentTakeWeight);
            Assert.Equal(15, role.ExpeditionTeam.TakingDatas[Bread].Num);
            Assert.Equal("15/15", w.Window.Text_Resource.text);
        }
    }

    [Fact]
    public void GoHomeWithDiamondsBringsTheItemsBackAndTheReportListsThem()
    {
        using (GameBoot boot = Start("h13p30"))
        {
            NRole role = NFrame.Account.Role;
            role.AddSaveData(Hero, 1);
            role.AddSaveData(Bread, 3);
            role.AddSaveData("diamond", 20);
            // Depart(3) takes one hero and 3 bread, so the warehouse is left with no bread.
            Depart(3);
            Assert.Equal(0, role.CheckDataInSave(Bread));
            TPIWin_ControlHexagonMap hud = BuildMapHud();
            TPUI_NormalNotice_TypeB notice = BuildNotice();
            StandIn.Step(2);

            hud.OnBtn_GoHomeClick();
            Assert.Equal("确定消耗15个钻石回到要塞？", notice.m_Desc.text);
            notice.OnBtn_YesClick();
            Parts.WaitForScene("sc_MainCity");
            // Diamonds go from 20 to 5, the 15 the notice text names; the bread and the hero
            // return to the warehouse.
            Assert.Equal(5, role.CheckDataInSave("diamond"));
            Assert.Equal(3, role.CheckDataInSave(Bread));
            Assert.Equal(1, role.CheckDataInSave(Hero));
            // After the return m_BackType is 0, the scene ID is 2 and chapter1 is kept as the last
            // scene.
            Assert.Equal(0, role.m_BackType);
            Assert.Equal(2, NFrame.Account.m_CurData.AtSceneID);
            Assert.Equal("chapter1", NFrame.Account.m_CurData.LastAtSceneSymbol);

            // The city's window manager opens the report 1.5 s after it starts.
            TP_ExpResReportWindow report = BuildReport();
            // Enough frames for the manager's delayed opening of the report.
            StandIn.Step(100);
            Assert.True(report.gameObject.activeSelf);
            TP_ExpResItemCard card = report.m_ItemRoot.GetComponentInChildren<TP_ExpResItemCard>();
            Assert.Equal(Bread, card.m_Symbol);
            Assert.Equal("3", card.m_ItemNum.text);
            // Exactly one card, for the bread; the returning hero gets none.
            Assert.Equal(1, report.m_ItemRoot.childCount);
            report.CloseWindow();
            Assert.False(report.gameObject.activeSelf);
        }
    }

    [Fact]
    public void GoHomeRefusesWithoutDiamondsAndUsesAHomeSpellFirst()
    {
        using (GameBoot boot = Start("h13p30b"))
        {
            NRole role = NFrame.Account.Role;
            role.AddSaveData(Hero, 1);
            role.AddSaveData(Bread, 1);
            // 10 diamonds, short of the 15 a return cost in the test before.
            role.AddSaveData("diamond", 10);
            Depart(1);
            TPIWin_ControlHexagonMap hud = BuildMapHud();
            TPUI_NormalNotice_TypeB notice = BuildNotice();
            StandIn.Step(2);

            // 10 diamonds: the tip says there are not enough and the team stays.
            hud.OnBtn_GoHomeClick();
            notice.OnBtn_YesClick();
            // The team is still on sc_World and the diamonds are untouched.
            StandIn.Step(10);
            Assert.Equal("sc_World", Application.loadedLevelName);
            Assert.Equal(10, role.CheckDataInSave("diamond"));
            Text[] tips = UnityEngine.Object.FindObjectOfType<TipBox>().m_TipRoot.GetComponentsInChildren<Text>();
            Assert.Contains(tips, t => t.text == "钻石不足");

            // A home spell is used before any diamonds.
            role.AddSaveData("home_spell", 1);
            hud.OnBtn_GoHomeClick();
            Assert.Equal("确定使用1个炉石回到要塞？", notice.m_Desc.text);
            notice.OnBtn_YesClick();
            Parts.WaitForScene("sc_MainCity");
            Assert.Equal(0, role.CheckDataInSave("home_spell"));
            Assert.Equal(10, role.CheckDataInSave("diamond"));
        }
    }

    // ---- shared with the map tests ----

    /// <summary>A booted game logged into the city.</summary>
    internal static GameBoot Start(string user)
    {
        // If Boot or Login throws, the caller's using block never receives the boot, so it is
        // disposed here before the exception is rethrown.
        GameBoot boot = new GameBoot();
        try
        {
            boot.Boot();
            boot.Login(user, "pw");
            return boot;
        }
        catch
        {
            boot.Dispose();
            throw;
        }
    }

    /// <summary>
    /// The preparation as the player does it: one h_warrior1a (when the warehouse has one free) and the bread (and one
    /// of each extra item) into the bag, OK, then sc_World until its map is ready. The team kept from the
    /// last trip stays in the bag.
    /// </summary>
    internal static void Depart(int bread, params string[] extra)
    {
        ExpeditionWindow w = BuildExpedition();
        // The hero card is tapped only while the warehouse still has a free hero.
        if (NFrame.Account.Role.GetSurplusData(Hero) > 0)
        {
            TakeHero(w, Hero);
        }
        ShowTab(w, "Btn_resource");
        for (int i = 0; i < bread; i++)
        {
            Tap(w, Bread);
        }
        foreach (string item in extra)
        {
            Tap(w, item);
        }
        w.Window.OnBtn_OKClick(null);
        WaitForMap();
    }

    internal static void WaitForMap()
    {
        // Three conditions together: sc_World is loaded, no scene change is running, and the
        // hexagon map is in msReady; 3000 is the RunUntil limit.
        Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "sc_World" && !NFrame.SceneManager.m_ChangingScene
            && Scenes.World.HexagonMap.CurState == NHexagonMapData.HexagonMapState.msReady, 3000), "the map did not get ready");
    }

    /// <summary>Receives the given message ids from the message pool.</summary>
    internal class MessageLog : IMessageReceiver
    {
        /// <summary>
        /// The ids handed to the pool through GetInterestMSGsID.
        /// </summary>
        readonly List<int> m_Ids;
        /// <summary>
        /// Got holds each received id in arrival order, and L holds its _LParam at the same index.
        /// </summary>
        public readonly List<int> Got = new List<int>();
        public readonly List<int> L = new List<int>();

        public MessageLog(params int[] ids)
        {
            m_Ids = new List<int>(ids);
            NFrame.MessagePool.Register(this);
        }

        public void OnHandleMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, object _Data)
        {
            Got.Add(_ID);
            L.Add(_LParam);
        }

        public List<int> GetInterestMSGsID()
        {
            return m_Ids;
        }
    }

    // ---- the expedition window as its prefab holds it ----

    internal class ExpeditionWindow
    {
        public TPWin_Expedition Window;
        public ExpeditionBagList Bag;

        public HeroGridItem HeroCard(string symbol)
        {
            // Array.Find returns the first card with that symbol, or null when there is none.
            return Array.Find(Window.m_HeroList.Children, c => c.m_Symbol == symbol);
        }

        public ResGridItem ResCard(string symbol)
        {
            return Array.Find(Window.m_ResList.Children, c => c.m_Symbol == symbol);
        }
    }

    /// <summary>
    /// The window with its tabs, pages and bag list. The card prefabs the pages and the bag load
    /// (Prefabs/UI_EX/Win_ItemTokenModule, Win_ExpResTokenModule, Win_BagTokenModule) are not shipped:
    /// prefabs of their parts are put where the loaders keep what they loaded.
    /// </summary>
    static ExpeditionWindow BuildExpedition()
    {
        // The root stays inactive while its parts are added, so the components' Awake and OnEnable
        // run only at SetActive(true), with everything in place.
        ExpeditionWindow w = new ExpeditionWindow();
        GameObject root = new GameObject("UI_Expedition");
        root.SetActive(false);
        GameObject tabs = Parts.Child(root, "g_FunctionTab");
        tabs.AddComponent<ToggleGroup>();
        Parts.Child(tabs, "Btn_resource").AddComponent<Toggle>();
        Parts.Child(tabs, "Btn_hero").AddComponent<Toggle>();
        GameObject info = Parts.Child(root, "g_resource");
        Parts.Label(info, "Text_Resource");
        Parts.Label(info, "Text_HeroNumber");

        // The pages' names are inspector values: the window hides the pages before their first OnEnable.
        ExpeditionSubWin_Hero heroPage = Parts.Child(root, "g_HeroList").AddComponent<ExpeditionSubWin_Hero>();
        heroPage.m_UIName = "g_HeroList";
        Grid(heroPage.gameObject);
        Token("Win_ItemTokenModule");
        ExpeditionSubWin_Res resPage = Parts.Child(root, "g_ResList").AddComponent<ExpeditionSubWin_Res>();
        resPage.m_UIName = "g_ResList";
        Grid(resPage.gameObject);
        // Only the resource card gets ResGridItem, so ResCard can find resource cards by m_Symbol.
        Token("Win_ExpResTokenModule").AddComponent<ResGridItem>();
        w.Bag = Parts.Child(root, "g_BagList").AddComponent<ExpeditionBagList>();
        Grid(w.Bag.gameObject);
        Token("Win_BagTokenModule");

        // The window is added after all its named children exist.
        w.Window = root.AddComponent<TPWin_Expedition>();
        root.SetActive(true);
        // Two frames let the window and its pages run their start-up before the test uses them.
        StandIn.Step(2);
        return w;
    }

    static void ShowTab(ExpeditionWindow w, string tab)
    {
        // The path is relative to the window root, such as "g_FunctionTab/Btn_resource".
        HostProgram.Click(w.Window.transform.Find("g_FunctionTab/" + tab).gameObject);
        StandIn.Step(2);
    }

    static void TakeHero(ExpeditionWindow w, string hero)
    {
        HostProgram.Click(w.HeroCard(hero).gameObject);
    }

    /// <summary>A short press on the item's card: adds one.</summary>
    static void Tap(ExpeditionWindow w, string item)
    {
        // Press and release with no frame between them make the short press.
        w.ResCard(item).OnCardPress();
        w.ResCard(item).OnCardRelease();
    }

    static void Grid(GameObject page)
    {
        GameObject go = Parts.Child(page, "Grid");
        NIGridLayoutManager grid = go.AddComponent<NIGridLayoutManager>();
        // One new RectTransform serves as both GirdRect and ShowRect.
        grid.GirdRect = grid.ShowRect = go.AddComponent<RectTransform>();
    }

    /// <summary>A card prefab's parts (texts, marks and icons), placed under Resources "Prefabs/UI_EX/" where the pages load it.</summary>
    static GameObject Token(string name)
    {
        GameObject go = StandIn.NewPrefab(name);
        // Placed under the Resources path, so a load by that path returns this object.
        StandIn.PlacePrefab("Prefabs/UI_EX/" + name, go);
        go.AddComponent<Image>();
        go.AddComponent<LayoutElement>();
        // Children named as the card code looks them up; they need no components.
        foreach (string mark in new string[] { "NewMark", "DoneMark", "Cost", "Icon" })
        {
            Parts.Child(go, mark);
        }
        foreach (string text in new string[] { "Text_Count", "Text_Name", "Text_Num" })
        {
            Parts.Label(go, text);
        }
        Parts.Child(go, "Icon_Item").AddComponent<Image>();
        return go;
    }

    // ---- map HUD, notice and the city's report ----

    internal static TPIWin_ControlHexagonMap BuildMapHud()
    {
        GameObject go = new GameObject("UI_Map_Window");
        TPIWin_ControlHexagonMap hud = go.AddComponent<TPIWin_ControlHexagonMap>();
        // The HUD's labels are assigned directly, as the inspector would.
        hud.BreadNum = Parts.Label(go, "BreadNum");
        hud.ExpenditionRate = Parts.Label(go, "ExpenditionRate");
        return hud;
    }

    static TPUI_NormalNotice_TypeB BuildNotice()
    {
        GameObject go = new GameObject("UI_Notice");
        // Kept inactive until m_Title and m_Desc are set.
        go.SetActive(false);
        TPUI_NormalNotice_TypeB notice = go.AddComponent<TPUI_NormalNotice_TypeB>();
        notice.m_Title = Parts.Label(go, "Title");
        notice.m_Desc = Parts.Label(go, "Desc");
        go.SetActive(true);
        return notice;
    }

    /// <summary>The city's window manager with the main window and the report window (its card prefab beside it).</summary>
    static TP_ExpResReportWindow BuildReport()
    {
        GameObject root = new GameObject("UI_Root");
        // Same order as the other windows: fields first, activation last.
        root.SetActive(false);
        TestUIManager ui = root.AddComponent<TestUIManager>();
        ui.m_DefaultWindowName = "MainCity";
        ui.CityCam = Scenes.Node<Camera>("CityCam", root.transform);
        Parts.Child(root, "MainCity").AddComponent<TestUIWindow>();
        GameObject win = Parts.Child(root, "UI_Report_Window");
        win.AddComponent<TestUIWindow>();
        TP_ExpResReportWindow report = win.AddComponent<TP_ExpResReportWindow>();
        // Three description keys, one per entry of m_ResDescSetting.
        report.m_ResDescSetting = new string[] { "ReportDesc_0", "ReportDesc_1", "ReportDesc_2" };
        report.m_ResDesc = Parts.Label(win, "Desc");
        report.UIManager = ui;
        report.m_ItemRoot = Parts.Child(win, "Items").transform;
        // The card prefab is a separate object rather than a child of the window, and m_CardMod
        // points at its TP_ExpResItemCard.
        GameObject card = StandIn.NewPrefab("ExpResItemCard");
        report.m_CardMod = card.AddComponent<TP_ExpResItemCard>();
        report.m_CardMod.m_ItemNum = Parts.Label(card, "Num");
        report.m_CardMod.m_Desc = Parts.Label(card, "Desc");
        root.SetActive(true);
        return report;
    }
}
