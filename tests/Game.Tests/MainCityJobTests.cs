/*
 * xUnit tests that drive the main city's jobs end to end: building, workers and timed production,
 * gathering and alchemy, the workshop, the shops, the warehouse, visitors, the tutorial, the
 * guide, new-item marks and the activity feed. Each test boots a GameBoot inside a using block and
 * logs a fresh account in through Enter. It then builds only the UI objects it needs with the
 * Views helpers, advances frames with StandIn, and asserts on the role's save data, the
 * collector's logs, PlayerPrefs and the UI. Views assembles each hierarchy while it is inactive
 * and activates it once every field is set. Role is read through NFrame on every access, so
 * assertions always see the account that Enter logged in.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SELSATIX.U3D.Frame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Main city jobs.</summary>
public class MainCityJobTests
{
    /// <summary>
    /// Read anew on each access rather than cached, so within a test it is the role of whichever
    /// account the current boot logged in; a role kept from an earlier boot would point at stale
    /// save data.
    /// </summary>
    static NRole Role
    {
        get { return NFrame.Account.Role; }
    }

    /// <summary>Boot, log a new account into the city; the formula factory's cached role is a new process's (null).</summary>
    static MainCityScene Enter(GameBoot boot, string user)
    {
        // Boot has to run before Login. Login returns the scene whose Building, Production,
        // Visitor and Alchemy members the tests reach into.
        boot.Boot();
        MainCityScene city = boot.Login(user, "pw1");
        // Clears a private static field by reflection so that formulas resolve against the role
        // just logged in, not one cached by an earlier test in the same process. GetField returns
        // null if the field is renamed, and the SetValue call would then throw a
        // NullReferenceException.
        typeof(NFormulaFactory).GetField("m_Role", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        return city;
    }

    // ---- main city hub ----

    [Fact]
    public void HubSystemsStartAndNpcButtonsOpenTheirWindows()
    {
        using (GameBoot boot = new GameBoot())
        {
            MainCityScene city = Enter(boot, "hub");
            // From the intro: first-visit scenery, and the root's Init reached the systems.
            Assert.Equal("-1", PlayerPrefs.GetString(TP_scMainCity_ProcedureSequence.HeroBattleRes));
            // The house only appears in the available list if Init reached the building system.
            // Symbols are compared through m_Symbol.Original, as in ShownCard below.
            Assert.Contains(city.Building.GetAvaliableBuildingList(), f => f.m_Symbol.Original == "b_house");

            // Back from an expedition: the report window opens 1.5 s after the manager starts.
            Role.m_BackType = 1;
            // m_BackType is set before Views.Start because the delay is counted from the manager's
            // start. BuildCity makes MainCity the default window, which is why MainCity is current
            // right after Start.
            Views.City ui = Views.BuildCity("MainCity", "UI_Garrison_Window", "UI_Shop_Window", "UI_Report_Window");
            Views.Start(ui);
            Assert.Equal("MainCity", ui.Manager.m_CurrentWindow);
            // The assert message below pairs 1100 steps with 22 s, which makes a step 1/50 s. So
            // 80 steps is 1.6 s, just past the report's 1.5 s delay, while the 1.5 s itself would
            // be 75 steps.
            StandIn.Step(80);
            Assert.Equal("UI_Report_Window", ui.Manager.m_CurrentWindow);
            // The report window leaves the city camera on. The shop switch below turns it off; the
            // manager holds the CityCam that BuildCity gave it.
            Assert.True(ui.CityCam.gameObject.activeSelf);

            // The shop NPC posts LoadTargetWindow; the manager switches to that window only.
            GameObject npc = new GameObject("NPC_Shop");
            // The trigger sits on a bare object at the origin. The shop button is called directly,
            // with no hero set, and still opens its window.
            TP_MainCity_NPCTrigerMessage trigger = npc.AddComponent<TP_MainCity_NPCTrigerMessage>();
            trigger.But_Win_Shop();
            // Two steps give the posted LoadTargetWindow message time to reach the manager before
            // its current window is read.
            StandIn.Step(2);
            Assert.Equal("UI_Shop_Window", ui.Manager.m_CurrentWindow);
            // Exactly one window is active after the switch, looked up by name in the dictionary
            // that BuildCity filled.
            Assert.True(ui.Windows["UI_Shop_Window"].activeSelf);
            Assert.False(ui.Windows["MainCity"].activeSelf);
            Assert.False(ui.Windows["UI_Report_Window"].activeSelf);
            Assert.False(ui.CityCam.gameObject.activeSelf);

            // The garrison NPC needs the hero within reach.
            trigger.m_Hero = new GameObject("CH_P_Fighter").transform;
            // The trigger object is at the origin, so the hero stands 0.5 units away, which is
            // close enough for the garrison button to open its window as asserted.
            trigger.m_Hero.position = new Vector3(0.5f, 0, 0);
            trigger.But_Win_Garrison();
            StandIn.Step(2);
            Assert.Equal("UI_Garrison_Window", ui.Manager.m_CurrentWindow);
            Assert.True(ui.Windows["UI_Garrison_Window"].activeSelf);
        }
    }

    /// <summary>
    /// The saved string for the current role, stored under NSavingManager.SavingKey followed by the
    /// role's SaveKey. Tests only check whether a symbol appears in it, which shows that a save was
    /// written.
    /// </summary>
    static string Saved()
    {
        return PlayerPrefs.GetString(NSavingManager.SavingKey + Role.SaveKey());
    }

    /// <summary>The city UI with the garrison window, opened.</summary>
    static Views.Garrison OpenGarrison(out Views.City ui)
    {
        // AddGarrison must run before Start. Start activates the root, and the garrison's
        // components need their fields filled by then. The single step after OpenWindow lets the
        // manager finish the switch.
        ui = Views.BuildCity("MainCity", "UI_Garrison_Window");
        Views.Garrison g = Views.AddGarrison(ui);
        Views.Start(ui);
        ui.Manager.OpenWindow("UI_Garrison_Window");
        StandIn.Step();
        return g;
    }

    // ---- buildings ----

    [Fact]
    public void BuildingPaysItsCostIsOwnedLoggedAndSaved()
    {
        using (GameBoot boot = new GameBoot())
        {
            Enter(boot, "builder");
            // 150 gold covers the house, which takes 100 (50 is asserted afterwards). That leaves
            // 50, enough gold for the workshop but no wood, so the workshop is refused for wood
            // alone.
            Role.SetSaveDataValue("gold", 150);
            Views.City ui;
            Views.Garrison g = OpenGarrison(out ui);
            // Checked before the build so that the Contains after the click shows the build itself
            // wrote the save.
            Assert.DoesNotContain("b_house", Saved());

            // The card is clicked through HostProgram with the card's game object, the same route
            // every Views.Click takes.
            Views.Click(Views.ShownCard<TPUI_BuildingFormulaInfoCard>(g.Building, "b_house"));
            Assert.Equal(50, Role.CheckDataInSave("gold"));
            Assert.Equal(1, Role.CheckDataInSave("b_house"));
            // The worker maximum of 2 comes from owning the house; the worker test below grants
            // the same 2 directly.
            Assert.Equal(2, Role.GetProperty(NRole.RolePropTpye.IPT_WORKERMAX).Value);
            Assert.Equal(1, NGameDataCollector.GetLogData("HAVE_BUILDING", "b_house"));
            Assert.Contains("b_house", Saved());
            // The house leaves the list; the workshop (built on the house) joins it.
            Assert.Null(Views.ShownCard<TPUI_BuildingFormulaInfoCard>(g.Building, "b_house"));
            TPUI_BuildingFormulaInfoCard workshop = Views.ShownCard<TPUI_BuildingFormulaInfoCard>(g.Building, "b_workshop");
            Assert.NotNull(workshop);

            // 50 gold and 10 wood wanted, no wood: refused, nothing changes.
            Views.Click(workshop);
            Assert.Equal(50, Role.CheckDataInSave("gold"));
            // CheckDataInSave returns -1 for an item the role has never held, and GetLogData
            // returns -100 for a log key that was never written (HAVE_ITEM before any wood behaves
            // the same in the marks test). Both show the refusal wrote neither.
            Assert.Equal(-1, Role.CheckDataInSave("b_workshop"));
            Assert.Equal(-100, NGameDataCollector.GetLogData("HAVE_BUILDING", "b_workshop"));
        }
    }

    // ---- workers and automatic production ----

    [Fact]
    public void WorkersStayWithinTheMaximumAndProduceEachPeriod()
    {
        using (GameBoot boot = new GameBoot())
        {
            MainCityScene city = Enter(boot, "foreman");
            // The production table is read over several frames. Without waiting up to 200 steps (4
            // s at 50 steps a second), the worker list and the gather payouts would have nothing
            // to work from.
            Assert.True(StandIn.RunUntil(() => city.Production.DataReady, 200), "gather table not read");
            // The house and the worker maximum are written directly, without paying, so that only
            // the work page is under test.
            Role.SetSaveDataValue("b_house", 1);
            Role.RewardProperty("IPT_WORKERMAX", 2);
            Views.City ui;
            Views.Garrison g = OpenGarrison(out ui);
            Views.Click(g.Tabs["Btn_Work"]);
            StandIn.Step();
            // Scans the work page's worker rows for the one whose name text is the localized
            // woodcutter name. If several match, the last one wins; if none matches, the NotNull
            // below fails.
            Garrison_worker_Item cutter = null;
            foreach (Garrison_worker_Item item in g.Work.GetComponentsInChildren<Garrison_worker_Item>())
            {
                if (item.mWorkerName.text == SELSATIX.U3D.Utilities.NLocalize.Text("FmlName_w_woodcutter"))
                {
                    cutter = item;
                }
            }
            Assert.NotNull(cutter);
            // The text reads free workers over the maximum: 2/2 before any assignment, 0/2 once
            // both are on wood.
            Assert.Equal("2/2", g.Work.mTxtWorkerNum.text);

            // Three adds with two free workers: the third is refused.
            for (int i = 0; i < 3; i++)
            {
                cutter.ChangeWokerNum(true);
                StandIn.Step(2);
            }
            Assert.Equal(2, Role.CheckDataInSave("w_woodcutter"));
            Assert.Equal("2", cutter.mWorkerNum.text);
            Assert.Equal("0/2", g.Work.mTxtWorkerNum.text);

            // Each IPT_PROFITONTIME (20 s) the two woodcutters bring 2 wood each.
            int wood = Math.Max(0, Role.CheckDataInSave("material_0_1"));
            // Waits up to 1100 steps for the first increase only, so exactly one period has paid
            // out: 2 woodcutters × 2 wood = +4.
            Assert.True(StandIn.RunUntil(() => Role.CheckDataInSave("material_0_1") > wood, 1100), "no production in 22 s");
            Assert.Equal(wood + 4, Role.CheckDataInSave("material_0_1"));

            // Removing stops at zero.
            cutter.ChangeWokerNum(false);
            cutter.ChangeWokerNum(false);
            cutter.ChangeWokerNum(false);
            Assert.Equal(0, Role.CheckDataInSave("w_woodcutter"));
        }
    }

    // ---- manual gather and alchemy ----

    [Fact]
    public void GatherAndAlchemyPayOutThenWaitTheirCooldowns()
    {
        using (GameBoot boot = new GameBoot())
        {
            MainCityScene city = Enter(boot, "gatherer");
            Assert.True(StandIn.RunUntil(() => city.Production.DataReady, 200), "gather table not read");
            Views.City ui;
            Views.Garrison g = OpenGarrison(out ui);

            // Gather level 1: wood base 10 at rate 1~1, herbs base 2 at 0.5~1.5.
            int wood = Math.Max(0, Role.CheckDataInSave("material_0_1"));
            // The click handler is called with null event data, the same way the alchemy and
            // diamond-shop buttons are called below.
            g.Window.OnBtn_CollectionClick(null);
            Assert.Equal(wood + 10, Role.CheckDataInSave("material_0_1"));
            // Herbs pay base 2 times a rate from 0.5 to 1.5, so anything from 1 to 3 passes.
            // Wood's rate of 1~1 makes its +10 exact.
            Assert.InRange(Role.CheckDataInSave("material_3_1"), 1, 3);
            Assert.Equal(1, NGameDataCollector.GetLogData("DO_COLLECT_OK", string.Empty));
            // Within IPT_GATHERCD (30 s): nothing.
            StandIn.Step(100);
            g.Window.OnBtn_CollectionClick(null);
            Assert.Equal(wood + 10, Role.CheckDataInSave("material_0_1"));

            // Alchemy: gold += IPT_TAX (1), 1 s cool-down.
            int gold = Math.Max(0, Role.CheckDataInSave("gold"));
            g.Window.OnBtn_Gold_metallurgyClick(null);
            // The second press in the same frame falls inside the 1 s cooldown, so only one tax is
            // paid and logged.
            g.Window.OnBtn_Gold_metallurgyClick(null);
            Assert.Equal(gold + 1, Role.CheckDataInSave("gold"));
            Assert.Equal(1, NGameDataCollector.GetLogData("DO_TAX_OK", string.Empty));
            // 51 steps is 1.02 s at 50 steps a second, just past the cooldown, so the third press
            // pays again and the log count reaches 2.
            StandIn.Step(51);
            g.Window.OnBtn_Gold_metallurgyClick(null);
            Assert.Equal(gold + 2, Role.CheckDataInSave("gold"));
            Assert.Equal(2, NGameDataCollector.GetLogData("DO_TAX_OK", string.Empty));
            Assert.Contains("gold", Saved());
        }
    }

    // ---- workshop ----

    [Fact]
    public void WorkshopMakesAPlankOrTellsWhatIsMissing()
    {
        using (GameBoot boot = new GameBoot())
        {
            Enter(boot, "joiner");
            // Exactly the 3 wood the plank costs, so one plank empties the stock and the second
            // attempt lacks wood.
            Role.SetSaveDataValue("material_0_1", 3);
            Views.City ui;
            Views.Garrison g = OpenGarrison(out ui);
            // The tab click needs one step before the workshop page shows its cards for ShownCard
            // to find.
            Views.Click(g.Tabs["Btn_HandCraft"]);
            StandIn.Step();

            Views.Click(Views.ShownCard<TPUI_ConstructionFormulaInfoCard>(g.Construction, "material_1_1"));
            Assert.Equal(0, Role.CheckDataInSave("material_0_1"));
            Assert.Equal(1, Role.CheckDataInSave("material_1_1"));
            Assert.Equal(1, NGameDataCollector.GetLogData("PRODUCE_ITEM", "material_1_1"));

            // No wood left: the lack-material window names what is missing.
            Views.Click(Views.ShownCard<TPUI_ConstructionFormulaInfoCard>(g.Construction, "material_1_1"));
            // The tip's fixed text is followed by the item name from NItemDataBase, so the check
            // holds whatever the wood's localized name is.
            Assert.Contains("你缺少足够的" + NItemDataBase.GetItemName("material_0_1"), Parts.Tips(150));
            Assert.Equal(1, Role.CheckDataInSave("material_1_1"));
        }
    }

    // ---- store, batch buy, lack-material rows ----

    [Fact]
    public void StoreSellsSingleAndBatchGoodsForGold()
    {
        using (GameBoot boot = new GameBoot())
        {
            Enter(boot, "shopper");
            // Reset to 0 and then add 20, leaving 20 gold: below the key's 30, enough for three
            // loaves at 5, and not enough for two more afterwards.
            Role.SetSaveDataValue("gold", 0);
            Role.AddSaveData("gold", 20);
            Views.City ui;
            Views.Garrison g = OpenGarrison(out ui);
            Views.Click(g.Tabs["Btn_Shop"]);
            StandIn.Step();

            // The key costs 30: refused with a tip.
            Views.Click(Views.ShownCard<TPUI_StoreFormulaInfoCard>(g.Store, "door_key"));
            Assert.Equal(20, Role.CheckDataInSave("gold"));
            Assert.Equal(-1, Role.CheckDataInSave("door_key"));
            Assert.Contains("你没有足够的" + NItemDataBase.GetItemName("gold"), Parts.Tips(5));

            // Bread is sold in batches: 3 at 5 gold.
            Views.Click(Views.ShownCard<TPUI_StoreFormulaInfoCard>(g.Store, "material_2_1"));
            Assert.True(g.Batch.gameObject.activeSelf);
            // The batch count starts at 1 and +2 makes 3. Three loaves at 5 gold cost 15, and 20 −
            // 15 leaves the 5 asserted below. BUY_ITEM logs the count bought.
            g.Batch.OnAddCount(2);
            g.Batch.OnOK();
            Assert.False(g.Batch.gameObject.activeSelf);
            Assert.Equal(5, Role.CheckDataInSave("gold"));
            Assert.Equal(3, Role.CheckDataInSave("material_2_1"));
            Assert.Equal(3, NGameDataCollector.GetLogData("BUY_ITEM", "material_2_1"));

            // Two more would cost 10: OK is refused and the window stays; cancel buys nothing.
            Views.Click(Views.ShownCard<TPUI_StoreFormulaInfoCard>(g.Store, "material_2_1"));
            // 1 + 1 makes 2 loaves for 10 gold against the 5 held. OK therefore refuses and leaves
            // the window open, and only cancel closes it.
            g.Batch.OnAddCount(1);
            g.Batch.OnOK();
            Assert.True(g.Batch.gameObject.activeSelf);
            g.Batch.OnCancle();
            Assert.False(g.Batch.gameObject.activeSelf);
            Assert.Equal(5, Role.CheckDataInSave("gold"));
            Assert.Equal(3, Role.CheckDataInSave("material_2_1"));
        }
    }

    [Fact]
    public void LackMaterialRowsBuyOrMakeWhatIsShort()
    {
        using (GameBoot boot = new GameBoot())
        {
            Enter(boot, "lacking");
            Role.SetSaveDataValue("gold", 0);
            // 50 gold pays for three loaves (15, leaving 35) and then one key (30, leaving 5). The
            // 5 left is too little for a second key.
            Role.AddSaveData("gold", 50);
            Role.SetSaveDataValue("material_0_1", 3);
            Views.City ui;
            OpenGarrison(out ui);
            TPI_LackMatWin win = ui.Manager.m_LackMatWin;
            // A row selling a batch good opens m_BuyMulitWin, so the window is given one beside
            // itself before any row is used.
            win.m_BuyMulitWin = Parts.Node<BuyMulitItemsWindow>("LackBuyMulit", win.transform.parent);

            // A row as the window fills it: bread is a batch shop good, bought 3 at 5 gold.
            TPI_LackMatToken bread = LackRow(win, "material_2_1", 3);
            bread.OnBuyButtonClick();
            win.m_BuyMulitWin.OnAddCount(2);
            win.m_BuyMulitWin.OnOK();
            Assert.Equal(35, Role.CheckDataInSave("gold"));
            Assert.Equal(3, Role.CheckDataInSave("material_2_1"));

            // A plank is made from its own costs (3 wood); its cost row lists the wood.
            TPI_LackMatToken plank = LackRow(win, "material_1_1", 1);
            // The cost row shows held over needed: 3 wood held against the plank's 3.
            Assert.Equal("3/3", plank.m_SubTokens[0].m_MatCount.text);
            plank.OnBuyButtonClick();
            Assert.Equal(0, Role.CheckDataInSave("material_0_1"));
            Assert.Equal(1, Role.CheckDataInSave("material_1_1"));

            // A cost row buys its own item: the key (30 gold, single).
            TPI_LackMatSubToken key = plank.m_SubTokens[0];
            // The plank's cost row is refilled to point at the door key, so that the row's own buy
            // button is tested against a single-unit good.
            key.SetInfo("door_key", 1);
            Assert.True(key.m_BuyButton.interactable);
            key.OnBuyItem();
            Assert.Equal(5, Role.CheckDataInSave("gold"));
            Assert.Equal(1, Role.CheckDataInSave("door_key"));
            // At 5 gold the second key is refused, so the count stays at 1.
            key.OnBuyItem();
            Assert.Equal(1, Role.CheckDataInSave("door_key"));
        }
    }

    /// <summary>One row of the lack-material window with one cost row, filled as the window fills it.</summary>
    static TPI_LackMatToken LackRow(TPI_LackMatWin win, string symbol, int need)
    {
        // Builds the row hierarchy and its one cost row, and links them to the window. SetInfo
        // runs last because it fills the texts and buttons assigned before it.
        GameObject row = Views.Go("LackRow_" + symbol, win.transform);
        TPI_LackMatToken token = row.AddComponent<TPI_LackMatToken>();
        token.m_MatCount = Parts.Part<Text>(row, "Count");
        token.m_BuyButton = Parts.Node<Button>("Buy", row.transform);
        token.m_SubTokenRoot = Views.Go("Costs", row.transform).transform;
        TPI_LackMatSubToken sub = Parts.Node<TPI_LackMatSubToken>("Cost", token.m_SubTokenRoot);
        sub.m_MatCount = Parts.Part<Text>(sub.gameObject, "Count");
        sub.m_BuyButton = Parts.Node<Button>("Buy", sub.transform);
        token.m_SubTokens = new List<TPI_LackMatSubToken> { sub };
        token.m_ParentWindow = win;
        token.SetInfo(symbol, need);
        return token;
    }

    // ---- warehouse ----

    [Fact]
    public void WarehouseSellsNoMoreThanIsStored()
    {
        using (GameBoot boot = new GameBoot())
        {
            Enter(boot, "seller");
            // 3 ore stored, so any sell request above 3 is clamped to 3.
            Role.SetSaveDataValue("material_0_3", 3);
            int gold = Math.Max(0, Role.CheckDataInSave("gold"));

            // The page is kept inactive while its private grid and item template are set by name
            // through Scenes.Set. Activating it and then waiting 60 steps lets it fill its grid
            // with a cell per stored item.
            GameObject page = Views.Go("g_Warehouse", null);
            page.SetActive(false);
            GarrisionSubWin_Warehouse warehouse = page.AddComponent<GarrisionSubWin_Warehouse>();
            Scenes.Set(warehouse, "m_GridGroup", Views.Grid(page.transform));
            GameObject cell = Views.Prefab("WarehouseItem");
            Parts.Part<Text>(cell, "Text_Count");
            Parts.Part<Text>(cell, "Text_Name");
            Scenes.Set(warehouse, "m_WarehouseItemTokenModule", cell.AddComponent<WarehouseGridItem>());
            warehouse.m_SellWindow = Parts.Node<TPI_SellWindow>("SellWindow", null);
            warehouse.m_SellWindow.m_CountNumber = Parts.Part<Text>(warehouse.m_SellWindow.gameObject, "Count");
            page.SetActive(true);
            StandIn.Step(60);

            WarehouseGridItem ore = null;
            // Finds the ore's cell by symbol among the cells the page created. The last match
            // wins, and the NotNull below fails if the page made none.
            foreach (WarehouseGridItem item in page.GetComponentsInChildren<WarehouseGridItem>())
            {
                if (item.m_Symbol == "material_0_3")
                {
                    ore = item;
                }
            }
            Assert.NotNull(ore);
            Views.Click(ore);
            Assert.True(warehouse.m_SellWindow.gameObject.activeSelf);

            // Asking for 5 stops at the 3 stored; each sells for 10 gold.
            warehouse.m_SellWindow.OnAddCount(4);
            Assert.Equal("3", warehouse.m_SellWindow.m_CountNumber.text);
            warehouse.m_SellWindow.OnOK();
            Assert.Equal(0, Role.CheckDataInSave("material_0_3"));
            Assert.Equal(gold + 30, Role.CheckDataInSave("gold"));

            // Cancel sells nothing.
            Role.SetSaveDataValue("material_0_3", 10);
            // Opens the sell window directly by symbol rather than through a cell click. With 10
            // stored, the 0.25 step gives a count of 4, as asserted, and cancel then leaves both
            // ore and gold unchanged.
            warehouse.OnClickItem("material_0_3");
            warehouse.m_SellWindow.OnAddPercent(0.25f);
            Assert.Equal("4", warehouse.m_SellWindow.m_CountNumber.text);
            warehouse.m_SellWindow.OnCancle();
            Assert.Equal(10, Role.CheckDataInSave("material_0_3"));
            Assert.Equal(gold + 30, Role.CheckDataInSave("gold"));
        }
    }

    // ---- local diamond shop ----

    [Fact]
    public void DiamondShopBuysWithDiamondsOrRefuses()
    {
        using (GameBoot boot = new GameBoot())
        {
            Enter(boot, "gemmer");
            // 10 diamonds is exactly the price of one home_spell, so the first buy leaves 0 and
            // the second is refused.
            Role.SetSaveDataValue("diamond", 10);
            Views.City ui = Views.BuildCity("MainCity", "UI_Garrison_Window", "UI_DiamondShop_Window");
            Views.Garrison g = Views.AddGarrison(ui);
            GameObject shopWin = ui.Windows["UI_DiamondShop_Window"];
            // The shop window is made inactive before its component and card fields are added, so
            // that it is complete by the time the manager activates it.
            shopWin.SetActive(false);
            TPIWin_DiamondShop shop = shopWin.AddComponent<TPIWin_DiamondShop>();
            shop.m_FirstCard = Views.Card<TPUI_StoreFormulaInfoCard>("DiamondCard");
            shop.m_CardsRoot = Views.Grid(shopWin.transform);
            Views.Start(ui);
            ui.Manager.OpenWindow("UI_Garrison_Window");
            g.Window.OnBtn_DiamondShopClick(null);
            StandIn.Step();
            Assert.Equal("UI_DiamondShop_Window", ui.Manager.m_CurrentWindow);

            Views.Click(Views.ShownCard<TPUI_StoreFormulaInfoCard>(shop, "home_spell"));
            Assert.Equal(0, Role.CheckDataInSave("diamond"));
            Assert.Equal(1, Role.CheckDataInSave("home_spell"));
            // The purchase is also mirrored into the JSON save's account info, where diamonds are
            // kept as a string.
            Assert.Equal("0", NNSaveDataSystem.SavingDataToJson.accoutInfo.diamond);

            // No diamonds left: refused with a tip.
            Views.Click(Views.ShownCard<TPUI_StoreFormulaInfoCard>(shop, "home_spell"));
            Assert.Equal(1, Role.CheckDataInSave("home_spell"));
            Assert.Contains("你没有足够的" + NItemDataBase.GetItemName("diamond"), Parts.Tips(50));
        }
    }

    // ---- money packages ----

    [Fact]
    public void MoneyPackagesAlwaysRefuseAndChangeNothing()
    {
        using (GameBoot boot = new GameBoot())
        {
            Enter(boot, "payer");
            Role.SetSaveDataValue("diamond", 5);
            // The whole warehouse is serialized before any purchase attempt so that the last
            // asserts can prove nothing at all changed.
            string before = Role.WarehouseDataToString();
            TPUI_NormalNotice_TypeB notice = Views.Notice();
            Views.City ui = Views.BuildCity("MainCity", "UI_DiamondShop_Window", "UI_Recomend_Window");
            // The diamonds window is not opened (its card grid and banner are not built here).
            ui.Windows["UI_DiamondShop_Window"].SetActive(false);
            JW_Win_Diamonds diamonds = ui.Windows["UI_DiamondShop_Window"].AddComponent<JW_Win_Diamonds>();
            diamonds.testManager = ui.Manager;
            JW_Win_Recomend recomend = Views.AddRecomend(ui);
            Views.Start(ui);
            // Entries 0 and 1 of the RMB shop table serve as the single package and the banner
            // bundle, so the table must hold at least two.
            JW_Class.ShopDataRMB package = NResourceManager.Instance.jw_ShopDataRMB[0];
            JW_Class.ShopDataRMB bundle = NResourceManager.Instance.jw_ShopDataRMB[1];

            // A diamond package card: confirm shows "not enough money".
            JW_Card_Diamond card = Parts.Node<JW_Card_Diamond>("Card_r_diamond", diamonds.transform);
            card.Set_Win_Diamond(diamonds);
            card.shop_Data = package;
            card.Card_Diamond_Click();
            // The confirm text is the fixed prefix followed by the localized typename of the
            // package.
            Assert.Equal("你是否要购买" + SELSATIX.U3D.Utilities.NLocalize.Text(package.typename), notice.m_Desc.text);
            notice.OnBtn_YesClick();
            Assert.Contains("金钱不足,无法购买", Parts.Tips(5));

            // The banner opens the recommended bundle; buying it is refused the same way.
            diamonds.But_Bander(bundle);
            StandIn.Step();
            Assert.Equal("UI_Recomend_Window", ui.Manager.m_CurrentWindow);
            // The recommended card must hold the very bundle object the banner passed, not a copy.
            Assert.Same(bundle, recomend.recomed_Card.shop_Data);
            recomend.recomed_Card.BuynowButton_Click();
            notice.OnBtn_YesClick();
            Assert.Contains("金钱不足,无法购买", Parts.Tips(60));
            Assert.Equal(before, Role.WarehouseDataToString());
            Assert.Equal(5, Role.CheckDataInSave("diamond"));
        }
    }

    // ---- city visitors ----

    [Fact]
    public void VisitorTradesOnYesAndIsSavedPerAccount()
    {
        using (GameBoot boot = new GameBoot())
        {
            MainCityScene city = Enter(boot, "host");
            TPUI_NormalNotice_TypeB notice = Views.Notice();
            Role.SetSaveDataValue("gold", 100);
            Role.SetSaveDataValue("material_0_3", 0);
            // A short visitor duration range lets visitors arrive within the wait used by
            // NextVisitor.
            city.Visitor.m_MinDuration = 1f;
            city.Visitor.m_MaxDuration = 2f;
            string merchant = SELSATIX.U3D.Utilities.NLocalize.Text("VisTitle_v_merchant");

            // The merchant: 10 gold for 5 ore.
            NextVisitor(notice, merchant);
            notice.OnBtn_YesClick();
            Assert.Equal(90, Role.CheckDataInSave("gold"));
            Assert.Equal(5, Role.CheckDataInSave("material_0_3"));
            // The visit is stored in PlayerPrefs under the account name followed by _Visitor, so
            // each account keeps its own record.
            Assert.Equal("v_merchant,1;", PlayerPrefs.GetString(NFrame.Account.m_CurData.Account + "_Visitor"));

            // Without the 10 gold the trade is refused and nothing changes.
            Role.SetSaveDataValue("gold", 5);
            NextVisitor(notice, merchant);
            notice.OnBtn_YesClick();
            Assert.Equal(5, Role.CheckDataInSave("gold"));
            Assert.Equal(5, Role.CheckDataInSave("material_0_3"));
            Assert.Contains("你没有足够的" + NItemDataBase.GetItemName("gold"), Parts.Tips(5));
        }
    }

    /// <summary>Runs until the named visitor asks (others are sent away).</summary>
    static void NextVisitor(TPUI_NormalNotice_TypeB notice, string title)
    {
        // Up to 20 arrivals, each waited for for at most 6500 steps. Visitors with another title
        // are sent away with NO. If the named one never appears, Assert.True(false, ...) fails the
        // test.
        for (int i = 0; i < 20; i++)
        {
            Assert.True(StandIn.RunUntil(() => Views.Shown(notice), 6500), "no visitor came");
            if (notice.m_Title.text == title)
            {
                return;
            }
            notice.OnBtn_NOClick();
        }
        Assert.True(false, title + " never came");
    }

    // ---- tutorial, guide, new-item marks ----

    [Fact]
    public void NpcTaskTalkOpensTheTipThatAdvancesTheTutorial()
    {
        using (GameBoot boot = new GameBoot())
        {
            Enter(boot, "pupil");
            // The hero is placed at (3, 0, 4) so the world-exit step below can check that this
            // position was kept. The background is built inactive so that its tip template is set
            // before it wakes.
            TT_GameProcessControl process = Parts.Node<TT_GameProcessControl>("GameProcess", null);
            NUnit hero = Parts.Node<NUnit>("CH_P_Fighter", null);
            hero.transform.position = new Vector3(3, 0, 4);
            GameObject bgGo = Views.Go("UI_MainCity_BackGround", Views.Go("UICanvas", null).transform);
            bgGo.SetActive(false);
            TPIWIN_MainCity_BackGround background = bgGo.AddComponent<TPIWIN_MainCity_BackGround>();
            GameObject tipPrefab = Views.Prefab("UI_MainCity_Tips");
            Text desc = Parts.Part<Text>(tipPrefab, "Description");
            background.NPCTipsPrefab = tipPrefab.AddComponent<TPIWIN_MainCity_Tips>();
            background.NPCTipsPrefab.DesCription = desc;
            bgGo.SetActive(true);
            StandIn.Step(2);

            // The welcome tip (process 0): OK moves on to process 1.
            TP_MainCityNpcTask.TaskData welcome = new TP_MainCityNpcTask.TaskData();
            welcome.TaskDscription = "welcome";
            // Process 0's tip is created directly. Its OK advances the process control to 1.
            background.CreatMessageBox(0, welcome);
            OpenTip("welcome").OnOkButtonClick(null);
            Assert.Equal(1, process.CurrentProcess);

            // The NPC of process 1 arms its trigger and, talked to, opens its task tip.
            TP_MainCityNpcTask npc = Parts.Node<CapsuleCollider>("NPC_Task1", null).gameObject.AddComponent<TP_MainCityNpcTask>();
            // Two steps after setup let the NPC see that the current process equals its trigger
            // process and enable its trigger. Talking to it disables the trigger so that it does
            // not fire again.
            npc.CurrenUseTriggerProcess = 1;
            npc.CurTaskData = new TP_MainCityNpcTask.TaskData[] { new TP_MainCityNpcTask.TaskData() };
            npc.CurTaskData[0].TaskDscription = "go to the gate";
            StandIn.Step(2);
            Assert.True(npc.Triger.enabled);
            npc.OnOpenTaskTalk();
            Assert.False(npc.Triger.enabled);
            StandIn.Step(2);
            OpenTip("go to the gate").OnOkButtonClick(null);
            Assert.Equal(2, process.CurrentProcess);
            StandIn.Step(2);
            // After OK the tip object is gone, so the next FindObjectOfType in OpenTip can only
            // find the newly opened tip.
            Assert.Null(UnityEngine.Object.FindObjectOfType<TPIWIN_MainCity_Tips>());

            // Process 2's task leads out: the hero's place is kept and the world loads.
            TP_MainCityNpcTask gate = Parts.Node<CapsuleCollider>("NPC_Task2", null).gameObject.AddComponent<TP_MainCityNpcTask>();
            gate.CurrenUseTriggerProcess = 2;
            gate.CurTaskData = new TP_MainCityNpcTask.TaskData[] { new TP_MainCityNpcTask.TaskData() };
            gate.CurTaskData[0].TaskDscription = "into the world";
            StandIn.Step(2);
            gate.OnOpenTaskTalk();
            StandIn.Step(2);
            OpenTip("into the world").OnOkButtonClick(null);
            Assert.Equal(3, process.CurrentProcess);
            // The kept position is read with Peek, leaving it in SavePoint. The world load is
            // awaited for up to 600 steps.
            Assert.Equal(new Vector3(3, 0, 4), process.SavePoint.Peek());
            Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "sc_World", 600), "the world did not load");
        }
    }

    static TPIWIN_MainCity_Tips OpenTip(string text)
    {
        // Takes whatever tip object FindObjectOfType returns and checks that its text matches, so
        // only one tip may be open when this is called.
        TPIWIN_MainCity_Tips tip = UnityEngine.Object.FindObjectOfType<TPIWIN_MainCity_Tips>();
        Assert.NotNull(tip);
        Assert.Equal(text, tip.DesCription.text);
        return tip;
    }

    [Fact]
    public void GuideShowsOnceThenPointsAtTheButtonUntilItIsPressed()
    {
        using (GameBoot boot = new GameBoot())
        {
            Enter(boot, "guided");
            JW_Win_Guide guide = Views.Guide();
            GameObject mainCity = Views.Go("MainCity", null);
            Button garrison = Parts.Node<Button>("Btn_Garrison", mainCity.transform);
            GameObject allGo = Views.Go("GuideAll", null);
            allGo.SetActive(false);
            // The guide steps are added while GuideAll is inactive. Guides 1 and 2 are tied to the
            // main city object, and guide 2 is also tied to the garrison button.
            JW_Guide_All all = allGo.AddComponent<JW_Guide_All>();
            all.open_List.Add(Views.GuideStep(mainCity, 1));
            all.open_List.Add(Views.GuideStep(mainCity, 2));
            all.but_List.Add(Views.GuideStep(garrison.gameObject, 2));
            allGo.SetActive(true);
            StandIn.Step(2);

            // Guide 1 (window) shows while HAVE_GUIDE[1] is not had; OK logs it.
            Assert.True(guide.showObject.activeSelf);
            Assert.Equal(SELSATIX.U3D.Utilities.NLocalize.Text("GuideDesc_1"), guide.text_Des.text);
            // OK hides the panel and logs HAVE_GUIDE for guide 1, which is what keeps it from
            // showing again.
            guide.But_OK_Click();
            Assert.False(guide.showObject.activeSelf);
            Assert.Equal(1, NGameDataCollector.GetLogData("HAVE_GUIDE", "1"));

            // Guide 2 (finger) then points at the garrison button until it is pressed.
            StandIn.Step(30);
            // The finger is reparented onto the target button, and hand 3 of the four built by
            // Views.Guide is the one shown.
            Assert.Same(garrison.transform, guide.show_Finger.transform.parent);
            Assert.True(guide.show_Finger.show_Finger_List[3].activeSelf);
            Views.Click(garrison);
            Assert.Equal(1, NGameDataCollector.GetLogData("HAVE_GUIDE", "2"));
            // Pressing the button logs guide 2 and detaches the finger and its circle.
            Assert.Null(guide.show_Finger.transform.parent);
            Assert.False(guide.show_Finger.show_circle.activeSelf);

            // Neither shows again.
            StandIn.Step(30);
            // Deactivating and reactivating the main city makes anything that runs on activation
            // run again. With both guides logged, neither returns.
            mainCity.SetActive(false);
            mainCity.SetActive(true);
            StandIn.Step(30);
            Assert.False(guide.showObject.activeSelf);
            Assert.Null(guide.show_Finger.transform.parent);
        }
    }

    [Fact]
    public void NewItemMarksFollowFirstLogsAndClearWhenSeen()
    {
        using (GameBoot boot = new GameBoot())
        {
            Enter(boot, "marks");
            NewTipSystemSaver saver = NewTipSystemSaver.Instance;
            // -100 means wood was never logged, so the first wood added below counts as the first
            // ever.
            Assert.Equal(-100, NGameDataCollector.GetLogData("HAVE_ITEM", "material_0_1"));
            Assert.False(saver.CheckSymbolIsNew("handcraft"));

            // The first wood ever: its relation row marks the plank in the workshop.
            Role.AddSaveData("material_0_1", 3);
            StandIn.Step(2);
            Assert.True(saver.CheckSymbolIsNew("handcraft", "material_1_1"));
            // The handcraft mark is kept in PlayerPrefs under NewdataSaverHandCraft.
            Assert.Contains("material_1_1", PlayerPrefs.GetString("NewdataSaverHandCraft"));

            // The red dot on the workshop tab, and the card's own mark.
            Views.City ui;
            Views.Garrison g = OpenGarrison(out ui);
            Toggle tab = g.Tabs["Btn_HandCraft"];
            // The dot is added after the garrison is open. It reads the handcraft key and shows
            // its New image while any handcraft symbol is new.
            CheckOpenNew dot = tab.gameObject.AddComponent<CheckOpenNew>();
            dot.KeyName = "handcraft";
            dot.New = Parts.Node<Image>("New", tab.transform);
            StandIn.Step(2);
            Assert.True(dot.New.gameObject.activeSelf);
            Views.Click(tab);
            StandIn.Step();
            TPUI_ConstructionFormulaInfoCard card = Views.ShownCard<TPUI_ConstructionFormulaInfoCard>(g.Construction, "material_1_1");
            Assert.True(card.m_NewSign.activeSelf);

            // Clicking the card clears its mark, and the tab's dot goes with the last one.
            Views.Click(card);
            // Clearing the plank, the only new handcraft symbol, clears the whole key; two steps
            // later the tab's dot hides.
            Assert.False(saver.CheckSymbolIsNew("handcraft"));
            StandIn.Step(2);
            Assert.False(dot.New.gameObject.activeSelf);

            // The first house marks the workshop building and the workers; the building page's
            // checker clears its menu when the page is left.
            Role.AddSaveData("b_house", 1);
            StandIn.Step(2);
            Assert.True(saver.CheckSymbolIsNew("building", "b_workshop"));
            Assert.True(saver.CheckSymbolIsNew("work"));
            // The checker is attached to the building page with the building key. Leaving the page
            // by clicking another tab clears every building mark.
            g.Building.gameObject.AddComponent<NewTip_WindowChecker>().KeyName = "building";
            Views.Click(g.Tabs["Btn_Buind"]);
            StandIn.Step(2);
            Assert.True(Views.ShownCard<TPUI_BuildingFormulaInfoCard>(g.Building, "b_workshop").m_NewSign.activeSelf);
            Views.Click(g.Tabs["Btn_Work"]);
            Assert.False(saver.CheckSymbolIsNew("building"));

            // A node relays "close" to the dots linked to it (message 11750).
            CheckOpenNew workDot = Parts.Node<CheckOpenNew>("Btn_Work_Dot", null);
            workDot.KeyName = "work";
            // The dot listens for the close message with PressEnd set, and the node lists the
            // dot's transform as related. After two steps for setup, the message is posted with
            // the node's transform as its payload.
            workDot.PressEnd = true;
            workDot.New = Parts.Node<Image>("New", workDot.transform);
            NewTipNode node = Parts.Node<NewTipNode>("WorkNode", null);
            node.SelfNode = node.transform;
            node.RelationNodes = new Transform[] { workDot.transform };
            StandIn.Step(2);
            NFrame.AddMessage(TPIMessage.CloseNewPoint, "test", "NO_ALL", 0, 0, node.transform);
            StandIn.Step(2);
            Assert.False(saver.CheckSymbolIsNew("work"));
            Assert.False(workDot.New.gameObject.activeSelf);
        }
    }

    // ---- activity feed ----

    [Fact]
    public void ActivityFeedTurnsCountedLogsIntoLines()
    {
        using (GameBoot boot = new GameBoot())
        {
            MainCityScene city = Enter(boot, "reader");
            GameObject go = Views.Go("UI_DataLog", null);
            go.SetActive(false);
            // The feed is built inactive so that its grid and line template exist when it wakes.
            // Two steps let it subscribe before the first log.
            TPUI_DataLogInfoWindow feed = go.AddComponent<TPUI_DataLogInfoWindow>();
            feed.m_InfoRoot = Views.Grid(go.transform);
            GameObject line = Views.Prefab("DataLogLine");
            Text text = Parts.Part<Text>(line, "Info");
            feed.m_Prefab = line.AddComponent<TPUI_DataLogInfoToken>();
            feed.m_Prefab.m_Info = text;
            go.SetActive(true);
            StandIn.Step(2);

            // A tax press: its row is "征税获得了{0}金币".
            city.Alchemy.Do();
            Assert.Equal(new string[] { "征税获得了1金币" }, Lines(feed));
            // A log with no row gives no line.
            NGameDataCollector.AddLog("BUY_ITEM", "door_key", 1);
            Assert.Single(Lines(feed));
            // Message 11803 carries a finished line; the window keeps the last 30.
            for (int i = 0; i < 30; i++)
            {
                NGameDataLogViewer.DataLog log = new NGameDataLogViewer.DataLog();
                log.m_Log = "line " + i;
                NFrame.AddMessage(TPIMessage.AddOffLineLog, "test", "NO_ALL", 0, 0, log);
            }
            StandIn.Step(5);
            List<string> lines = Lines(feed);
            Assert.Equal(30, lines.Count);
            Assert.Equal("line 0", lines[0]);
            Assert.Equal("line 29", lines[29]);
        }
    }

    /// <summary>
    /// The line texts in the grid's child order, which is the order the feed shows them in.
    /// </summary>
    static List<string> Lines(TPUI_DataLogInfoWindow feed)
    {
        List<string> lines = new List<string>();
        foreach (TPUI_DataLogInfoToken t in feed.m_InfoRoot.GetComponentsInChildren<TPUI_DataLogInfoToken>())
        {
            lines.Add(t.m_Info.text);
        }
        return lines;
    }
}

/// <summary>
/// The city's windows as their prefabs hold them (views the Host does not build): objects, the fields the
/// code reads, inactive while being put together so Awake finds them complete.
/// </summary>
static class Views
{
    /// <summary>
    /// The UI root, its manager, the city camera, and the windows keyed by name.
    /// </summary>
    public class City
    {
        public GameObject Root;
        public TestUIManager Manager;
        public Camera CityCam;
        public Dictionary<string, GameObject> Windows = new Dictionary<string, GameObject>();
    }

    /// <summary>
    /// The garrison window, its tabs keyed by name, its pages, and the shared batch-buy window.
    /// </summary>
    public class Garrison
    {
        public TPWin_Garrision Window;
        public Dictionary<string, Toggle> Tabs = new Dictionary<string, Toggle>();
        public GarrisionSubWin_Building Building;
        public GarrisionSubWin_Work Work;
        public GarrisionSubWin_Construction Construction;
        public GarrisionSubWin_Store Store;
        public BuyMulitItemsWindow Batch;
    }

    /// <summary>
    /// A named object, parented only when a parent is given.
    /// </summary>
    public static GameObject Go(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        return go;
    }

    /// <summary>The city's UI root (inactive until Start): TestUIManager with its camera, one TestUIWindow per name.</summary>
    public static City BuildCity(params string[] windows)
    {
        // The root starts inactive, so the manager and windows do not wake until Start. The camera
        // is created unparented, outside the root.
        City c = new City();
        c.Root = Go("UIRoot", null);
        c.Root.SetActive(false);
        c.CityCam = Parts.Node<Camera>("CityCamera", null);
        foreach (string name in windows)
        {
            GameObject w = Go(name, c.Root.transform);
            w.AddComponent<TestUIWindow>().m_UIName = name;
            c.Windows[name] = w;
        }
        c.Manager = c.Root.AddComponent<TestUIManager>();
        c.Manager.m_DefaultWindowName = "MainCity";
        c.Manager.CityCam = c.CityCam;
        return c;
    }

    public static void Start(City c)
    {
        // Activating the root wakes the manager and windows; one step lets their start-up run.
        c.Root.SetActive(true);
        StandIn.Step();
    }

    /// <summary>A card grid: the layout manager with its rect.</summary>
    public static NIGridLayoutManager Grid(Transform parent)
    {
        GameObject go = Go("Grid", parent);
        go.SetActive(false);
        NIGridLayoutManager grid = go.AddComponent<NIGridLayoutManager>();
        // Adding a RectTransform replaces the object's Transform, hence the cast. ShowRect shares
        // the same rect.
        grid.GirdRect = (RectTransform)go.AddComponent<RectTransform>();
        grid.ShowRect = grid.GirdRect;
        go.SetActive(true);
        return grid;
    }

    /// <summary>A prefab asset; children are parented before their components are added.</summary>
    public static GameObject Prefab(string name)
    {
        // The LayoutElement is added to every prefab made through here.
        GameObject prefab = StandIn.NewPrefab(name);
        prefab.AddComponent<LayoutElement>();
        return prefab;
    }

    /// <summary>A formula card prefab: front node with its count text, cost panel with its text.</summary>
    public static T Card<T>(string name) where T : TPUI_BaseFormulaInfoCard
    {
        // The count text is parented under the front node before the card component is added, so
        // the card finds it already in place.
        GameObject prefab = Prefab(name);
        GameObject front = new GameObject("Front");
        front.transform.SetParent(prefab.transform);
        Parts.Part<Text>(front, "Text_Count");
        GameObject cost = new GameObject("Cost");
        cost.transform.SetParent(prefab.transform);
        T card = prefab.AddComponent<T>();
        card.m_FrountNode = front;
        card.m_CostCompont = cost;
        card.m_CostItemsInfo = cost.AddComponent<Text>();
        GameObject sign = new GameObject("NewSign");
        sign.transform.SetParent(prefab.transform);
        card.m_NewSign = sign;
        return card;
    }

    /// <summary>The garrison window with its five tabs and pages, in the window named UI_Garrison_Window.</summary>
    public static Garrison AddGarrison(City c)
    {
        Garrison g = new Garrison();
        GameObject win = c.Windows["UI_Garrison_Window"];
        GameObject tabs = Go("g_FunctionTab", win.transform);
        ToggleGroup group = tabs.AddComponent<ToggleGroup>();
        // Five tab toggles are created under one object. They are keyed by these exact names, and
        // tests look them up by them.
        foreach (string name in new string[] { "Btn_Buind", "Btn_Work", "Btn_HandCraft", "Btn_Shop", "Btn_Training" })
        {
            g.Tabs[name] = Parts.Node<Toggle>(name, tabs.transform);
        }

        // Each card page gets a template card tagged with the mark key it belongs to, along with a
        // grid for its cards.
        g.Building = Page<GarrisionSubWin_Building>(win, "g_Building");
        g.Building.m_FirstCard = Card<TPUI_BuildingFormulaInfoCard>("BuildingCard");
        g.Building.m_FirstCard.m_BelongWindow = "building";
        g.Building.m_CardsRoot = Grid(g.Building.transform);

        g.Work = Page<GarrisionSubWin_Work>(win, "g_Work");
        g.Work.mTxtTime = Parts.Part<Text>(g.Work.gameObject, "Txt_Time");
        g.Work.mTxtWorkerNum = Parts.Part<Text>(g.Work.gameObject, "Txt_WorkerNum");
        g.Work.mWorkerLayoutManager = Grid(g.Work.transform);
        g.Work.mOutputLayoutManager = Grid(g.Work.transform);
        GameObject worker = Prefab("WorkerItem");
        Text workerName = Parts.Part<Text>(worker, "Name");
        Text workerNum = Parts.Part<Text>(worker, "Num");
        g.Work.mWorkerModulePrefab = worker.AddComponent<Garrison_worker_Item>();
        g.Work.mWorkerModulePrefab.mWorkerName = workerName;
        g.Work.mWorkerModulePrefab.mWorkerNum = workerNum;
        GameObject output = Prefab("OutputItem");
        Text outName = Parts.Part<Text>(output, "Name");
        Text outChange = Parts.Part<Text>(output, "Change");
        g.Work.mOutputModulePrefab = output.AddComponent<Garrison_Output_Item>();
        g.Work.mOutputModulePrefab.mName = outName;
        g.Work.mOutputModulePrefab.mChange = outChange;

        g.Construction = Page<GarrisionSubWin_Construction>(win, "g_Construction");
        g.Construction.m_FirstCard = Card<TPUI_ConstructionFormulaInfoCard>("ConstructionCard");
        g.Construction.m_FirstCard.m_BelongWindow = "handcraft";
        g.Construction.m_CardsRoot = Grid(g.Construction.transform);

        g.Store = Page<GarrisionSubWin_Store>(win, "g_Store");
        g.Store.m_FirstCard = Card<TPUI_StoreFormulaInfoCard>("StoreCard");
        g.Store.m_FirstCard.m_BelongWindow = "shop";
        g.Store.m_CardsRoot = Grid(g.Store.transform);
        // The store and the tests share this one batch window.
        g.Batch = Parts.Node<BuyMulitItemsWindow>("BuyMulitItems", win.transform);
        g.Batch.m_CountNumber = Parts.Part<Text>(g.Batch.gameObject, "Count");
        g.Store.m_MulitItemWin = g.Batch;

        // The window component is added after all tabs and pages exist, since it may look them up
        // when it wakes. The lack-material window hangs under the UI root.
        g.Window = win.AddComponent<TPWin_Garrision>();
        c.Manager.m_LackMatWin = Parts.Node<TPI_LackMatWin>("UI_LackMat", c.Root.transform);
        return g;
    }

    static T Page<T>(GameObject win, string name) where T : GarrisionSubWin
    {
        // The page is named and given the same m_UIName.
        T page = Parts.Node<T>(name, win.transform);
        page.m_UIName = name;
        return page;
    }

    /// <summary>The shared notice dialog: its canvas holds title, text and yes/no (the UI manager gives canvases their camera).</summary>
    public static TPUI_NormalNotice_TypeB Notice()
    {
        // The NI object with a UI camera is created only if none exists. The notice's canvas needs
        // a camera, which the UI manager assigns.
        if (NI.Instance == null)
        {
            Parts.Node<NI>("UI", null).UICamera = Parts.Node<Camera>("UICamera", null);
        }
        GameObject go = Go("UI_Notice", null);
        go.SetActive(false);
        GameObject canvas = Go("Canvas", go.transform);
        canvas.AddComponent<NIWinCanvas>();
        TPUI_NormalNotice_TypeB notice = go.AddComponent<TPUI_NormalNotice_TypeB>();
        notice.m_Title = Parts.Part<Text>(canvas, "Title");
        notice.m_Desc = Parts.Part<Text>(canvas, "Desc");
        notice.m_YesButton = Go("Btn_Yes", canvas.transform);
        notice.m_NoButton = Go("Btn_NO", canvas.transform);
        go.SetActive(true);
        StandIn.Step(2);
        return notice;
    }

    public static bool Shown(TPUI_NormalNotice_TypeB notice)
    {
        // A notice counts as shown when its Canvas child is active, not its own object.
        return notice.transform.Find("Canvas").gameObject.activeSelf;
    }

    /// <summary>The recommended-bundle window with its card, in the window named UI_Recomend_Window.</summary>
    public static JW_Win_Recomend AddRecomend(City c)
    {
        GameObject win = c.Windows["UI_Recomend_Window"];
        // The card's texts, image, item grid and item template are all set before JW_Win_Recomend
        // is added, and the card and window are linked both ways.
        JW_Recomend_Card card = Parts.Node<JW_Recomend_Card>("Recomend_Card", win.transform);
        card.text_Title = Parts.Part<Text>(card.gameObject, "Title");
        card.text_Discount = Parts.Part<Text>(card.gameObject, "Discount");
        card.text_Price = Parts.Part<Text>(card.gameObject, "Price");
        card.text_Line = Parts.Part<Text>(card.gameObject, "Line");
        card.text_Cost = Parts.Part<Text>(card.gameObject, "Cost");
        card.image_Icon = Parts.Part<Image>(card.gameObject, "Icon");
        card.layout_Grid = Parts.Node<JW_Layout_Grid_Size>("Items", card.transform);
        card.layout_Grid.m_Layout_Grid = card.layout_Grid.gameObject.AddComponent<GridLayoutGroup>();
        card.layout_Grid.m_RectTransform = (RectTransform)card.layout_Grid.gameObject.AddComponent<RectTransform>();
        GameObject item = Prefab("Recomend_Item");
        Text title = Parts.Part<Text>(item, "Title");
        Text number = Parts.Part<Text>(item, "Number");
        Image icon = Parts.Part<Image>(item, "Icon");
        card.item_Pre = item.AddComponent<JW_Recomend_Item>();
        card.item_Pre.text_Title = title;
        card.item_Pre.text_Number = number;
        card.item_Pre.image_Icon = icon;
        JW_Win_Recomend recomend = win.AddComponent<JW_Win_Recomend>();
        recomend.testManager = c.Manager;
        recomend.recomed_Card = card;
        card.win_Recomend = recomend;
        return recomend;
    }

    /// <summary>The guide overlay: text, button text, the panel, the finger with its circle and four hands.</summary>
    public static JW_Win_Guide Guide()
    {
        // The panel starts hidden. Four hands are created in order, so index 3 is the last.
        GameObject go = Go("UI_Guide", null);
        go.SetActive(false);
        JW_Win_Guide guide = go.AddComponent<JW_Win_Guide>();
        guide.showObject = Go("Panel", go.transform);
        guide.showObject.SetActive(false);
        guide.text_Des = Parts.Part<Text>(guide.showObject, "Des");
        guide.text_But = Parts.Part<Text>(guide.showObject, "But");
        guide.show_Finger = Parts.Node<JW_Show_Finger>("Finger", null);
        guide.show_Finger.show_circle = Go("Circle", guide.show_Finger.transform);
        for (int i = 0; i < 4; i++)
        {
            guide.show_Finger.show_Finger_List.Add(Go("Hand" + i, guide.show_Finger.transform));
        }
        go.SetActive(true);
        return guide;
    }

    /// <summary>
    /// A guide step pairs a target object with a guide number.
    /// </summary>
    public static JW_Guide_Struct GuideStep(GameObject target, int index)
    {
        JW_Guide_Struct step = new JW_Guide_Struct();
        step.m_Object = target;
        step.m_Guide_Indext = index;
        return step;
    }

    public static void Click(Component c)
    {
        // Clicks the component's game object through HostProgram.
        HostProgram.Click(c.gameObject);
    }

    /// <summary>The cards a page shows now, by formula symbol.</summary>
    public static T ShownCard<T>(Component page, string symbol) where T : TPUI_BaseFormulaInfoCard
    {
        // Cards with no formula are skipped. Returns the first card whose symbol matches, or null
        // if the page shows none.
        foreach (T card in page.GetComponentsInChildren<T>())
        {
            if (card.m_Formula != null && card.m_Formula.m_Symbol.Original == symbol)
            {
                return card;
            }
        }
        return null;
    }
}
