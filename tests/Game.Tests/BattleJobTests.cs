using System;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Sprite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the battle side of the scenes loads and shows (unit prefabs, windows), built as the editor would
/// hold them, for the battle tests.
/// </summary>
public static class BattleScene
{
    /// <summary>
    /// Boot, log in, take the heroes out as the expedition window's OK does, load sc_World; its battle's
    /// spawner gets the unit prefabs.
    /// </summary>
    public static void EnterWorld(GameBoot boot, string user, params string[] heroes)
    {
        boot.Boot();
        boot.Login(user, "pw");
        NRole role = NFrame.Account.Role;
        foreach (string hero in heroes)
        {
            role.AddSaveData(hero, 1);
            Assert.Equal(NExpeditionPacket.ExpeditionMessage.Succeed, role.RoleExpeditionTeamPacket.AddHero(hero, 1));
        }
        NFrame.Account.RoleChangeScene(3, 0, 0, 0);
        NFrame.Account.m_CurData.AtSceneSymbol = NFrame.Account.m_CurData.GetLastAtSceneSymbol();
        role.ExpeditionTeamLeaveFortress();
        NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_World);
        Parts.WaitForScene("sc_World");
        AddUnitPrefabs();
    }

    /// <summary>
    /// A unit prefab for every unit of the hero and monster tables, placed under its ResDic path (Resources
    /// "Prefabs/Units/...", not shipped) where the battle's spawner loads it.
    /// </summary>
    public static void AddUnitPrefabs()
    {
        foreach (NHeroData h in NResourceManager.Instance.HeroStaticDic.Values)
        {
            PlaceUnit(h.res_symbol, h.hero_symbol, NUCamp.CAMPTYPE.ciHero, h.skill_symbol);
        }
        foreach (NMonsterData m in NResourceManager.Instance.MonsterDynamicDic.Values)
        {
            PlaceUnit(m.res_symbol, m.mn_symbol, NUCamp.CAMPTYPE.ciMonster, m.skill_symbol);
        }
    }

    static void PlaceUnit(string res, string symbol, NUCamp.CAMPTYPE camp, string skill)
    {
        string path = NResourceManager.Instance.ResStaticDic[res].path;
        if (Resources.Load(path) == null)
        {
            StandIn.PlacePrefab(path, UnitPrefab(symbol, camp, skill));
        }
    }

    /// <summary>
    /// A unit prefab: NUnit with attributes, an action manager whose skill action releases the skill half
    /// way through, the skill manager, and the AI that uses the skill.
    /// </summary>
    public static GameObject UnitPrefab(string name, NUCamp.CAMPTYPE camp, string skill)
    {
        GameObject go = StandIn.NewPrefab(name);
        NUnit unit = go.AddComponent<NUnit>();
        unit.m_Camp = camp;
        unit.Attribute = Parts.Part<TPAttributeData>(go, "Attribute");
        // NAPlayer requires its NActionManager, which comes with it.
        NAPlayer player = Parts.Part<NAPlayer>(go, "AM");
        unit.AM = player.GetComponent<NActionManager>();
        unit.AM.Player = player;
        NAType act = (NAType)Enum.Parse(typeof(NAType), NResourceManager.Instance.HeroSkillDic[skill].AM);
        Action(unit.AM, act, 0.6f).gameObject.AddComponent<NAStepEvent_SkillRelease>().Percent = 0.5f;
        unit.m_SkillManager = Parts.Part<NKManager>(go, "Skills");
        unit.m_SkillManager.m_SkillList = new string[] { skill };
        unit.m_SkillManager.AM = unit.AM;
        TPAI_BattleAIManager ai = Parts.Part<TPAI_BattleAIManager>(go, "AI");
        unit.m_AIManager = ai;
        ai.m_AIActionCollection = Parts.Part<NUnitAIActionCollection>(ai.gameObject, "Actions");
        NUnitAIAction use = Parts.Part<NUnitAIAction>(ai.m_AIActionCollection.gameObject, skill);
        use.m_SkillName = skill;
        use.m_SettingRate = 1;
        NUnitAIBehaviour normal = Parts.Part<NUnitAIBehaviour>(ai.gameObject, "Normal");
        normal.m_SkillNames = new List<string> { skill };
        normal.m_Values = new List<int> { 1 };
        ai.m_TargetSelector = Parts.Part<NUnitAITargetSelector>(ai.gameObject, "Targets");
        PlaceHitSprite();
        return go;
    }

    /// <summary>An action of one timed step (the clips are not shipped); returns the step.</summary>
    public static NAStep_OnlyTime Action(NActionManager am, NAType type, float seconds)
    {
        NAction action = Parts.Part<NAction>(am.gameObject, type.ToString());
        action.Type = type;
        action.DefaultStepModel = NAStepModel.asmNextStep;
        NAStep_OnlyTime step = Parts.Part<NAStep_OnlyTime>(action.gameObject, "Step");
        step.m_PlayTime = seconds;
        return step;
    }

    static GameObject s_HitSprite;

    /// <summary>
    /// The skills' flying hit sprite (it settles the hit when it arrives), placed where the skill executers
    /// load their SP_Mod: Resources "Prefabs/Effects/ef_hit".
    /// </summary>
    static void PlaceHitSprite()
    {
        if (s_HitSprite == null)
        {
            s_HitSprite = StandIn.NewPrefab("ef_hit");
            s_HitSprite.AddComponent<Rigidbody>();
            s_HitSprite.AddComponent<NSDoTweenSprite_Target>();
            StandIn.PlacePrefab("Prefabs/Effects/ef_hit", s_HitSprite);
        }
    }

    /// <summary>
    /// The hexagon map's window hub (a sc_World view) with the battle result and loot window prefabs it opens.
    /// </summary>
    public static TPIWin_HexgonWorldMap BuildMapWindow()
    {
        GameObject ui = new GameObject("UIRoot");
        GameObject go = new GameObject("UI_HexgonWorldMap");
        go.SetActive(false);
        go.transform.SetParent(ui.transform);
        TPIWin_HexgonWorldMap map = go.AddComponent<TPIWin_HexgonWorldMap>();
        map.BattleResultWindow = ResultPrefab();
        map.ResourcsWindow = LootPrefab();
        go.SetActive(true);
        return map;
    }

    static TPIWIN_UIBattleResult ResultPrefab()
    {
        GameObject go = StandIn.NewPrefab("UI_BattleResult");
        TPIWIN_UIBattleResult win = go.AddComponent<TPIWIN_UIBattleResult>();
        win.mTxt = Parts.Part<Text>(go, "Txt");
        win.mDeadHeroLayoutManager = Grid(go, "DeadGrid");
        win.mLifeHeroLayoutManager = Grid(go, "LifeGrid");
        GameObject token = StandIn.NewPrefab("HeroToken");
        win.mHeroModulePrefab = token.AddComponent<TPI_Res_HeroToken>();
        win.mHeroModulePrefab.mTxtName = Parts.Part<Text>(token, "Name");
        win.mHeroModulePrefab.mHeroIcon = Parts.Part<Image>(token, "Icon");
        Button(go, "Button_FreeCure");
        Button(go, "Button_Cure");
        return win;
    }

    static TPIWin_GetResourcesWindow LootPrefab()
    {
        GameObject go = StandIn.NewPrefab("UI_GetResources");
        TPIWin_GetResourcesWindow win = go.AddComponent<TPIWin_GetResourcesWindow>();
        win.PacketLayoutManager = Grid(go, "PacketGrid");
        win.ResourcesLayoutManager = Grid(go, "ResourcesGrid");
        GameObject token = StandIn.NewPrefab("ItemToken");
        win.ItemGetItemPrefab = token.AddComponent<TPI_ItemRToken>();
        win.ItemGetItemPrefab.ItemNum = Parts.Part<Text>(token, "Num");
        win.ItemGetItemPrefab.Name = Parts.Part<Text>(token, "Name");
        Button(go, "Btn_CollectionALL");
        Button(go, "Btn_Close");
        return win;
    }

    static NIGridLayoutManager Grid(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        RectTransform show = go.AddComponent<RectTransform>();
        NIGridLayoutManager grid = go.AddComponent<NIGridLayoutManager>();
        grid.ShowRect = show;
        return grid;
    }

    /// <summary>A window button: NIButton named after the handler it calls on its window, with its UGUI Button.</summary>
    public static NIButton Button(GameObject window, string name)
    {
        NIButton b = Parts.Part<NIButton>(window, name);
        b.gameObject.AddComponent<Button>();
        return b;
    }

    /// <summary>Clicks the window's button of that name (a frame first, for a button that has just been shown).</summary>
    public static void Click(Component window, string name)
    {
        Transform b = window.transform.Find(name);
        Assert.True(b != null, "no button " + name);
        StandIn.Step();
        HostProgram.Click(b.gameObject);
        StandIn.Step();
    }

    public static NUnit Unit(string symbol)
    {
        foreach (Transform t in NFUnitManager.Instance.GetAllUnit())
        {
            if (t != null && t.GetComponent<NBAliving>().UnitSymbol == symbol)
            {
                return t.GetComponent<NUnit>();
            }
        }
        return null;
    }

    public static T Find<T>(Transform under) where T : Component
    {
        return under.GetComponentInChildren<T>();
    }
}

/// <summary>Battle jobs.</summary>
public class BattleJobTests
{
    /// <summary>
    /// A map battle against the orc; the mage falls, the free revive brings him back, the orc's loot
    /// goes to the warehouse and the team is back on the map.
    /// </summary>
    [Fact]
    public void MapBattleWonShowsResultRevivesLootsAndReturnsToMap()
    {
        using (GameBoot boot = new GameBoot())
        {
            BattleScene.EnterWorld(boot, "mapwin", "h_warrior1a", "h_warrior1a", "h_mage1a");
            NBattle battle = Scenes.World.Battle.m_Battle;
            TPIWin_HexgonWorldMap map = BattleScene.BuildMapWindow();

            TPWorldGameManager.EnterBattle("s1:2#m_orc");
            Transform ui = map.transform.parent;
            Assert.True(StandIn.RunUntil(() => BattleScene.Find<TPIWIN_UIBattleResult>(ui) != null, 3000), "no result window");
            StandIn.Step(2);
            TPIWIN_UIBattleResult result = BattleScene.Find<TPIWIN_UIBattleResult>(ui);
            Assert.Equal(1, NGameDataCollector.GetLogData("BATTLE_WIN_TIMES", string.Empty));
            Assert.Equal(1, NGameDataCollector.GetLogData("KILLED_MONSTER", "m_orc"));
            NUnit mage = BattleScene.Unit("h_mage1a");
            Assert.Equal(NCLifeState.lsDead, mage.UnitLifeState());
            Assert.Null(BattleScene.Unit("m_orc"));

            // Free revive: half of one dead hero rounds to the one.
            BattleScene.Click(result, "Button_FreeCure");
            Assert.Equal(180f, mage.Attribute.NowHP);
            Assert.Equal("NEXT", result.mTxt.text);

            // Next: the loot window with the orc's drop; all of it into the warehouse, then close.
            BattleScene.Click(result, "Button_FreeCure");
            Assert.True(StandIn.RunUntil(() => BattleScene.Find<TPIWin_GetResourcesWindow>(ui) != null, 50), "no loot window");
            StandIn.Step(2);
            TPIWin_GetResourcesWindow loot = BattleScene.Find<TPIWin_GetResourcesWindow>(ui);
            Assert.True(loot.ResItems.ContainsKey("material_5_1"));
            BattleScene.Click(loot, "Btn_CollectionALL");
            Assert.Equal(1, NFrame.Account.Role.CheckDataInSave("material_5_1"));
            BattleScene.Click(loot, "Btn_Close");

            // 11307 -> 11306 -> 11307(2) -> back to the map with the whole team.
            Assert.True(StandIn.RunUntil(() => !NFrame.SceneManager.m_ChangingScene && (int)GameBoot.Field(Scenes.World.Manager, "m_CurrentScene") == 0
                && battle.mBattleEndState == NBattle.BattleEndState.End, 500), "not back on the map");
            Assert.Equal(3, NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeMemberNum);
            Assert.Equal(0, NFrame.Account.Role.GetDeadHeroCount("h_mage1a"));
        }
    }

    /// <summary>Paid revive: the priest and the guard fall to the orc; each press brings one of them back, then the free button goes on.</summary>
    [Fact]
    public void MapBattlePaidReviveBringsBackOneDeadHeroPerPress()
    {
        using (GameBoot boot = new GameBoot())
        {
            BattleScene.EnterWorld(boot, "mapcure", "h_warrior2a", "h_priest1a", "h_guard01");
            TPIWin_HexgonWorldMap map = BattleScene.BuildMapWindow();

            TPWorldGameManager.EnterBattle("s1:2#m_orc");
            Transform ui = map.transform.parent;
            Assert.True(StandIn.RunUntil(() => BattleScene.Find<TPIWIN_UIBattleResult>(ui) != null, 3000), "no result window");
            StandIn.Step(2);
            TPIWIN_UIBattleResult result = BattleScene.Find<TPIWIN_UIBattleResult>(ui);
            NUnit[] dead = { BattleScene.Unit("h_priest1a"), BattleScene.Unit("h_guard01") };
            Assert.All(dead, u => Assert.Equal(NCLifeState.lsDead, u.UnitLifeState()));

            BattleScene.Click(result, "Button_Cure");
            BattleScene.Click(result, "Button_Cure");
            Assert.All(dead, u => Assert.Equal(u.Attribute.MaxHP, u.Attribute.NowHP));
            // Nobody is left to revive, so the free button goes on to the loot.
            BattleScene.Click(result, "Button_FreeCure");
            Assert.True(StandIn.RunUntil(() => BattleScene.Find<TPIWin_GetResourcesWindow>(ui) != null, 50), "no loot window");
        }
    }

    /// <summary>A lost map battle: the mage alone falls to the orc; the team goes to the dead list and home.</summary>
    [Fact]
    public void MapBattleLostSendsTheTeamToTheDeadListAndHome()
    {
        using (GameBoot boot = new GameBoot())
        {
            BattleScene.EnterWorld(boot, "maplose", "h_mage1a");

            TPWorldGameManager.EnterBattle("s1:2#m_orc");
            Parts.WaitForScene("sc_MainCity", 4000);
            Assert.Equal(1, NGameDataCollector.GetLogData("BATTLE_LOSE_TIMES", string.Empty));
            Assert.Equal(1, NFrame.Account.Role.GetDeadHeroCount("h_mage1a"));
            Assert.Equal(0, NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeMemberNum);
            Assert.Equal(2, NFrame.Account.m_CurData.AtSceneID);
            Assert.Equal(1, NFrame.Account.Role.m_BackType);
        }
    }

    /// <summary>
    /// Two warriors on the dead list; relife refuses without its item, then pays one material_6_3
    /// for one warrior; bury gives the other's 20 gold; the emptied card leaves the window.
    /// </summary>
    [Fact]
    public void DeadHeroesRelifeForTheItemAndBuryForGold()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("relife", "pw");
            NRole role = NFrame.Account.Role;
            role.AddDeadHero("h_warrior1a", 2);
            int gold = Math.Max(0, role.CheckDataInSave("gold"));

            // The city's window switcher with the relife window and its dialog.
            GameObject managerGo = new GameObject("UIManager");
            managerGo.SetActive(false);
            TestUIManager manager = managerGo.AddComponent<TestUIManager>();
            manager.CityCam = Parts.Part<Camera>(managerGo, "CityCam");
            manager.m_DefaultWindowName = "UI_ReLife_Window";
            GameObject winGo = new GameObject("UI_ReLife_Window");
            winGo.transform.SetParent(managerGo.transform);
            winGo.AddComponent<TestUIWindow>().m_UIName = "UI_ReLife_Window";
            TPIWin_ReLife win = winGo.AddComponent<TPIWin_ReLife>();
            GameObject grid = new GameObject("Grid");
            grid.transform.SetParent(winGo.transform);
            win.LayoutManager = grid.AddComponent<NIGridLayoutManager>();
            win.LayoutManager.ShowRect = grid.AddComponent<RectTransform>();
            GameObject card = StandIn.NewPrefab("DeadHeroCard");
            win.DeadHeroPrefab = card.AddComponent<TP_DeadHeroCardInfo>();
            win.DeadHeroPrefab.HeroName = Parts.Part<Text>(card, "Name");
            win.DeadHeroPrefab.Num = Parts.Part<Text>(card, "Num");
            TPI_ReLifeHeroDialogControl dialog = Parts.Part<TPI_ReLifeHeroDialogControl>(winGo, "Dialog");
            dialog.Name = Parts.Part<Text>(dialog.gameObject, "Name");
            dialog.Cost = Parts.Part<Text>(dialog.gameObject, "Cost");
            dialog.AttributeDesc = Parts.Part<Text>(dialog.gameObject, "Desc");
            Button relife = Parts.Part<Button>(dialog.gameObject, "Btn_Relife");
            relife.onClick.AddListener(dialog.Relife);
            Button bury = Parts.Part<Button>(dialog.gameObject, "Btn_Bury");
            bury.onClick.AddListener(dialog.Bury);
            dialog.gameObject.SetActive(false);
            win.DialogControl = dialog;
            managerGo.SetActive(true);
            StandIn.Step(2);

            Dictionary<string, TP_DeadHeroCardInfo> cards = (Dictionary<string, TP_DeadHeroCardInfo>)GameBoot.Field(win, "CardInfo");
            TP_DeadHeroCardInfo warriors = cards["h_warrior1a"];
            Assert.Equal("2", warriors.Num.text);

            // No material_6_3: the dialog says so and nothing changes.
            warriors.OpenRelifeDialog();
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("material_6_3", dialog.ReLifeItemID);
            HostProgram.Click(relife.gameObject);
            Assert.Contains("材料不足", Parts.Tips(2));
            Assert.Equal(2, role.GetDeadHeroCount("h_warrior1a"));

            role.AddSaveData("material_6_3", 1);
            int heroes = Math.Max(0, role.CheckDataInSave("h_warrior1a"));
            HostProgram.Click(relife.gameObject);
            StandIn.Step(2);
            Assert.Equal(1, role.GetDeadHeroCount("h_warrior1a"));
            Assert.Equal(heroes + 1, role.CheckDataInSave("h_warrior1a"));
            Assert.Equal(0, role.CheckDataInSave("material_6_3"));
            Assert.False(dialog.gameObject.activeSelf);
            Assert.Equal("1", warriors.Num.text);

            warriors.OpenRelifeDialog();
            HostProgram.Click(bury.gameObject);
            StandIn.Step(2);
            Assert.Equal(0, role.GetDeadHeroCount("h_warrior1a"));
            Assert.Equal(gold + 20, role.CheckDataInSave("gold"));
            Assert.Equal(1, NGameDataCollector.GetLogData("BURY_HERO", "1"));
            Assert.False(cards.ContainsKey("h_warrior1a"));

            win.OnBtn_CloseClick();
            Assert.Equal("MainCity", manager.m_CurrentWindow);
            Assert.False(winGo.activeSelf);
        }
    }

    /// <summary>
    /// The prologue's story pages lead into the boss fight (the boss's decision steps drive its skill
    /// bar: 11201, then 11202 at each step), the boss falls, the end pages (11306) save chapter1 and go to
    /// the city.
    /// </summary>
    [Fact]
    public void PrologueStoryFightsTheBossThenSavesAndEntersTheCity()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("prologue", "pw");
            BossShow show = null;
            Parts.AlsoBuild("sc_BossShow", () => show = BuildBossShow());
            NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_BossShow);
            Assert.True(StandIn.RunUntil(() => NFrame.SceneManager.GetCurrentScene() == NFSceneManager.SceneNameMacro.sc_BossShow
                && !NFrame.SceneManager.m_ChangingScene, 3000), "sc_BossShow did not load");

            // Two story pages, then the fight.
            Assert.True(show.Start.InfoList[0].gameObject.activeSelf);
            BattleScene.Click(show.Start, "btn_ok");
            Assert.True(show.Start.InfoList[1].gameObject.activeSelf);
            BattleScene.Click(show.Start, "btn_ok");
            Assert.False(show.Start.gameObject.activeSelf);
            Assert.True(show.Fly.gameObject.activeSelf);

            // The boss's first step (full health) supervises one action, the second (under half) two.
            Assert.True(StandIn.RunUntil(() => show.SkillBar.GroupNode.transform.childCount == 1, 1500), "no skill bar");
            NUnit boss = BattleScene.Unit("m_orc");
            Assert.Same(boss, show.SkillBar.Owner);
            Assert.True(StandIn.RunUntil(() => boss.Attribute.Percent < 0.5f, 3000), "the boss keeps its health");
            Assert.True(StandIn.RunUntil(() => show.SkillBar.GroupNode.transform.childCount == 2, 10), "the skill bar did not follow the step");

            // 11306: the end pages; past the last one the account is saved and the city loads.
            Assert.True(StandIn.RunUntil(() => show.End.gameObject.activeSelf, 3000), "no end pages");
            Assert.Equal(NCLifeState.lsDead, boss.UnitLifeState());
            Assert.False(show.Fly.gameObject.activeSelf);
            StandIn.Step(2);
            BattleScene.Click(show.End, "btn_ok");
            BattleScene.Click(show.End, "btn_ok");
            Assert.Equal(2, NFrame.Account.m_CurData.AtSceneID);
            Assert.Equal("chapter1", NFrame.Account.m_CurData.LastAtSceneSymbol);
            Assert.Contains("chapter1", PlayerPrefs.GetString(NSavingManager.SavingKey + NFrame.Account.SaveKey()));
            boot.EnterCity();
        }
    }

    class BossShow
    {
        public TPIWin_StartStore Start;
        public TPIWin_StartStore End;
        public Transform Fly;
        public TPIWin_BossSkillMessage SkillBar;
    }

    /// <summary>sc_BossShow: the battle manager and field, its heroes and boss, the story windows and the boss's skill bar.</summary>
    static BossShow BuildBossShow()
    {
        BossShow s = new BossShow();
        TPWorldGameManager manager = Scenes.Node<TPWorldGameManager>("BossShowManager", null);
        TPWorld_Battle field = manager.m_BattleFieldRoot = Scenes.BuildBattleField(manager.transform);
        BattleScene.AddUnitPrefabs();
        field.m_Battle.m_HeroCreater.m_TeamConfig = "h_mage1a:h_mage1a:h_mage1a";
        field.m_Battle.m_MonsterCreater.m_TeamConfig = "m_orc";
        NMonsterData orc = NResourceManager.Instance.MonsterDynamicDic["m_orc"];
        StandIn.PlacePrefab(NResourceManager.Instance.ResStaticDic[orc.res_symbol].path, BossPrefab());

        GameObject ui = new GameObject("UIRoot");
        s.Fly = Parts.Part<RectTransform>(ui, "BattleFly");
        s.Fly.gameObject.SetActive(false);
        s.Start = Story(ui, "UI_StartStore", false, s.Fly);
        s.End = Story(ui, "UI_EndStore", true, s.Fly);

        GameObject bar = new GameObject("UI_BossSkill");
        bar.SetActive(false);
        bar.transform.SetParent(ui.transform);
        s.SkillBar = bar.AddComponent<TPIWin_BossSkillMessage>();
        s.SkillBar.GroupNode = Parts.Part<GridLayoutGroup>(bar, "Group");
        GameObject token = StandIn.NewPrefab("BossSkillToken");
        s.SkillBar.UseToken = token.AddComponent<TPI_BossSkillToken>();
        bar.SetActive(true);
        return s;
    }

    static TPIWin_StartStore Story(GameObject ui, string name, bool end, Transform fly)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(ui.transform);
        TPIWin_StartStore story = go.AddComponent<TPIWin_StartStore>();
        story.IsEnd = end;
        story.BattleFly = fly;
        story.InfoList = new List<TPI_StoreInfo>();
        for (int i = 0; i < 2; i++)
        {
            TPI_StoreInfo page = Parts.Part<TPI_StoreInfo>(go, "Page" + i);
            page.gameObject.SetActive(false);
            story.InfoList.Add(page);
        }
        BattleScene.Button(go, "btn_ok");
        go.SetActive(true);
        return story;
    }

    /// <summary>
    /// The orc as the prologue's boss: boss death data, and a decision chain instead of the plain AI (first
    /// step above half health, second below).
    /// </summary>
    static GameObject BossPrefab()
    {
        GameObject go = BattleScene.UnitPrefab("m_orc", NUCamp.CAMPTYPE.ciMonster, "sk_poison");
        Parts.Part<TPBossUnitDeadData>(go, "DeadData");
        NUnitAIManager ai = go.GetComponent<NUnit>().m_AIManager;
        ai.m_UseActionChain = true;
        ai.m_DeciCtrl = Parts.Part<TPAI_DecisionControlor>(ai.gameObject, "Decision");
        Step(ai.m_DeciCtrl, "Full", 0.5f, 1.01f, "atSkillA");
        Step(ai.m_DeciCtrl, "Half", 0f, 0.5f, "atSkillA", "atAttack");
        return go;
    }

    static void Step(TPAI_DecisionControlor ctrl, string name, float min, float max, params string[] supervise)
    {
        TPAI_DecisionStep step = Parts.Part<TPAI_DecisionStep>(ctrl.gameObject, name);
        step.m_KeyValueMin = min;
        step.m_KeyValueMax = max;
        step.m_SuperviseAction = supervise;
        TPAI_DecisionChainToken poison = new TPAI_DecisionChainToken();
        poison.m_AbsTime = 2f;
        poison.m_SkillName = "sk_poison";
        step.m_Settings = new List<TPAI_DecisionChainToken> { poison };
    }

    /// <summary>
    /// PGPlay drives one unit: W turns it toward the camera's forward and walks it, letting go stops
    /// it, the camera follows; the skill button (and J on PGInput) sends 90011 and the unit plays that action.
    /// </summary>
    [Fact]
    public void ManualControlWalksTheUnitAndTheSkillButtonPlaysItsAction()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("pgplay", "pw");

            Camera view = Scenes.Node<Camera>("MainCamera", null);
            view.tag = "MainCamera";
            NUnit unit = ((GameObject)UnityEngine.Object.Instantiate(WalkerPrefab())).GetComponent<NUnit>();
            GameObject playGo = new GameObject("PGPlay");
            playGo.SetActive(false);
            PGPlay play = playGo.AddComponent<PGPlay>();
            play.Control = unit;
            play.Follow = view;
            play.DistanceFollow = 10f;
            playGo.AddComponent<PGInput>();
            playGo.SetActive(true);
            GameObject winGo = new GameObject("PGWin_Battle");
            winGo.SetActive(false);
            winGo.AddComponent<NIWindow>();
            PGCtr_SkillButton skill = Parts.Part<PGCtr_SkillButton>(winGo, "Btn_Skill");
            skill.gameObject.AddComponent<Button>();
            skill.AType = NAType.atAttack;
            winGo.SetActive(true);
            Assert.True(StandIn.RunUntil(() => unit.AM.CurrentType == NAType.atIdel, 50), "the unit is not idle");
            Vector3 from = unit.transform.position;

            Input.SetKey(KeyCode.W, true);
            StandIn.Step(50);
            Assert.Equal(NAType.atMove, unit.AM.CurrentType);
            Vector3 way = Vector3.ProjectOnPlane(view.transform.forward, Vector3.up).normalized;
            Assert.True(Vector3.Angle(unit.transform.forward, way) < 1f, "facing " + unit.transform.forward);
            Assert.True(Vector3.Distance(from, unit.transform.position) > 2f, "did not walk");
            Assert.Equal(Vector3.Distance(view.transform.position, unit.FollowLook.position), 10f, 3);

            Input.SetKey(KeyCode.W, false);
            StandIn.Step(2);
            Vector3 stopped = unit.transform.position;
            StandIn.Step(20);
            Assert.Equal(stopped, unit.transform.position);
            Assert.Equal(NAType.atIdel, unit.AM.CurrentType);

            HostProgram.Click(skill.gameObject);
            StandIn.Step(2);
            Assert.Equal(NAType.atAttack, unit.AM.CurrentType);
            Assert.True(StandIn.RunUntil(() => unit.AM.CurrentType == NAType.atIdel, 100), "the attack did not end");
            Input.SetKey(KeyCode.J, true);
            StandIn.Step(2);
            Input.SetKey(KeyCode.J, false);
            Assert.Equal(NAType.atAttack, unit.AM.CurrentType);
        }
    }

    /// <summary>A unit prefab with idle, move and attack actions and a transer (turner and mover) under its action manager.</summary>
    static GameObject WalkerPrefab()
    {
        GameObject go = StandIn.NewPrefab("Walker");
        NUnit unit = go.AddComponent<NUnit>();
        unit.FollowLook = Parts.Part<Transform>(go, "Look");
        NAPlayer player = Parts.Part<NAPlayer>(go, "AM");
        unit.AM = player.GetComponent<NActionManager>();
        unit.AM.Player = player;
        BattleScene.Action(unit.AM, NAType.atIdel, 1f);
        BattleScene.Action(unit.AM, NAType.atMove, 1f);
        BattleScene.Action(unit.AM, NAType.atAttack, 0.6f);
        NATranser transer = Parts.Part<NATranser>(player.gameObject, "Transer");
        transer.Parent = go.transform;
        Parts.Part<NATransMover>(transer.gameObject, "Mover");
        Parts.Part<NATransTurner>(transer.gameObject, "Turner");
        return go;
    }

    /// <summary>
    /// The raid scene starts its battle on the scene-change end (1304): the zone shows the boss (11201,
    /// the start mask fades) and the members, the fight begins (11301); the stop and continue orders reach the members through
    /// 55002, command 4 plays the tank's skill through 55001; the time runs out (11302, L = 1), the defeat
    /// banner asks for the settlement (11303), which totals the damage the boss took and ranks the members;
    /// back goes to the city.
    /// </summary>
    [Fact]
    public void RaidBattleTakesOrdersRunsOutOfTimeAndSettles()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("raider", "pw");
            Raid raid = null;
            Parts.AlsoBuild("sc_Dungon_000", () => raid = BuildRaid());
            NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_Dungon_000);
            Assert.True(StandIn.RunUntil(() => raid != null && raid.Zone.m_State == TP_RaidBattle_BattleZone.BattleState.Fighting, 3000),
                "the raid did not begin: " + (raid == null ? "no scene" : raid.Zone.m_State + " " + NFrame.SceneManager.GetCurrentScene() + " " + Application.loadedLevelName + " boss " + raid.Zone.m_BossPos.m_Boss.Attribute.MaxHP + " logic " + raid.Zone.gameObject.activeInHierarchy + " mgr " + (TP_RaidBattle_BattleManager.Instance != null)));
            StandIn.Step(2);
            NUnit boss = raid.Zone.m_BossPos.m_Boss;
            Assert.Equal(400f, boss.Attribute.MaxHP);
            Assert.Same(boss, GameBoot.Field(raid.Team, "bossUnit"));
            Assert.Equal(0f, raid.Mask.Alpha);
            Assert.True(raid.Zone.m_RaidPositions[1].mUnit.Attribute.MaxHP > 0);
            Assert.True(raid.Timer.IsBeginCountTime);
            foreach (TP_RaidBattle_RaidPos pos in raid.Zone.m_RaidPositions)
            {
                Assert.Same(pos.transform, pos.mUnit.transform.parent);
            }
            Assert.True(raid.Zone.m_RaidPositions[0].mUnit.isMaster);

            // The members attack on their own; the stop order holds them, continue lets them go.
            NUnit tank = raid.Zone.m_RaidPositions[0].mUnit;
            Assert.True(StandIn.RunUntil(() => tank.AM.CurrentType == NAType.atAttack, 100), "no attack");
            StandIn.Step(2);
            BattleScene.Click(raid.Orders, "G_Order07");
            StandIn.Step(60);
            foreach (TP_RaidBattle_RaidPos pos in raid.Zone.m_RaidPositions)
            {
                Assert.False((bool)GameBoot.Field(pos.mUnit.GetComponentInChildren<NUNoop>(), "m_CanAttack"));
                Assert.NotEqual(NAType.atAttack, pos.mUnit.AM.CurrentType);
            }
            // Command 4 (the tank's skill) is sent after the press and the window takes clicks again.
            BattleScene.Click(raid.Orders, "G_Order04");
            Assert.True(StandIn.RunUntil(() => tank.AM.CurrentType == NAType.atAttack, 10), "command 4 was not sent");
            Assert.True(raid.Orders.CanEnvent);
            BattleScene.Click(raid.Orders, "G_Order08");
            Assert.True(StandIn.RunUntil(() => tank.AM.CurrentType == NAType.atAttack, 100), "no attack after continue");

            // A hit on the boss counts as group damage; the members' hits are recorded as the damager
            // records them (the raid's own hits are never settled: a member's attack starts no skill and no
            // raid unit is registered for skill targeting).
            ObteTia.TPHurt hurt = new ObteTia.TPHurt();
            hurt.isHited = true;
            hurt.DamgeBase = -120f;
            boss.Attribute.Effect(hurt);
            Assert.Equal(280f, boss.Attribute.NowHP);
            TP_RaidBattle_DataCollector collector = UnityEngine.Object.FindObjectOfType<TP_RaidBattle_DataCollector>();
            Assert.Equal(120f, (float)GameBoot.Field(collector, "mGroupDamage"));
            float[] hits = { 50f, 200f, 120f };
            for (int i = 0; i < hits.Length; i++)
            {
                TP_RaidBattle_DataCollector.AddDamageRecord((int)NAType.atAttack, hits[i], raid.Zone.m_RaidPositions[i].mUnit, boss);
            }

            Assert.True(StandIn.RunUntil(() => raid.Zone.m_State == TP_RaidBattle_BattleZone.BattleState.End, 500), "the time did not run out");
            Assert.False(raid.Timer.IsBeginCountTime);
            Assert.True(StandIn.RunUntil(() => raid.Back.activeSelf, 200), "no settlement");
            TPI_SettlementTeamDamage total = raid.Settlement.Node1.GetComponentInChildren<TPI_SettlementTeamDamage>();
            Assert.Equal(370f, (float)GameBoot.Field(total.RollNumber, "m_TargetNum"));
            TPI_SettlementRankManager rank = raid.Settlement.Node2.GetComponentInChildren<TPI_SettlementRankManager>();
            Assert.StartsWith("Blade", rank.RoleRank[0].RoleIcon.sprite.name);
            Assert.StartsWith("Bow", rank.RoleRank[1].RoleIcon.sprite.name);
            Assert.StartsWith("Tank", rank.RoleRank[2].RoleIcon.sprite.name);

            BattleScene.Click(raid.Settlement, "G_BackButton");
            boot.EnterCity();
        }
    }

    class Raid
    {
        public TP_RaidBattle_BattleZone Zone;
        public TPIWin_GroupOrder Orders;
        public TPIWin_Settlement Settlement;
        public TPWin_TeamState Team;
        public TPI_GroupTimer Timer;
        public NIWinCanvas Mask;
        public GameObject Back;
    }

    /// <summary>
    /// sc_Dungon_000: the demo procedure with its logic node (battle manager, data collector, zone with the
    /// boss and three raid positions, command system), and the raid windows.
    /// </summary>
    static Raid BuildRaid()
    {
        Raid r = new Raid();
        GameObject logic = new GameObject("Logic");
        logic.SetActive(false);
        GameObject procedureGo = new GameObject("DemoProcedure");
        procedureGo.SetActive(false);
        TP_scDemo_ProcedureSequence procedure = procedureGo.AddComponent<TP_scDemo_ProcedureSequence>();
        procedure.m_LogicNodes = new GameObject[] { logic };
        TP_RaidBattle_BattleManager manager = Parts.Part<TP_RaidBattle_BattleManager>(logic, "BattleManager");
        Parts.Part<TP_RaidBattle_DataCollector>(logic, "DataCollector");
        r.Zone = Parts.Part<TP_RaidBattle_BattleZone>(logic, "Zone");
        r.Zone.PrepareTime = 0.5f;
        r.Zone.BattleTimeSetting = 5f;
        manager.m_CurrentBattle = r.Zone;
        r.Zone.m_BossPos = Parts.Part<TP_RaidBattle_BossPos>(r.Zone.gameObject, "BossPos");
        r.Zone.m_BossPos.BH = "m_orc";
        r.Zone.m_BossPos.m_Boss = RaidUnit("Boss", r.Zone.m_BossPos.transform);
        r.Zone.m_BossPos.m_Boss.Attribute.mIsBoss = true;
        string[] names = { "Tank", "Blade", "Bow" };
        r.Zone.m_RaidPositions = new TP_RaidBattle_RaidPos[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            TP_RaidBattle_RaidPos pos = Parts.Part<TP_RaidBattle_RaidPos>(r.Zone.gameObject, "Pos" + i);
            pos.PosIndex = i + 1;
            pos.Leader = i == 0;
            pos.transform.position = new Vector3(i * 2 - 2, 0, -6);
            GameObject mod = StandIn.NewPrefab(names[i]);
            Scenes.Set(pos, "Mod", RaidUnit(names[i], mod.transform));
            r.Zone.m_RaidPositions[i] = pos;
        }
        // The command system is a key object: it wakes with the battle's start.
        TP_RaidBattle_CmdSystem cmd = Scenes.Node<TP_RaidBattle_CmdSystem>("CmdSystem", null);
        cmd.CtrlUnits = new TP_RaidBattle_ControlUnit[4];
        for (int i = 0; i < cmd.CtrlUnits.Length; i++)
        {
            cmd.CtrlUnits[i] = new TP_RaidBattle_ControlUnit { m_UnitPos = r.Zone.m_RaidPositions[i % names.Length], m_Skill = NAType.atAttack };
        }
        procedure.m_KeyObjects = new GameObject[] { cmd.gameObject };

        GameObject ui = new GameObject("NI");
        ui.SetActive(false);
        ui.AddComponent<NI>().UICamera = Parts.Part<Camera>(ui, "UICamera");
        ui.SetActive(true);
        GameObject orders = Window(ui, "UI_GroupOrder");
        r.Orders = orders.AddComponent<TPIWin_GroupOrder>();
        for (int i = 0; i < 4; i++)
        {
            SkillButton<TPI_ButtonTeamSkillColder>(orders, "G_Order0" + (i + 1));
            Parts.Part<TPI_GroupOrderColder>(orders, "Order" + (i + 5));
        }
        BattleScene.Button(orders, "G_Order07");
        BattleScene.Button(orders, "G_Order08");
        orders.SetActive(true);

        GameObject team = Window(ui, "UI_TeamState");
        r.Team = team.AddComponent<TPWin_TeamState>();
        team.SetActive(true);

        GameObject group = Window(ui, "UI_GroupBattle");
        r.Timer = Parts.Part<TPI_GroupTimer>(group, "Timer");
        r.Timer.SecondLabel = Parts.Part<Text>(r.Timer.gameObject, "Second");
        r.Timer.TenthLabel = Parts.Part<Text>(r.Timer.gameObject, "Tenth");
        group.AddComponent<TPIWin_GroupBattleMessage>().Timer = r.Timer;
        group.SetActive(true);

        GameObject banner = new GameObject("BattleOnBeginAndOver");
        banner.SetActive(false);
        banner.transform.SetParent(ui.transform);
        Parts.Part<Canvas>(banner, "Canvas");
        TPI_BattleOnBeginAndOverController over = banner.AddComponent<TPI_BattleOnBeginAndOverController>();
        over.Start = Parts.Part<Transform>(banner, "Start").gameObject;
        over.Failed = Parts.Part<Transform>(banner, "Failed").gameObject;
        over.End = Parts.Part<Transform>(banner, "End").gameObject;
        over.ShowSettlementDelay = 0.5f;
        over.Speed = 5f;
        GameObject mask = new GameObject("Mask");
        mask.transform.SetParent(banner.transform);
        mask.AddComponent<CanvasGroup>();
        r.Mask = mask.AddComponent<NIWinCanvas>();
        banner.SetActive(true);

        GameObject settle = Window(ui, "UI_Settlement");
        r.Settlement = settle.AddComponent<TPIWin_Settlement>();
        r.Settlement.Node1 = Parts.Part<Transform>(settle, "Node1");
        r.Settlement.Node2 = Parts.Part<Transform>(settle, "Node2");
        r.Back = BattleScene.Button(settle, "G_BackButton").gameObject;
        r.Back.SetActive(false);
        r.Settlement.BackButton = r.Back;
        GameObject total = StandIn.NewPrefab("TeamDamage");
        r.Settlement.TeamAllCentNode = total.AddComponent<TPI_SettlementTeamDamage>();
        r.Settlement.TeamAllCentNode.RollNumber = Rolling(total);
        GameObject rank = StandIn.NewPrefab("Rank");
        r.Settlement.TeamCentRoleNode = rank.AddComponent<TPI_SettlementRankManager>();
        for (int i = 0; i < 3; i++)
        {
            TPI_SettlementRoleRankController row = Parts.Part<TPI_SettlementRoleRankController>(rank, "Row" + i);
            row.Nuber = Rolling(row.gameObject);
            row.RoleIcon = Parts.Part<Image>(row.gameObject, "Icon");
            GameObject bar = new GameObject("Bar");
            bar.transform.SetParent(row.transform);
            bar.AddComponent<RectTransform>();
            row.BarImage = bar.AddComponent<Image>();
        }
        settle.SetActive(true);
        procedureGo.SetActive(true);
        return r;
    }

    /// <summary>A raid window (inactive until set up) with its canvas node.</summary>
    static GameObject Window(GameObject ui, string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(ui.transform);
        Parts.Part<NIWinCanvas>(go, "Canvas");
        return go;
    }

    static TPI_RollingNuber Rolling(GameObject parent)
    {
        TPI_RollingNuber n = Parts.Part<TPI_RollingNuber>(parent, "Number");
        n.m_Number = n.gameObject.AddComponent<Text>();
        n.m_ShortEnd = new string[0];
        n.m_Speed = 100f;
        return n;
    }

    /// <summary>A raid unit: attributes, idle and attack actions, and the NUNoop that attacks while the fight is on.</summary>
    static NUnit RaidUnit(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent);
        NUnit unit = go.AddComponent<NUnit>();
        unit.m_UnitName = name;
        unit.m_Image = new Sprite();
        unit.m_Image.name = name;
        unit.Attribute = Parts.Part<TPAttributeData>(go, "Attribute");
        NAPlayer player = Parts.Part<NAPlayer>(go, "AM");
        unit.AM = player.GetComponent<NActionManager>();
        unit.AM.Player = player;
        BattleScene.Action(unit.AM, NAType.atIdel, 1f);
        BattleScene.Action(unit.AM, NAType.atAttack, 0.4f);
        NUNoop noop = Parts.Part<NUNoop>(go, "Noop");
        noop.ActiveState = BDBattleState.bsFighting;
        noop.Actions = new NAType[] { NAType.atAttack };
        noop.AIFisly = 0.5f;
        go.SetActive(true);
        return unit;
    }

    /// <summary>
    /// Stage 2 on the stage select opens its battle data window with sc_5H_003; "go" queues the
    /// hero's place and loads the stage; its battle runs out of rounds (11302), the banner asks for the
    /// settlement (11303), the pause window closes on "back", and the settlement's back goes to the city.
    /// </summary>
    [Fact]
    public void SingleBattleGoesFromStageSelectToItsSceneAndBackToTheCity()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("stages", "pw");
            Stage stage = null;
            Parts.AlsoBuild("sc_5H_003", () => stage = BuildStage());

            // City side: the guide's process control, the hero, the stage select with its data window.
            TT_GameProcessControl process = Scenes.Node<TT_GameProcessControl>("GameProcessControl", null);
            NUnit hero = Scenes.Node<NUnit>("CityHero", null);
            hero.transform.position = new Vector3(3, 0, 7);
            GameObject ui = new GameObject("UIRoot");
            GameObject selectGo = new GameObject("UI_SingleBattleSelect");
            selectGo.SetActive(false);
            selectGo.transform.SetParent(ui.transform);
            TPIWIN_SingleBattleSelect select = selectGo.AddComponent<TPIWIN_SingleBattleSelect>();
            select.CurrenHero = hero;
            GameObject data = StandIn.NewPrefab("UI_SingleBattleDataMsg");
            select.BattleDataMsg = data.AddComponent<TPIWIN_SingleBattleDataMsg>();
            BattleScene.Button(data, "GotoBattle");
            GameObject map = Parts.Part<Transform>(selectGo, "map_stage_2").gameObject;
            BattleScene.Button(map, "SelectButton");
            selectGo.SetActive(true);

            BattleScene.Click(select, "map_stage_2/SelectButton");
            TPIWIN_SingleBattleDataMsg msg = BattleScene.Find<TPIWIN_SingleBattleDataMsg>(ui.transform);
            Assert.Equal(NFSceneManager.SceneNameMacro.sc_5H_003, msg.CurSelectScenc);
            Assert.True(select == null, "the stage select stays");
            BattleScene.Click(msg, "GotoBattle");
            Assert.Equal(new Vector3(3, 0, 7), process.SavePoint.Peek());

            Assert.True(StandIn.RunUntil(() => NFrame.SceneManager.GetCurrentScene() == NFSceneManager.SceneNameMacro.sc_5H_003
                && !NFrame.SceneManager.m_ChangingScene, 3000), "sc_5H_003 did not load");
            BattleScene.Click(stage.Pause, "BackSingleBattle");
            Assert.True(stage.Pause == null, "the pause window stays");
            Assert.True(StandIn.RunUntil(() => stage.Back.activeSelf, 500), "no settlement");
            Assert.Equal(99, stage.Battle.NowRoundNum);
            Assert.Equal(SELSATIX.U3D.NLDoingState.jsDone, stage.Battle.State);
            Assert.True(stage.Settlement.Node1.GetComponentInChildren<TPI_SettlementTeamDamage>() != null);
            BattleScene.Click(stage.Settlement, "G_BackButton");
            boot.EnterCity();
        }
    }

    class Stage
    {
        public NBattle_Old Battle;
        public TPIWin_SingleBattleSettlement Settlement;
        public TPIWin_StopGame Pause;
        public GameObject Back;
    }

    /// <summary>sc_5H_003: the single battle manager with its battle, the command system, the data collector, and its windows.</summary>
    static Stage BuildStage()
    {
        Stage s = new Stage();
        TP_SingleBattleManager manager = Scenes.Node<TP_SingleBattleManager>("SingleBattleManager", null);
        GameObject battleGo = new GameObject("Battle");
        battleGo.SetActive(false);
        s.Battle = battleGo.AddComponent<NBattle_Old>();
        s.Battle.Delay = 1;
        battleGo.SetActive(true);
        manager.m_NBattle = manager.CurrentBattle = s.Battle;
        manager.CurrentCmd = Scenes.Node<TP_SingleBattle_CmdSystem>("CmdSystem", null);
        Scenes.Node<TP_RaidBattle_DataCollector>("DataCollector", null);

        GameObject ui = new GameObject("NI");
        ui.SetActive(false);
        ui.AddComponent<NI>().UICamera = Parts.Part<Camera>(ui, "UICamera");
        ui.SetActive(true);

        GameObject banner = new GameObject("BattleOnBeginAndOver");
        banner.SetActive(false);
        banner.transform.SetParent(ui.transform);
        Parts.Part<Canvas>(banner, "Canvas");
        TPI_BattleOnBeginAndOverController over = banner.AddComponent<TPI_BattleOnBeginAndOverController>();
        over.End = Parts.Part<Transform>(banner, "End").gameObject;
        over.EndDelayTime = 0.2f;
        over.ShowSettlementDelay = 0.5f;
        banner.SetActive(true);

        GameObject settle = Window(ui, "UI_SingleBattleSettlement");
        s.Settlement = settle.AddComponent<TPIWin_SingleBattleSettlement>();
        s.Settlement.Node1 = Parts.Part<Transform>(settle, "Node1");
        s.Settlement.Node2 = Parts.Part<Transform>(settle, "Node2");
        s.Back = BattleScene.Button(settle, "G_BackButton").gameObject;
        s.Back.SetActive(false);
        s.Settlement.BackButton = s.Back;
        GameObject total = StandIn.NewPrefab("TeamDamage");
        s.Settlement.TeamAllCentNode = total.AddComponent<TPI_SettlementTeamDamage>();
        s.Settlement.TeamAllCentNode.RollNumber = Rolling(total);
        s.Settlement.TeamCentRoleNode = StandIn.NewPrefab("Rank").AddComponent<TPI_SettlementRankManager>();
        settle.SetActive(true);

        GameObject pause = Window(ui, "UI_StopGame");
        s.Pause = pause.AddComponent<TPIWin_StopGame>();
        BattleScene.Button(pause, "BackSingleBattle");
        pause.SetActive(true);
        return s;
    }

    /// <summary>
    /// The skill bar: the stage's two heroes go to the command system as the scene would add them; once
    /// their actions are loaded it announces itself (11001) and the bar binds a button to each (the spare
    /// one stays hidden). A release sends 55001 and that hero plays the super skill; the shared cool-down
    /// (0.2 s) refuses the other button meanwhile, then lets it release its own hero's skill.
    /// </summary>
    [Fact]
    public void SingleBattleSkillBarReleasesASkillAndLocksEveryButtonForTheSharedCoolDown()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("skillbar", "pw");
            TP_SingleBattle_CmdSystem cmd = Scenes.Node<TP_SingleBattle_CmdSystem>("CmdSystem", null);
            cmd.m_SuperSkillType = NAType.atSkillA;
            NHeroData data = NResourceManager.Instance.HeroStaticDic["h_warrior1a"];
            NUnit[] heroes = new NUnit[2];
            for (int i = 0; i < heroes.Length; i++)
            {
                heroes[i] = SkillUnit("Hero" + i);
                heroes[i].InitAttribute(data.c_props, data.i_props, NUnit.UnitTpye.utHero);
                cmd.AddUnit(heroes[i]);
            }

            GameObject ui = new GameObject("NI");
            ui.SetActive(false);
            ui.AddComponent<NI>().UICamera = Parts.Part<Camera>(ui, "UICamera");
            ui.SetActive(true);
            GameObject barGo = Window(ui, "UI_SingleBattleSkill");
            TPIWin_SingleBattleSkillControl bar = barGo.AddComponent<TPIWin_SingleBattleSkillControl>();
            TPI_MercenarySkillButton[] buttons = new TPI_MercenarySkillButton[3];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = SkillButton<TPI_MercenarySkillButton>(barGo, "Single_Order0" + (i + 1));
            }
            barGo.SetActive(true);
            cmd.Init();

            Assert.True(StandIn.RunUntil(() => buttons[0].Owner != null, 100), "the bar did not get 11001");
            StandIn.Step(2);
            Assert.Same(cmd, GameBoot.Field(bar, "Cmd"));
            Assert.Same(heroes[1], buttons[1].Owner);
            Assert.Equal(NAType.atSkillA, buttons[1].SkillType);
            Assert.False(buttons[2].gameObject.activeSelf);
            Assert.Equal(NAType.atIdel, heroes[0].AM.CurrentType);

            // Release the first hero's skill: the bar stops taking clicks until the send.
            float pressed = Time.realtimeSinceStartup;
            HostProgram.Click(buttons[0].gameObject);
            Assert.True(bar.IsSendMessage);
            Assert.False(bar.CanEnvent);
            Assert.True(StandIn.RunUntil(() => heroes[0].AM.CurrentType == NAType.atSkillA, 5), "the first hero did not release");
            Assert.True(bar.CanEnvent);

            // Still within the shared cool-down: the second button is refused.
            HostProgram.Click(buttons[1].gameObject);
            StandIn.Step(2);
            Assert.False(bar.IsSendMessage);
            Assert.Equal(NAType.atIdel, heroes[1].AM.CurrentType);

            Assert.True(StandIn.RunUntil(() => !(bool)GameBoot.Field(bar, "IsPulicColderTime"), 20), "the cool-down did not end");
            Assert.True(Time.realtimeSinceStartup - pressed >= 0.2f - 0.001f);
            HostProgram.Click(buttons[1].gameObject);
            Assert.True(StandIn.RunUntil(() => heroes[1].AM.CurrentType == NAType.atSkillA, 5), "the second hero did not release");
        }
    }

    /// <summary>A hero with attributes and idle and super skill actions.</summary>
    static NUnit SkillUnit(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        NUnit unit = go.AddComponent<NUnit>();
        unit.Attribute = Parts.Part<TPAttributeData>(go, "Attribute");
        NAPlayer player = Parts.Part<NAPlayer>(go, "AM");
        unit.AM = player.GetComponent<NActionManager>();
        unit.AM.Player = player;
        BattleScene.Action(unit.AM, NAType.atIdel, 1f);
        BattleScene.Action(unit.AM, NAType.atSkillA, 0.6f);
        go.SetActive(true);
        return unit;
    }

    /// <summary>A skill bar button: the cool-down button (NIButton) with its UGUI Button and the skill view.</summary>
    static T SkillButton<T>(GameObject bar, string name) where T : TPI_ButtonTeamSkillColder
    {
        GameObject go = Parts.Part<TPI_CloderButton>(bar, name).gameObject;
        go.AddComponent<Button>();
        T skill = go.AddComponent<T>();
        skill.SkillIcon = Parts.Part<Image>(go, "Icon");
        skill.LightAniPos = Parts.Part<Transform>(go, "Light");
        skill.Top = Parts.Part<Transform>(go, "Top");
        skill.Bottom = Parts.Part<Transform>(go, "Bottom");
        return skill;
    }
}
