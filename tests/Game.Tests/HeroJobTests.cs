using System;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Heroes: recruiting from the garrison and the hero list, details and upgrade,
/// on the garrison windows as the main city's UI would hold them.
/// </summary>
public class HeroJobTests : IClassFixture<HeroJobTests.City>
{
    /// <summary>One boot and login for the class.</summary>
    public class City : IDisposable
    {
        /// <summary>
        /// Booted and logged in once and shared by all tests, which is why each test sets the gold
        /// it needs.
        /// </summary>
        public readonly GameBoot Boot;

        public City()
        {
            Boot = new GameBoot();
            Boot.Boot();
            Boot.Login("hero_keeper", "pw");
        }

        public void Dispose()
        {
            Boot.Dispose();
        }
    }

    /// <summary>
    /// The fixture is only taken so that xUnit creates it. The tests reach the role through
    /// NFrame.Account.
    /// </summary>
    public HeroJobTests(City city)
    {
    }

    static NRole Role
    {
        get { return NFrame.Account.Role; }
    }

    [Fact]
    public void RecruitFromGarrisonPaysAddsHeroListsItForPvpAndSaves()
    {
        HeroViews ui = new HeroViews();
        // Exactly the 100 the warrior card costs, so a successful recruit leaves the gold at 0.
        Role.SetSaveDataValue("gold", 100);
        // The role and its save are shared by every test in the class, so each test reads its own
        // baseline. Clamped at zero so that "one more hero" is measured from a count that is never
        // negative.
        int heroes = Math.Max(0, Role.CheckDataInSave("h_warrior1a"));
        int pvp = PvpCount("h_warrior1a");

        ui.Manager.OpenWindow("UI_Garrison_Window");
        StandIn.Step();
        HostProgram.Click(ui.GarrisonRecruit.gameObject);
        StandIn.Step(2);

        // The five starters.
        List<RecruitGridItem> cards = new List<RecruitGridItem>(ui.RecruitGrid.GetComponentsInChildren<RecruitGridItem>());
        // The order matters: the next line takes the first card as the warrior.
        Assert.Equal(new[] { "h_warrior1a", "h_mage1a", "h_priest1a", "h_rogue1a", "h_archer1a" }, cards.ConvertAll(c => c.m_Symbol).ToArray());
        RecruitGridItem warrior = cards[0];

        HostProgram.Click(warrior.gameObject);
        StandIn.Step();
        Assert.Equal("UI_HeroDetail_Window", ui.Manager.m_CurrentWindow);
        Assert.EndsWith(" x100", ui.DetailCost.text);
        Assert.Equal("300", ui.DetailHP.text);

        HostProgram.Click(ui.DetailRecruit.gameObject);
        StandIn.Step();

        Assert.Equal(heroes + 1, Role.CheckDataInSave("h_warrior1a"));
        Assert.Equal(0, Role.CheckDataInSave("gold"));
        Assert.Equal(1, NGameDataCollector.GetLogData("HAVE_HERO", "h_warrior1a"));
        Assert.Equal(pvp + 1, PvpCount("h_warrior1a"));
        Assert.Contains("h_warrior1a", PlayerPrefs.GetString(NSavingManager.SavingKey + Role.SaveKey()));
        Assert.Equal("UI_Recruit_Window", ui.Manager.m_CurrentWindow);
        ui.Close();
    }

    [Fact]
    public void RecruitWithoutEnoughGoldChangesNothing()
    {
        HeroViews ui = new HeroViews();
        // One short of the 100 the card costs, so the recruit must be refused and nothing may
        // change.
        Role.SetSaveDataValue("gold", 99);
        int heroes = Role.CheckDataInSave("h_mage1a");

        ui.Manager.OpenWindow("UI_Recruit_Window");
        StandIn.Step();
        RecruitGridItem mage = Array.Find(ui.RecruitGrid.GetComponentsInChildren<RecruitGridItem>(), c => c.m_Symbol == "h_mage1a");
        HostProgram.Click(mage.gameObject);
        StandIn.Step();
        HostProgram.Click(ui.DetailRecruit.gameObject);
        StandIn.Step();

        Assert.Equal(heroes, Role.CheckDataInSave("h_mage1a"));
        Assert.Equal(99, Role.CheckDataInSave("gold"));
        Assert.Equal(-100, NGameDataCollector.GetLogData("HAVE_HERO", "h_mage1a"));
        ui.Close();
    }

    [Fact]
    public void TrainingTabDetailsAndUpgradeTradeTheLowerHeroForTheHigher()
    {
        HeroViews ui = new HeroViews();
        // Equal to the upgrade cost the material card shows, so one upgrade spends all of it and a
        // second one must be refused.
        Role.SetSaveDataValue("gold", 50);
        // Two warriors owned and one put on the team, so the training card should show 2 - 1 = 1
        // available.
        Role.SetSaveDataValue("h_warrior1a", 2);
        TP_HeroManager.AddHeroInTeam("h_warrior1a", 1);
        // Clamped as in the recruit test, so the count after upgrading is measured from zero when
        // no such hero is held.
        int higher = Math.Max(0, Role.CheckDataInSave("h_warrior2a"));

        ui.Manager.OpenWindow("UI_Garrison_Window");
        StandIn.Step();
        HostProgram.Click(ui.TrainingTab.gameObject);
        StandIn.Step();

        // The training page lists the owned heroes; the count is the ones not on the expedition.
        HeroGridItem card = TrainCard(ui, "h_warrior1a");
        Assert.Equal("1", card.transform.Find("Text_Count").GetComponent<Text>().text);

        HostProgram.Click(card.gameObject);
        StandIn.Step(2);
        Assert.Equal("UI_HeroDetail_Window", ui.Manager.m_CurrentWindow);
        Assert.Equal("300", ui.DetailHP.text);
        Assert.Equal("5", ui.DetailSpeed.text);
        Assert.Equal("30", ui.DetailPower.text);

        // The next-level card the detail window made from the card prefab for the formula under this hero.
        HeroGridItem nextCard = ui.DetailGrid.GetComponentInChildren<HeroGridItem>();
        Assert.Equal("h_warrior2a", nextCard.m_Symbol);
        HostProgram.Click(nextCard.gameObject);
        StandIn.Step(2);
        Assert.Equal("UI_Upgrade_Window", ui.Manager.m_CurrentWindow);
        Assert.Equal("300", ui.UpgradeLeftHP.text);
        Assert.Equal("450", ui.UpgradeRightHP.text);
        Assert.Equal("45", ui.UpgradeRightPower.text);
        Assert.Equal("50", ui.UpgradeWindow.GetComponentInChildren<HeroGridItem>().transform.Find("Text_Count").GetComponent<Text>().text);

        HostProgram.Click(ui.UpgradeOK.gameObject);
        StandIn.Step(5);

        // The owned count drops from 2 to 1 and the team count from 1 to 0.
        Assert.Equal(1, Role.CheckDataInSave("h_warrior1a"));
        Assert.Equal(0, TP_HeroManager.GetHeroCountInTeam("h_warrior1a"));
        Assert.Equal(higher + 1, Role.CheckDataInSave("h_warrior2a"));
        Assert.Equal(0, Role.CheckDataInSave("gold"));
        Assert.Contains("h_warrior2a", PlayerPrefs.GetString(NSavingManager.SavingKey + Role.SaveKey()));
        // Back on the garrison's training page, which now lists the new hero.
        Assert.Equal("UI_Garrison_Window", ui.Manager.m_CurrentWindow);
        Assert.NotNull(TrainCard(ui, "h_warrior2a"));

        // Without the gold the upgrade is refused with the missing material named.
        ui.Manager.OpenWindow("UI_Upgrade_Window");
        StandIn.Step();
        HostProgram.Click(ui.UpgradeOK.gameObject);
        List<string> tips = Parts.Tips(250);
        Assert.Contains(tips, t => t.StartsWith("你缺少足够的"));
        Assert.Equal(1, Role.CheckDataInSave("h_warrior1a"));
        Assert.Equal(higher + 1, Role.CheckDataInSave("h_warrior2a"));
        ui.Close();
    }

    static HeroGridItem TrainCard(HeroViews ui, string symbol)
    {
        return Array.Find(ui.TrainGrid.GetComponentsInChildren<HeroGridItem>(), c => c.m_Symbol == symbol);
    }

    static int PvpCount(string symbol)
    {
        // With nothing saved under the key, the count is 0, as it is when the hero is not in the
        // map.
        string json = PlayerPrefs.GetString(BattleGroundLogic.PvpHerosCountKey, string.Empty);
        if (string.IsNullOrEmpty(json))
        {
            return 0;
        }
        Dictionary<string, int> counts = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(json);
        int count;
        return counts.TryGetValue(symbol, out count) ? count : 0;
    }

    /// <summary>
    /// The garrison, recruit, hero detail and upgrade windows under the main city's window switcher, with the
    /// children their code looks up, and the card prefab they load, placed under Resources
    /// "Prefabs/UI_EX/Win_ItemTokenModule" (art is not shipped).
    /// </summary>
    class HeroViews
    {
        public GameObject Root;
        public TestUIManager Manager;
        public NIButton GarrisonRecruit;
        public Toggle TrainingTab;
        public Transform TrainGrid;
        public Transform RecruitGrid;
        public Text DetailCost;
        public Text DetailHP;
        public Text DetailSpeed;
        public Text DetailPower;
        public NIButton DetailRecruit;
        public Transform DetailGrid;
        public GameObject UpgradeWindow;
        public Text UpgradeLeftHP;
        public Text UpgradeRightHP;
        public Text UpgradeRightPower;
        public NIButton UpgradeOK;

        public HeroViews()
        {
            // Placed before any window is built, because the windows load this prefab for their
            // cards.
            StandIn.PlacePrefab("Prefabs/UI_EX/Win_ItemTokenModule", BuildToken());
            Root = new GameObject("UI_MainCity");
            Root.AddComponent<TP_HeroManager>();
            Camera cam = Parts.Node<Camera>("CityCam", Root.transform);
            TPI_LackMatWin lack = Parts.Node<TPI_LackMatWin>("LackMatWin", Root.transform);

            GameObject garrison = Parts.Window(Root, "UI_Garrison_Window");
            GameObject tabs = Parts.Child(garrison, "g_FunctionTab");
            tabs.AddComponent<ToggleGroup>();
            // The other function tabs exist only so the toggle group holds the full set. The
            // training tab is the one the tests click.
            foreach (string tab in new[] { "Btn_Buind", "Btn_Work", "Btn_HandCraft", "Btn_Shop" })
            {
                Parts.Node<Toggle>(tab, tabs.transform);
            }
            TrainingTab = Parts.Node<Toggle>("Btn_Training", tabs.transform);
            GameObject training = Parts.Child(garrison, "g_Training");
            TrainGrid = Parts.Child(training, "Grid").transform;
            GarrisionSubWin_Train train = training.AddComponent<GarrisionSubWin_Train>();
            train.m_UIName = "g_Training";
            Scenes.Set(train, "m_GridGroup", TrainGrid);
            GarrisonRecruit = Button("Btn_Recruit", garrison.transform);
            // Added only after the training sub-window and the recruit button exist under the
            // garrison.
            garrison.AddComponent<TPWin_Garrision>();

            GameObject recruit = Parts.Window(Root, "UI_Recruit_Window");
            RecruitGrid = Parts.Child(recruit, "Grid").transform;
            TPWin_Recruit recruitWin = recruit.AddComponent<TPWin_Recruit>();
            recruitWin.m_GridGroup = RecruitGrid;

            GameObject detail = Parts.Window(Root, "UI_HeroDetail_Window");
            GameObject property = Parts.Child(detail, "g_Property");
            Parts.Node<Text>("Text_Name", property.transform);
            DetailHP = Parts.Node<Text>("Text_HP", property.transform);
            DetailPower = Parts.Node<Text>("Text_Power", property.transform);
            DetailSpeed = Parts.Node<Text>("Text_Speed", property.transform);
            Parts.Node<Text>("Text_Skill", property.transform);
            Parts.Node<Text>("Text_linkskill", property.transform);
            GameObject recruitPart = Parts.Child(detail, "g_Recruit");
            DetailCost = Parts.Node<Text>("Text_cost", recruitPart.transform);
            DetailRecruit = Button("Btn_Recruit", recruitPart.transform);
            GameObject upgradePart = Parts.Child(detail, "g_Upgrade");
            DetailGrid = Parts.Node<GridLayoutGroup>("Grid", upgradePart.transform).transform;
            GameObject model = Parts.Child(detail, "Charctor");
            Parts.Node<Image>("pho_heroes", model.transform);
            detail.AddComponent<TPWin_HeroDetail>();

            UpgradeWindow = Parts.Window(Root, "UI_Upgrade_Window");
            GameObject left = Parts.Child(UpgradeWindow, "g_LeftHero");
            GameObject right = Parts.Child(UpgradeWindow, "g_RightHero");
            // Both sides get the same four texts. Only both HP texts and the right-hand power are
            // kept for the asserts.
            foreach (string text in new[] { "Text_Power", "Text_HP", "Text_Speed", "Text_Name" })
            {
                Text l = Parts.Node<Text>(text, left.transform);
                Text r = Parts.Node<Text>(text, right.transform);
                if (text == "Text_HP")
                {
                    UpgradeLeftHP = l;
                    UpgradeRightHP = r;
                }
                else if (text == "Text_Power")
                {
                    UpgradeRightPower = r;
                }
            }
            Parts.Node<GridLayoutGroup>("Materials", UpgradeWindow.transform);
            UpgradeOK = Button("Btn_OK", UpgradeWindow.transform);
            TPWin_Upgrade upgrade = UpgradeWindow.AddComponent<TPWin_Upgrade>();
            upgrade.l_HeroIcon = Parts.Node<Image>("LeftIcon", left.transform);
            upgrade.r_HeroIcon = Parts.Node<Image>("RightIcon", right.transform);

            // The manager is added last, once every window and the camera and lack-material window
            // it is handed exist.
            Manager = Root.AddComponent<TestUIManager>();
            Manager.m_DefaultWindowName = "MainCity";
            Manager.CityCam = cam;
            Manager.m_LackMatWin = lack;
            StandIn.Step();
        }

        public void Close()
        {
            // Object.Destroy takes effect at the end of the frame, so the step lets the whole tree
            // go before the next test builds its own.
            UnityEngine.Object.Destroy(Root);
            StandIn.Step();
        }

        static NIButton Button(string name, Transform parent)
        {
            Button button = Parts.Node<Button>(name, parent);
            // The NIButton goes on the same object as the Button, which is the object the tests
            // click.
            return button.gameObject.AddComponent<NIButton>();
        }

        /// <summary>The card prefab: the children RecruitGridItem and HeroGridItem look up.</summary>
        static GameObject BuildToken()
        {
            GameObject token = StandIn.NewPrefab("Win_ItemTokenModule");
            token.AddComponent<Image>();
            Parts.Child(token, "Text_Count").AddComponent<Text>();
            Parts.Child(token, "NewMark");
            Parts.Child(token, "DoneMark");
            Parts.Child(Parts.Child(token, "Cost"), "Text_Cost").AddComponent<Text>();
            Parts.Child(token, "Text_Name").AddComponent<Text>();
            Parts.Child(token, "Icon_Item").AddComponent<Image>();
            return token;
        }

    }

}
