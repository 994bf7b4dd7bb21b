using System;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Sprite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Stands in for Resources "Prefabs/Effects/" (art is not shipped): gives the unit's skill executers
/// the hit sprite their load would return.
/// </summary>
public class BattleEffectSource : MonoBehaviour
{
    public GameObject m_Sprite;

    void Update()
    {
        foreach (NKExecuter e in GetComponentsInChildren<NKExecuter>())
        {
            if (e.SP_Mod == null)
            {
                e.SP_Mod = m_Sprite;
            }
        }
    }
}

/// <summary>
/// The battle side of the scenes and the prefabs it loads, built as the editor would hold them, for the
/// battle tests (issue 11).
/// </summary>
public static class BattleScene
{
    public class Field
    {
        public TPWorld_Battle Root;
        public NBattle Battle;
        public NBGenarater Genarater;
    }

    /// <summary>Boot, log in, take the heroes out as the expedition window's OK does (P27), load sc_World.</summary>
    public static void EnterWorld(GameBoot boot, string user, params string[] heroes)
    {
        FramePrefabLinks();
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
        Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "sc_World" && !NFrame.SceneManager.m_ChangingScene, 3000), "sc_World did not load");
    }

    /// <summary>Inspector links of the NFrame prefab the Host's prefab lacks: the atlas manager and the role's team packet.</summary>
    public static void FramePrefabLinks()
    {
        NFrame frame = Scenes.Intro.NFramePrefab.GetComponent<NFrame>();
        if (frame.m_AtlasData == null)
        {
            frame.m_AtlasData = StandIn.NewPrefab("NAtlasManager").AddComponent<NAtlasManager>();
        }
        NRole role = frame.m_Account.RolePefab;
        if (role.RoleExpeditionTeamPacket == null)
        {
            role.RoleExpeditionTeamPacket = role.gameObject.AddComponent<NExpeditionPacket>();
        }
    }

    /// <summary>The battle field sc_World holds under its manager, with the unit prefabs the spawner loads.</summary>
    public static Field BuildBattleField()
    {
        Field f = new Field();
        GameObject root = new GameObject("BattleField");
        root.SetActive(false);
        f.Root = root.AddComponent<TPWorld_Battle>();
        f.Battle = Scenes.Node<NBattle>("Battle", root.transform);
        NBTeamManager teams = Scenes.Node<NBTeamManager>("Teams", f.Battle.transform);
        teams.m_TeamList = new List<NBTeam>();
        f.Battle.m_TeamManager = teams;
        f.Battle.m_HeroCreater = Creater("HeroCreater", "Hero", f.Battle.transform, new Vector3(0, 0, -5));
        f.Battle.m_MonsterCreater = Creater("MonsterCreater", "Monster", f.Battle.transform, new Vector3(0, 0, 5));
        Scenes.Node<NFUnitManager>("Units", root.transform);
        f.Genarater = Scenes.Node<NBGenarater>("Genarater", root.transform);
        f.Genarater.m_Battle = f.Battle;
        f.Root.m_Battle = f.Battle;
        root.SetActive(true);
        TPWorldGameManager manager = UnityEngine.Object.FindObjectOfType<TPWorldGameManager>();
        if (manager != null)
        {
            manager.m_BattleFieldRoot = f.Root;
        }
        AddUnitPrefabs(f.Genarater);
        return f;
    }

    /// <summary>
    /// Stands in for Resources "Prefabs/Units/..." (not shipped): the spawner's prefab cache holds a prefab for
    /// every unit path of ResDic, with the table's props as a fresh load keeps them.
    /// </summary>
    public static void AddUnitPrefabs(NBGenarater gen)
    {
        foreach (NHeroData h in NResourceManager.Instance.HeroStaticDic.Values)
        {
            AddPrefab(gen, h.res_symbol, h.hero_symbol, NUCamp.CAMPTYPE.ciHero, h.skill_symbol, h.c_props, h.i_props);
        }
        foreach (NMonsterData m in NResourceManager.Instance.MonsterDynamicDic.Values)
        {
            AddPrefab(gen, m.res_symbol, m.mn_symbol, NUCamp.CAMPTYPE.ciMonster, m.skill_symbol, m.c_props, m.i_props);
        }
    }

    static void AddPrefab(NBGenarater gen, string res, string symbol, NUCamp.CAMPTYPE camp, string skill, string cProps, string iProps)
    {
        string path = NResourceManager.Instance.ResStaticDic[res].path;
        if (gen.PrefabDic.ContainsKey(path))
        {
            return;
        }
        NBGenarater.UnitBronData data = new NBGenarater.UnitBronData();
        data.UnitPrefa = UnitPrefab(symbol, camp, skill);
        data.C_Atrribute = cProps;
        data.I_Attribute = iProps;
        gen.PrefabDic.Add(path, data);
    }

    static NBTeamCreater Creater(string name, string info, Transform parent, Vector3 at)
    {
        NBTeamCreater c = Scenes.Node<NBTeamCreater>(name, parent);
        c.m_TeamInfo = info;
        GameObject eggGo = new GameObject("Egg");
        eggGo.SetActive(false);
        eggGo.transform.SetParent(c.transform);
        eggGo.transform.position = at;
        NBRoundEgg egg = eggGo.AddComponent<NBRoundEgg>();
        egg.m_BronPositions = new List<Transform>();
        for (int i = 0; i < 5; i++)
        {
            NBRoundEggBronPoint p = Scenes.Node<NBRoundEggBronPoint>("Born" + i, eggGo.transform);
            p.transform.position = at + new Vector3(i * 2 - 4, 0, 0);
        }
        eggGo.SetActive(true);
        c.m_Egg = egg;
        return c;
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
        unit.Attribute = Part<TPAttributeData>(go, "Attribute");
        // NAPlayer requires its NActionManager, which comes with it.
        NAPlayer player = Part<NAPlayer>(go, "AM");
        unit.AM = player.GetComponent<NActionManager>();
        unit.AM.Player = player;
        NAType act = (NAType)Enum.Parse(typeof(NAType), NResourceManager.Instance.HeroSkillDic[skill].AM);
        Action(unit.AM, act, 0.6f).gameObject.AddComponent<NAStepEvent_SkillRelease>().Percent = 0.5f;
        unit.m_SkillManager = Part<NKManager>(go, "Skills");
        unit.m_SkillManager.m_SkillList = new string[] { skill };
        unit.m_SkillManager.AM = unit.AM;
        TPAI_BattleAIManager ai = Part<TPAI_BattleAIManager>(go, "AI");
        unit.m_AIManager = ai;
        ai.m_AIActionCollection = Part<NUnitAIActionCollection>(ai.gameObject, "Actions");
        NUnitAIAction use = Part<NUnitAIAction>(ai.m_AIActionCollection.gameObject, skill);
        use.m_SkillName = skill;
        use.m_SettingRate = 1;
        NUnitAIBehaviour normal = Part<NUnitAIBehaviour>(ai.gameObject, "Normal");
        normal.m_SkillNames = new List<string> { skill };
        normal.m_Values = new List<int> { 1 };
        ai.m_TargetSelector = Part<NUnitAITargetSelector>(ai.gameObject, "Targets");
        go.AddComponent<BattleEffectSource>().m_Sprite = HitSprite();
        return go;
    }

    /// <summary>An action of one timed step (the clips are not shipped); returns the step.</summary>
    public static NAStep_OnlyTime Action(NActionManager am, NAType type, float seconds)
    {
        NAction action = Part<NAction>(am.gameObject, type.ToString());
        action.Type = type;
        action.DefaultStepModel = NAStepModel.asmNextStep;
        NAStep_OnlyTime step = Part<NAStep_OnlyTime>(action.gameObject, "Step");
        step.m_PlayTime = seconds;
        return step;
    }

    static GameObject s_HitSprite;

    /// <summary>The skill's flying hit sprite: it settles the hit when it arrives.</summary>
    public static GameObject HitSprite()
    {
        if (s_HitSprite == null)
        {
            s_HitSprite = StandIn.NewPrefab("HitSprite");
            s_HitSprite.AddComponent<Rigidbody>();
            s_HitSprite.AddComponent<NSDoTweenSprite_Target>();
        }
        return s_HitSprite;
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
        win.mTxt = Part<Text>(go, "Txt");
        win.mDeadHeroLayoutManager = Grid(go, "DeadGrid");
        win.mLifeHeroLayoutManager = Grid(go, "LifeGrid");
        GameObject token = StandIn.NewPrefab("HeroToken");
        win.mHeroModulePrefab = token.AddComponent<TPI_Res_HeroToken>();
        win.mHeroModulePrefab.mTxtName = Part<Text>(token, "Name");
        win.mHeroModulePrefab.mHeroIcon = Part<Image>(token, "Icon");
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
        win.ItemGetItemPrefab.ItemNum = Part<Text>(token, "Num");
        win.ItemGetItemPrefab.Name = Part<Text>(token, "Name");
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
        NIButton b = Part<NIButton>(window, name);
        b.gameObject.AddComponent<Button>();
        return b;
    }

    /// <summary>Clicks the window's button of that name.</summary>
    public static void Click(Component window, string name)
    {
        Transform b = window.transform.Find(name);
        Assert.True(b != null, "no button " + name);
        HostProgram.Click(b.gameObject);
        StandIn.Step();
    }

    /// <summary>A prefab (or scene) child with one component, parented first as prefab children are built.</summary>
    public static T Part<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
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

/// <summary>Battle jobs (issue 11): P31..P36.</summary>
public class BattleJobTests
{
    /// <summary>
    /// P31: a map battle against the orc; the mage falls, the free revive brings him back, the orc's loot
    /// goes to the warehouse and the team is back on the map.
    /// </summary>
    [Fact]
    public void MapBattleWonShowsResultRevivesLootsAndReturnsToMap()
    {
        using (GameBoot boot = new GameBoot())
        {
            BattleScene.EnterWorld(boot, "p31win", "h_warrior1a", "h_warrior1a", "h_mage1a");
            BattleScene.Field field = BattleScene.BuildBattleField();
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
                && field.Battle.mBattleEndState == NBattle.BattleEndState.End, 500), "not back on the map");
            Assert.Equal(3, NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeMemberNum);
            Assert.Equal(0, NFrame.Account.Role.GetDeadHeroCount("h_mage1a"));
        }
    }

    /// <summary>P31, lost: the mage alone falls to the orc; the team goes to the dead list and home.</summary>
    [Fact]
    public void MapBattleLostSendsTheTeamToTheDeadListAndHome()
    {
        using (GameBoot boot = new GameBoot())
        {
            BattleScene.EnterWorld(boot, "p31lose", "h_mage1a");
            BattleScene.BuildBattleField();

            TPWorldGameManager.EnterBattle("s1:2#m_orc");
            Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "sc_MainCity" && !NFrame.SceneManager.m_ChangingScene, 4000), "not home");
            Assert.Equal(1, NGameDataCollector.GetLogData("BATTLE_LOSE_TIMES", string.Empty));
            Assert.Equal(1, NFrame.Account.Role.GetDeadHeroCount("h_mage1a"));
            Assert.Equal(0, NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeMemberNum);
            Assert.Equal(2, NFrame.Account.m_CurData.AtSceneID);
            Assert.Equal(1, NFrame.Account.Role.m_BackType);
        }
    }

    /// <summary>
    /// P32: two warriors on the dead list; relife refuses without its item, then pays one material_6_3
    /// for one warrior; bury gives the other's 20 gold; the emptied card leaves the window.
    /// </summary>
    [Fact]
    public void DeadHeroesRelifeForTheItemAndBuryForGold()
    {
        using (GameBoot boot = new GameBoot())
        {
            BattleScene.FramePrefabLinks();
            boot.Boot();
            boot.Login("p32", "pw");
            NRole role = NFrame.Account.Role;
            role.AddDeadHero("h_warrior1a", 2);
            int gold = Math.Max(0, role.CheckDataInSave("gold"));

            // The city's window switcher with the relife window and its dialog.
            GameObject managerGo = new GameObject("UIManager");
            managerGo.SetActive(false);
            TestUIManager manager = managerGo.AddComponent<TestUIManager>();
            manager.CityCam = BattleScene.Part<Camera>(managerGo, "CityCam");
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
            win.DeadHeroPrefab.HeroName = BattleScene.Part<Text>(card, "Name");
            win.DeadHeroPrefab.Num = BattleScene.Part<Text>(card, "Num");
            TPI_ReLifeHeroDialogControl dialog = BattleScene.Part<TPI_ReLifeHeroDialogControl>(winGo, "Dialog");
            dialog.Name = BattleScene.Part<Text>(dialog.gameObject, "Name");
            dialog.Cost = BattleScene.Part<Text>(dialog.gameObject, "Cost");
            dialog.AttributeDesc = BattleScene.Part<Text>(dialog.gameObject, "Desc");
            Button relife = BattleScene.Part<Button>(dialog.gameObject, "Btn_Relife");
            relife.onClick.AddListener(dialog.Relife);
            Button bury = BattleScene.Part<Button>(dialog.gameObject, "Btn_Bury");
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
            StandIn.Step(2);
            Assert.Contains("材料不足", Tips());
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

    /// <summary>The texts of the tip box's notices.</summary>
    static List<string> Tips()
    {
        List<string> texts = new List<string>();
        foreach (TipBoxToken t in UnityEngine.Object.FindObjectOfType<TipBox>().GetComponentsInChildren<TipBoxToken>(true))
        {
            texts.Add(t.m_Info.text);
        }
        return texts;
    }

    /// <summary>
    /// P33: the prologue's story pages lead into the boss fight (the boss's decision steps drive its skill
    /// bar: 11201, then 11202 at each step), the boss falls, the end pages (11306) save chapter1 and go to
    /// the city.
    /// </summary>
    [Fact]
    public void PrologueStoryFightsTheBossThenSavesAndEntersTheCity()
    {
        using (GameBoot boot = new GameBoot())
        {
            BattleScene.FramePrefabLinks();
            boot.Boot();
            boot.Login("p33", "pw");
            BossShow show = null;
            Action<string> load = StandIn.SceneLoader;
            StandIn.SceneLoader = delegate(string name)
            {
                load(name);
                if (name == "sc_BossShow")
                {
                    show = BuildBossShow();
                }
            };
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
        BattleScene.Field field = BattleScene.BuildBattleField();
        manager.m_BattleFieldRoot = field.Root;
        field.Battle.m_HeroCreater.m_TeamConfig = "h_mage1a:h_mage1a:h_mage1a";
        field.Battle.m_MonsterCreater.m_TeamConfig = "m_orc";
        NMonsterData orc = NResourceManager.Instance.MonsterDynamicDic["m_orc"];
        field.Genarater.PrefabDic[NResourceManager.Instance.ResStaticDic[orc.res_symbol].path].UnitPrefa = BossPrefab();

        GameObject ui = new GameObject("UIRoot");
        s.Fly = BattleScene.Part<RectTransform>(ui, "BattleFly");
        s.Fly.gameObject.SetActive(false);
        s.Start = Story(ui, "UI_StartStore", false, s.Fly);
        s.End = Story(ui, "UI_EndStore", true, s.Fly);

        GameObject bar = new GameObject("UI_BossSkill");
        bar.SetActive(false);
        bar.transform.SetParent(ui.transform);
        s.SkillBar = bar.AddComponent<TPIWin_BossSkillMessage>();
        s.SkillBar.GroupNode = BattleScene.Part<GridLayoutGroup>(bar, "Group");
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
            TPI_StoreInfo page = BattleScene.Part<TPI_StoreInfo>(go, "Page" + i);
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
        BattleScene.Part<TPBossUnitDeadData>(go, "DeadData");
        NUnitAIManager ai = go.GetComponent<NUnit>().m_AIManager;
        ai.m_UseActionChain = true;
        ai.m_DeciCtrl = BattleScene.Part<TPAI_DecisionControlor>(ai.gameObject, "Decision");
        Step(ai.m_DeciCtrl, "Full", 0.5f, 1.01f, "atSkillA");
        Step(ai.m_DeciCtrl, "Half", 0f, 0.5f, "atSkillA", "atAttack");
        return go;
    }

    static void Step(TPAI_DecisionControlor ctrl, string name, float min, float max, params string[] supervise)
    {
        TPAI_DecisionStep step = BattleScene.Part<TPAI_DecisionStep>(ctrl.gameObject, name);
        step.m_KeyValueMin = min;
        step.m_KeyValueMax = max;
        step.m_SuperviseAction = supervise;
        TPAI_DecisionChainToken poison = new TPAI_DecisionChainToken();
        poison.m_AbsTime = 2f;
        poison.m_SkillName = "sk_poison";
        step.m_Settings = new List<TPAI_DecisionChainToken> { poison };
    }
}
