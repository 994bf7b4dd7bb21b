/*
 * Checks the main city's diamond shop, daily sign-in, achievements and talents against
 * boot.Server's accounts. All tests share one City fixture that boots once and logs in as
 * "shopper", so each test first sets the server and role values it relies on. CityViews,
 * SkillViews and AchievementViews build the windows by hand, fill their fields, step the loop so
 * the components start, and destroy their root in Close. Player reads the server's record and Role
 * the local save, so after a click each test can compare both sides and the tips Parts.Tips
 * gathered.
 */
using System;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The server's diamond shop, the daily sign-in, achievements and talents, on the main
/// city's windows as its UI would hold them, against the game server's stand-in.
/// </summary>
public class ShopSignAchievementTests : IClassFixture<ShopSignAchievementTests.City>
{
    /// <summary>
    /// xUnit builds this fixture once for the class and disposes it after the last test, so the
    /// boot, login and city scene carry across tests.
    /// </summary>
    public class City : IDisposable
    {
        public readonly GameBoot Boot;
        public readonly MainCityScene Scene;

        public City()
        {
            Boot = new GameBoot();
            Boot.Boot();
            // Login returns the main city scene that the achievement test drives.
            Scene = Boot.Login("shopper", "pw");
        }

        public void Dispose()
        {
            Boot.Dispose();
        }
    }

    readonly City m_City;

    public ShopSignAchievementTests(City city)
    {
        m_City = city;
    }

    /// <summary>
    /// Reads the role of whichever account NFrame holds at the moment of access.
    /// </summary>
    static NRole Role
    {
        get { return NFrame.Account.Role; }
    }

    Account Player
    {
        // Looked up on every access, so a test edits the server's live record of the logged-in
        // player.
        get { return m_City.Boot.Server.Accounts.Find("shopper"); }
    }

    [Fact]
    public void ShopListsServerItemsAndBuyPaysServerDiamonds()
    {
        // Both diamond counts are set because the buy is paid on the server and the local count
        // must follow its answer.
        Player.Diamond = 50;
        Role.SetSaveDataValue("diamond", 50);
        Role.SetSaveDataValue("gold", 0);
        CityViews ui = new CityViews();

        ui.Manager.OpenWindow("UI_Shop_Window");
        StandIn.Step();
        List<JW_Show_Item_Card> cards = ui.ShopCards();
        // The cards come from the shop JW_Update_Data fetched: ids 1 and 2 in that order.
        Assert.Equal(new[] { 1, 2 }, cards.ConvertAll(c => c.diamond_Data.id).ToArray());
        Assert.Equal("50", ui.ShopDiamonds.text);

        // A card click asks for confirmation on the shared notice; its yes button sends the
        // purchase.
        cards[0].Shop_Item_Card_Click();
        StandIn.Step();
        Assert.Equal("购买物品", ui.NoticeTitle.text);
        ui.Notice.OnBtn_YesClick();
        List<string> tips = Parts.Tips(60);

        Assert.Contains("购买成功", tips);
        // Card 1 gives 1000 gold for 10 diamonds: 50 − 10 = 40 on the server, in the save and on
        // the label, and the HAVE_ITEM gold log counts one purchase.
        Assert.Equal(1000, Role.CheckDataInSave("gold"));
        Assert.Equal(40, Player.Diamond);
        Assert.Equal(40, Role.CheckDataInSave("diamond"));
        Assert.Equal("40", ui.ShopDiamonds.text);
        Assert.Equal(1, NGameDataCollector.GetLogData("HAVE_ITEM", "gold"));
        ui.Close();
    }

    [Fact]
    public void ShopBuyWithoutServerDiamondsShowsTipOnly()
    {
        // 5 diamonds are below card 1's price of 10, so the buy is refused and neither side
        // changes.
        Player.Diamond = 5;
        Role.SetSaveDataValue("diamond", 5);
        Role.SetSaveDataValue("gold", 0);
        CityViews ui = new CityViews();

        ui.Manager.OpenWindow("UI_Shop_Window");
        StandIn.Step();
        ui.ShopCards()[0].Shop_Item_Card_Click();
        StandIn.Step();
        ui.Notice.OnBtn_YesClick();
        List<string> tips = Parts.Tips(60);

        Assert.Contains("钻石不足", tips);
        Assert.Equal(0, Role.CheckDataInSave("gold"));
        Assert.Equal(5, Player.Diamond);
        Assert.Equal(5, Role.CheckDataInSave("diamond"));
        ui.Close();
    }

    [Fact]
    public void SignWindowOpensAtCityStartSignsOnceADay()
    {
        // No sign days and the earliest last-sign date leave today unsigned, so the city opens the
        // sign window by itself.
        Player.SignDays = 0;
        Player.LastSignDate = DateTime.MinValue;
        Role.SetSaveDataValue("gold", 0);
        CityViews ui = new CityViews();

        Assert.Equal("UI_Sign_Window", ui.Manager.m_CurrentWindow);
        // Item 0 is today for a player with no sign days: selected but not yet marked signed.
        JW_Sign_Item today = ui.SignItems[0];
        Assert.True(today.image_Select.enabled);
        Assert.False(today.show_State.activeSelf);

        HostProgram.Click(today.gameObject);
        List<string> tips = Parts.Tips(60);
        Assert.Contains("签到成功", tips);
        // Signing the first day gives 100 gold and raises SignDays on the server.
        Assert.Equal(100, Role.CheckDataInSave("gold"));
        Assert.Equal(1, Player.SignDays);
        Assert.True(today.show_State.activeSelf);

        // A second click the same day is turned away before asking the server.
        HostProgram.Click(today.gameObject);
        tips = Parts.Tips(60);
        Assert.Contains("今天已签到,明天再来", tips);
        Assert.Equal(100, Role.CheckDataInSave("gold"));
        Assert.Equal(1, Player.SignDays);
        ui.Close();
    }

    [Fact]
    public void SignWindowStaysClosedWhenTodayIsSigned()
    {
        Player.SignDays = 1;
        // A LastSignDate of today's UTC date makes the fetched state report isSign 1, so the
        // default MainCity window stays current.
        Player.LastSignDate = DateTime.UtcNow.Date;
        CityViews ui = new CityViews();

        Assert.Equal(1, JW_Data.m_SignGetVO.isSign);
        Assert.Equal("MainCity", ui.Manager.m_CurrentWindow);
        ui.Close();
    }

    [Fact]
    public void AchievementsFromLogsReportSaveAndGrantTalents()
    {
        MainCityScene city = m_City.Scene;
        NGeniusSkills talents = NFrame.Account.GeniusSkill;
        SkillViews skills = new SkillViews();
        // The talent window starts with no cards.
        Assert.Empty(skills.Cards());

        // Three taxes: the third reaches ach_tax@1 (DO_TAX_OK not_less 3), which grants ps_tax.
        for (int i = 0; i < 3; i++)
        {
            // Each tax is followed by 60 steps so its DO_TAX_OK log is counted before the next
            // one.
            Assert.True(city.Alchemy.Do());
            StandIn.Step(60);
        }
        // Reaching ach_tax@1 reports 100 for gc_ach_tax_1, saves the achievement under the role
        // name and gives 5 points. It also grants ps_tax, which raises IPT_TAX to 2 and is saved
        // under SavingKey plus the talents' SaveKey.
        Assert.Equal(100.0, GameCenterManager.GetInstance().ReportedProgress["gc_ach_tax_1"]);
        Assert.Contains("ach_tax\t0", PlayerPrefs.GetString("AchievementSave_" + NFrame.Account.m_CurData.RoleName));
        Assert.Equal(5, city.Achievement.AchievePoints);
        Assert.True(talents.GeniusSkillDic.ContainsKey("ps_tax"));
        Assert.Equal(2, Role.GetProperty(NRole.RolePropTpye.IPT_TAX).Value);
        Assert.Contains("ps_tax", PlayerPrefs.GetString(NSavingManager.SavingKey + talents.SaveKey()));
        Assert.Equal(new[] { "ps_tax" }, skills.Cards());

        // The first hero brings ach_hero@1; 10 points reach the ps_vigor@1 threshold.
        NGameDataCollector.AddLog("HAVE_HERO", "h_warrior1a", 1);
        StandIn.Step(30);
        Assert.Equal(10, city.Achievement.AchievePoints);
        // 10 points, 5 from ach_tax@1 plus 5 from ach_hero@1, meet the ps_vigor@1 threshold and
        // add its card after ps_tax.
        Assert.Equal(1, talents.GeniusSkillDic["ps_vigor"].Level);
        Assert.Equal(new[] { "ps_tax", "ps_vigor" }, skills.Cards());

        AchievementViews window = new AchievementViews(city.Achievement);
        Assert.Equal("10", window.Points.text);
        // Each card's progress text, in grid order, after three taxes and one hero.
        Assert.Equal(new[] { "3/10", "0/1", "1/1" }, window.Progress());
        skills.Close();
        window.Close();
    }

    /// <summary>
    /// The main city's window switcher with the shop and sign-in windows, the yes/no notice and the
    /// JW_Update_Data that fetches the sign-in state and the shop at city start.
    /// </summary>
    class CityViews
    {
        public GameObject Root;
        public TestUIManager Manager;
        public Text ShopDiamonds;
        public Transform ShopGrid;
        public TPUI_NormalNotice_TypeB Notice;
        public Text NoticeTitle;
        public List<JW_Sign_Item> SignItems = new List<JW_Sign_Item>();

        public CityViews()
        {
            // A city entered afresh: nothing fetched yet.
            JW_Data.m_SignGetVO = null;
            JW_Data.m_ShopVO = null;

            Root = new GameObject("UI_MainCity");
            // This camera is handed to Manager.CityCam below.
            Camera cam = Parts.Node<Camera>("CityCam", Root.transform);

            GameObject shop = Parts.Window(Root, "UI_Shop_Window");
            JW_Win_Shop shopWin = shop.AddComponent<JW_Win_Shop>();
            shopWin.text_Gold = Parts.Node<Text>("Text_Gold", shop.transform);
            ShopDiamonds = shopWin.text_Diamonds = Parts.Node<Text>("Text_Diamonds", shop.transform);
            JW_Layout_Grid_Size layout = Parts.Node<JW_Layout_Grid_Size>("Cards", shop.transform);
            // The grid's GridLayoutGroup and RectTransform are attached here; the shop's cards are
            // made under this transform, which ShopCards searches.
            layout.m_Layout_Grid = layout.gameObject.AddComponent<GridLayoutGroup>();
            layout.m_RectTransform = layout.gameObject.AddComponent<RectTransform>();
            ShopGrid = layout.transform;
            shopWin.card_Layout = layout;
            shopWin.card_Pre = ShopCardPrefab();
            shopWin.wait_Win = Parts.Child(shop, "Wait");

            GameObject sign = Parts.Window(Root, "UI_Sign_Window");
            JW_Win_Sign signWin = sign.AddComponent<JW_Win_Sign>();
            signWin.wait_Win = Parts.Child(sign, "Wait");
            // Seven day items; item_Indext gives each its position, so a click knows which day it
            // is.
            for (int i = 0; i < 7; i++)
            {
                JW_Sign_Item day = SignDay("Day" + (i + 1), sign.transform);
                day.item_Indext = i;
                signWin.item_List.Add(day);
                SignItems.Add(day);
            }

            GameObject notice = Parts.Child(Root, "UI_Notice");
            Notice = notice.AddComponent<TPUI_NormalNotice_TypeB>();
            NoticeTitle = Notice.m_Title = Parts.Node<Text>("Title", notice.transform);
            Notice.m_Desc = Parts.Node<Text>("Desc", notice.transform);
            Notice.m_YesButton = Parts.Child(notice, "Btn_Yes");
            Notice.m_NoButton = Parts.Child(notice, "Btn_NO");

            // The manager is added once every window exists, with MainCity as its default, so at
            // start it can choose between the default and the sign window.
            Manager = Root.AddComponent<TestUIManager>();
            Manager.m_DefaultWindowName = "MainCity";
            Manager.CityCam = cam;
            StandIn.Step();
            // Added only after a Step, so the manager and windows have started before it fetches
            // the sign-in state and the shop.
            Parts.Node<JW_Update_Data>("UpdateData", Root.transform);
            // Both fetched values must arrive in JW_Data, or the constructor fails the test.
            Assert.True(StandIn.RunUntil(() => JW_Data.m_SignGetVO != null && JW_Data.m_ShopVO != null, 200), "sign-in state or shop not fetched");
            // One more step lets the windows react to the fetched data, such as opening the sign
            // window when today is unsigned.
            StandIn.Step();
        }

        public List<JW_Show_Item_Card> ShopCards()
        {
            // Searches under the grid, so only cards made from the prefab count, not the prefab
            // itself.
            return new List<JW_Show_Item_Card>(ShopGrid.GetComponentsInChildren<JW_Show_Item_Card>());
        }

        public void Close()
        {
            // Unity carries out Destroy at the end of the frame, hence the step that follows.
            UnityEngine.Object.Destroy(Root);
            StandIn.Step();
        }

        /// <summary>One calendar day; its button's OnClick target is Sign_Item_Click.</summary>
        static JW_Sign_Item SignDay(string name, Transform parent)
        {
            Button button = Parts.Node<Button>(name, parent);
            JW_Sign_Item day = button.gameObject.AddComponent<JW_Sign_Item>();
            day.text_Indext = Parts.Node<Text>("Index", day.transform);
            day.text_Title = Parts.Node<Text>("Title", day.transform);
            day.text_Direction = Parts.Node<Text>("Direction", day.transform);
            day.text_Number = Parts.Node<Text>("Number", day.transform);
            day.image_Icon = Parts.Node<Image>("Icon", day.transform);
            day.image_Select = Parts.Node<Image>("Select", day.transform);
            day.image_Title = Parts.Node<Image>("TitleImage", day.transform);
            day.image_Titles = new Sprite[2];
            day.show_State = Parts.Child(day.gameObject, "Signed");
            // The listener calls Sign_Item_Click as the scene's button would, so HostProgram.Click
            // on the day's object reaches it.
            button.onClick.AddListener(day.Sign_Item_Click);
            return day;
        }

        /// <summary>The shop card prefab.</summary>
        static JW_Show_Item_Card ShopCardPrefab()
        {
            GameObject prefab = StandIn.NewPrefab("ShopCard");
            prefab.AddComponent<RectTransform>();
            JW_Show_Item_Card card = prefab.AddComponent<JW_Show_Item_Card>();
            card.startName = "ShopCard";
            card.item_Title = Parts.Node<Text>("Title", prefab.transform);
            card.item_Cost = Parts.Node<Text>("Cost", prefab.transform);
            card.item_Cost_Image = Parts.Node<Image>("CostIcon", prefab.transform);
            card.item_Reward_Image = Parts.Node<Image>("RewardIcon", prefab.transform);
            return card;
        }
    }

    /// <summary>The talent window with its card prefab.</summary>
    class SkillViews
    {
        public GameObject Root;
        public TPI_GniuesSkillShowWindow Window;

        public SkillViews()
        {
            Root = new GameObject("UI_GeniusSkill");
            // Root stays inactive while the fields are filled; components on an inactive object do
            // not start, so the window starts at SetActive(true) with LayoutManager and
            // SkillPrefab already set.
            Root.SetActive(false);
            Window = Root.AddComponent<TPI_GniuesSkillShowWindow>();
            Window.LayoutManager = Grid(Root.transform);

            GameObject prefab = StandIn.NewPrefab("SkillCard");
            prefab.AddComponent<LayoutElement>();
            Window.SkillPrefab = prefab.AddComponent<TPI_SkillCardToken>();
            Window.SkillPrefab.SkillIcons = new Image[] { Parts.Node<Image>("Icon", prefab.transform) };
            Window.SkillPrefab.skillNames = new Text[] { Parts.Node<Text>("Name", prefab.transform) };
            Root.SetActive(true);
            StandIn.Step();
        }

        public string[] Cards()
        {
            // Reads SkillSymbol off each card under the grid content, in hierarchy order.
            return Array.ConvertAll(Window.LayoutManager.GirdRect.GetComponentsInChildren<TPI_SkillCardToken>(), c => c.SkillSymbol);
        }

        public void Close()
        {
            UnityEngine.Object.Destroy(Root);
            StandIn.Step();
        }
    }

    /// <summary>The achievement window with its first card.</summary>
    class AchievementViews
    {
        public GameObject Root;
        public Text Points;
        TPWin_Achievement m_Window;

        public AchievementViews(TP_AchievementSystem system)
        {
            Root = new GameObject("UI_Achievement_Window");
            // Kept inactive until the window's achievement system, grid, texts and card are set,
            // as in SkillViews.
            Root.SetActive(false);
            m_Window = Root.AddComponent<TPWin_Achievement>();
            m_Window.m_Achievement = system;
            m_Window.m_CardsRoot = Grid(Root.transform);
            Points = m_Window.m_AchievementPoints = Parts.Node<Text>("Points", Root.transform);
            m_Window.m_NextPassiveSkillInfo = Parts.Node<Text>("NextPassive", Root.transform);

            GameObject prefab = StandIn.NewPrefab("AchievementCard");
            prefab.AddComponent<Image>();
            prefab.AddComponent<LayoutElement>();
            TPUI_AchievementInfoCard card = prefab.AddComponent<TPUI_AchievementInfoCard>();
            card.m_Titles = new Text[] { Parts.Node<Text>("Title", prefab.transform) };
            card.m_Icons = new Image[] { Parts.Node<Image>("Icon", prefab.transform) };
            card.m_Desc = Parts.Node<Text>("Desc", prefab.transform);
            card.m_Progress = Parts.Node<Text>("Progress", prefab.transform);
            m_Window.m_FirstCard = card;
            Root.SetActive(true);
            StandIn.Step();
        }

        /// <summary>Each card's progress, in card order.</summary>
        public string[] Progress()
        {
            return Array.ConvertAll(m_Window.m_CardsRoot.GirdRect.GetComponentsInChildren<TPUI_AchievementInfoCard>(), c => c.m_Progress.text);
        }

        public void Close()
        {
            UnityEngine.Object.Destroy(Root);
            StandIn.Step();
        }
    }

    /// <summary>A scrolling grid: the shown rect, the grid rect and its layout.</summary>
    static NIGridLayoutManager Grid(Transform parent)
    {
        // ShowRect is the shown rect, GirdRect its content child that the cards are placed under,
        // and Gird the layout group on that content; Cards and Progress search GirdRect.
        RectTransform shown = Parts.Node<RectTransform>("Grid", parent);
        RectTransform content = Parts.Node<RectTransform>("Content", shown);
        NIGridLayoutManager grid = shown.gameObject.AddComponent<NIGridLayoutManager>();
        grid.ShowRect = shown;
        grid.GirdRect = content;
        grid.Gird = content.gameObject.AddComponent<GridLayoutGroup>();
        return grid;
    }

}
