using System;
using SELSATIX.U3D.Frame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Hex map jobs: exploration and map events.</summary>
public class HexMapJobTests
{
    const string Hero = "h_warrior1a";
    const string Bread = "material_2_1";
    const string MapKey = NSavingManager.SavingKey + "chapter1_Map2D";

    [Fact]
    public void TheMapIsBuiltFoggedAndTheHeroWalksOnBreadUntilAnEvent()
    {
        using (GameBoot boot = ExpeditionJobTests.Start("h13p28"))
        {
            NRole role = NFrame.Account.Role;
            role.AddSaveData(Hero, 1);
            role.AddSaveData(Bread, 4);
            role.RewardProperty("IPT_MOVECOST", 50);
            ExpeditionJobTests.Depart(4);
            WorldScene w = Scenes.World;
            NHexagonMapHero hero = w.HexagonMap.CurPlayer;

            // side_length 5: 9 columns of 5 cells, the hero at the centre, fog cleared 3 rings round it.
            Assert.Equal(45, w.DataController.GetGridNum);
            Assert.Equal("4:2", w.DataController.m_MapCenter.Key);
            Assert.Equal("4:2", hero.Key);
            Assert.Equal(12, w.DataController.GetFogGirdNum);
            Assert.Equal(10, w.DataController.EventGirdDic.Count);
            Assert.Equal(50, hero.MovePower);
            Assert.Equal(1, hero.DetectionRange);
            Assert.Contains("p_home", PlayerPrefs.GetString(MapKey));
            Assert.Equal(1, NGameDataCollector.GetLogData("MAP_CREATE", "chapter1"));
            TPIWin_ControlHexagonMap hud = ExpeditionJobTests.BuildMapHud();
            StandIn.Step(3);
            Assert.Equal("73%", hud.ExpenditionRate.text);

            // Four steps east: the first leaves the home tile (an event tile, so free), the other three
            // use half a bread each; view range 1 clears the last column's cells.
            ExpeditionJobTests.MessageLog msgs = new ExpeditionJobTests.MessageLog(61011, 11770);
            UnityEngine.Random.seed = 1;
            Walk("8:1");
            Assert.Equal("8:1", hero.Key);
            Assert.Equal(3, role.RoleExpeditionTeamPacket.m_Items[Bread].Count);
            Assert.Equal(9, w.DataController.GetFogGirdNum);
            Assert.False(w.DataController.FogGirdDic.ContainsKey("8:0"));
            Assert.Equal(0.04f, hero.BattleRatio, 3);
            Assert.Equal("80%", hud.ExpenditionRate.text);
            Assert.Equal("3", hud.BreadNum.text);
            Assert.Equal(8, NFrame.Account.m_CurData.AtSceneX);
            Assert.Empty(msgs.Got);

            // The HUD's bag and team buttons list the pack and the team.
            hud.Bag = BagWindow();
            hud.TakeHeros = TeamWindow();
            hud.OnBtn_BagClick();
            hud.OnBtn_TeamClick();
            TPI_ItemRToken packed = Open<TPIWin_MapBagWindow>().GetComponentInChildren<TPI_ItemRToken>();
            Assert.Equal(Bread, packed.m_ItemSymbol);
            Assert.Equal("3", packed.ItemNum.text);
            Assert.Equal(Hero, Open<TPIWin_MapTakeHeroWindow>().GetComponentInChildren<TPI_HeroToken>().m_CurItemSymbol);

            // The shop tile stops the hero and sends 61011 with its type; the map takes no clicks until
            // the event ends.
            Walk("6:2");
            Assert.Equal("6:2", hero.Key);
            Assert.Equal(new[] { 61011 }, msgs.Got.ToArray());
            Assert.Equal((int)NHexagonMapData.emPointTpye.PT_SHOP, msgs.L[0]);
            Assert.False(w.HexagonMap.IsCanControl);
            w.DataController["5:2"].OnMapGirdClicked();
            Assert.False(hero.IsMove);
        }
    }

    [Fact]
    public void RandomBattleOutOfBreadDeadReturnAndTheSavedMapOnTheNextTrip()
    {
        using (GameBoot boot = ExpeditionJobTests.Start("h13p28b"))
        {
            NRole role = NFrame.Account.Role;
            role.AddSaveData(Hero, 2);
            role.AddSaveData(Bread, 4);
            ExpeditionJobTests.Depart(3);
            WorldScene w = Scenes.World;
            NHexagonMapHero hero = w.HexagonMap.CurPlayer;
            ExpeditionJobTests.MessageLog msgs = new ExpeditionJobTests.MessageLog(61011, 11770, 61008);

            // The last bread goes on the fourth step: 11770 and the walk stops.
            UnityEngine.Random.seed = 1;
            Walk("8:1");
            Assert.False(role.RoleExpeditionTeamPacket.m_Items.ContainsKey(Bread));
            Assert.Equal(new[] { 11770 }, msgs.Got.ToArray());

            // Once the random battle chance beats the draw, a step sends 61011 for "prandombattle".
            hero.BattleRatio = 1f;
            Walk("8:2");
            Assert.Equal((int)NHexagonMapData.emPointTpye.PT_RANDOMBATTLE, msgs.L[msgs.Got.IndexOf(61011)]);
            Assert.False(w.HexagonMap.IsCanControl);
            // The battle won, the map gets "9:1": control back, the chance starts again from 0.
            TPWorldGameManager.EnterWorldMap("9:1");
            Assert.True(w.HexagonMap.IsCanControl);
            Assert.Equal(0f, hero.BattleRatio);
            StandIn.RunUntil(() => !NFrame.SceneManager.m_ChangingScene, 500);

            // Without bread every step ends the walk with 11770; the fourth sends 61008: the team is dead
            // and goes home (back type 2).
            Walk("7:1");
            Walk("6:1");
            Assert.Equal("6:1", hero.Key);
            Walk("5:1");
            Parts.WaitForScene("sc_MainCity");
            Assert.Contains(61008, msgs.Got);
            Assert.Equal(2, role.m_BackType);
            Assert.Equal(1, role.GetDeadHeroCount(Hero));
            Assert.Equal(1, role.CheckDataInSave(Hero));
            Assert.Equal(0, role.RoleExpeditionTeamPacket.CurrentTakeMemberNum);

            // The next trip reads the saved map: the fog cleared last time stays cleared.
            string saved = PlayerPrefs.GetString(MapKey);
            ExpeditionJobTests.Depart(1);
            Assert.Equal(8, Scenes.World.DataController.GetFogGirdNum);
            Assert.Equal(45, Scenes.World.DataController.GetGridNum);
            Assert.Equal("4:2", Scenes.World.HexagonMap.CurPlayer.Key);
            Assert.Equal(saved, PlayerPrefs.GetString(MapKey));
        }
    }

    [Fact]
    public void DoorAndVoidPortalTakeTheKeyAndTheChestIsPickedUp()
    {
        using (GameBoot boot = ExpeditionJobTests.Start("h13p29"))
        {
            NRole role = NFrame.Account.Role;
            role.AddSaveData(Hero, 1);
            role.AddSaveData(Bread, 5);
            role.AddSaveData("door_key", 2);
            ExpeditionJobTests.Depart(5, "door_key", "door_key");
            WorldScene w = Scenes.World;
            BuildMapWindows();

            UnityEngine.Random.seed = 1;
            Walk("4:0");
            TPIWin_DialogHexMapWindow door = Open<TPIWin_DialogHexMapWindow>();
            Assert.StartsWith("需要 ", door.PropText.text);
            door.OnBtn_OKClick(null);
            Assert.Equal(1, role.RoleExpeditionTeamPacket.m_Items["door_key"].Count);
            StandIn.Step(5);

            // 61012 "1:1": the tile becomes its changeto point (the chest) and fires again.
            TPIWin_DialogHexMapWindow chest = Open<TPIWin_DialogHexMapWindow>();
            NHexagonMapEventGrid tile = w.DataController.EventGirdDic["4:0"];
            Assert.Equal("p_chest", tile.point_Symbol);
            chest.OnBtn_OKClick(null);

            // New account, no gold: collecting all puts the chest's 20 into the warehouse.
            TPIWin_GetResourcesWindow pick = Open<TPIWin_GetResourcesWindow>();
            Assert.Equal(20, pick.ResItems["gold"].m_Num);
            pick.OnBtn_CollectionALLClick(null);
            Assert.Equal(20, role.CheckDataInSave("gold"));
            pick.OnBtn_CloseClick(null);
            StandIn.Step(5);
            Assert.False(tile.isActive);
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.75f), tile.Render.color);
            Assert.True(w.HexagonMap.IsCanControl);
            Assert.Contains("4,0,0,p_chest", PlayerPrefs.GetString(MapKey));

            // The void portal takes the other key and loads its chapter's scene (sc_void_000).
            Walk("5:0");
            TPIWin_DialogHexMapWindow portal = Open<TPIWin_DialogHexMapWindow>();
            portal.OnBtn_OKClick(null);
            Assert.False(role.RoleExpeditionTeamPacket.m_Items.ContainsKey("door_key"));
            Parts.WaitForScene("sc_void_000");
        }
    }

    [Fact]
    public void DoorWithoutKeyInnShopAndArena()
    {
        using (GameBoot boot = ExpeditionJobTests.Start("h13p29b"))
        {
            NRole role = NFrame.Account.Role;
            role.AddSaveData(Hero, 1);
            role.AddSaveData(Bread, 10);
            role.AddSaveData("gold", 105);
            ExpeditionJobTests.Depart(10);
            WorldScene w = Scenes.World;
            BuildMapWindows();
            UnityEngine.Random.seed = 1;

            // No key: OK leaves the dialog open; NO closes it and gives the map back.
            Walk("4:0");
            TPIWin_DialogHexMapWindow door = Open<TPIWin_DialogHexMapWindow>();
            door.OnBtn_OKClick(null);
            StandIn.Step(5);
            Assert.True(door != null);
            Assert.False(w.HexagonMap.IsCanControl);
            door.OnBtn_NOClick(null);
            StandIn.Step(5);
            Assert.True(door == null);
            Assert.True(w.HexagonMap.IsCanControl);

            // The inn sells the hero of its record for the hero formula's cost; the stock is then gone.
            Walk("2:1");
            Open<TPIWin_DialogHexMapWindow>().OnBtn_OKClick(null);
            TPIWin_INNWindow inn = Open<TPIWin_INNWindow>();
            TPI_HeroToken token = inn.GetComponentInChildren<TPI_HeroToken>();
            Assert.Equal("h_rogue1a", token.m_CurItemSymbol);
            HostProgram.Click(token.Control.gameObject);
            StandIn.Step(2);
            Assert.Equal(1, role.CheckDataInSave("h_rogue1a"));
            Assert.Equal(5, role.CheckDataInSave("gold"));
            Assert.Empty(NHexagonMapManager.Instance.MapPointRecord["p_inn"].RecordInfoList);
            inn.OnBtn_CloseClick(null);
            StandIn.Step(5);
            Assert.True(w.HexagonMap.IsCanControl);

            // Opening the shop gives no gold; it sells bread into the pack for 5 gold.
            Walk("4:1");
            Walk("6:2");
            Open<TPIWin_DialogHexMapWindow>().OnBtn_OKClick(null);
            TPIWin_MapShopWindow shop = Open<TPIWin_MapShopWindow>();
            Assert.Equal(5, role.CheckDataInSave("gold"));
            int bread = role.RoleExpeditionTeamPacket.m_Items[Bread].Count;
            TPI_ItemToken item = Array.Find(shop.GetComponentsInChildren<TPI_ItemToken>(), t => t.m_CurItemSymbol == Bread);
            HostProgram.Click(item.ItemControl.gameObject);
            Assert.Equal(0, role.CheckDataInSave("gold"));
            Assert.Equal(bread + 1, role.RoleExpeditionTeamPacket.m_Items[Bread].Count);
            shop.OnBtn_CloseClick(null);
            StandIn.Step(5);

            // The arena's saved time is never written, so it always says it opens in 181 minutes and
            // OK starts nothing.
            Walk("6:3");
            TPIWin_DialogHexMapWindow arena = Open<TPIWin_DialogHexMapWindow>();
            Assert.EndsWith("还有181分钟开放", arena.Description.text);
            arena.OnBtn_OKClick(null);
            StandIn.Step(5);
            Assert.True(arena != null);
            Assert.False(NFrame.SceneManager.m_ChangingScene);
        }
    }

    [Fact]
    public void ChapterGoalPortalAndTheHomeTile()
    {
        using (GameBoot boot = ExpeditionJobTests.Start("h13p29c"))
        {
            NRole role = NFrame.Account.Role;
            role.AddSaveData(Hero, 1);
            role.AddSaveData(Bread, 5);
            ExpeditionJobTests.Depart(5);
            WorldScene w = Scenes.World;
            BuildMapWindows();

            // A loot goal (nothing in the source sends it; the event manager's sender is called):
            // the second button opens the pick-up window, closing it ends the goal.
            w.EventManager.EventChapterGoal(w.HexagonMap.ChapterGoalDataDic["goal_2"]);
            TPIWin_ChapterGoal goal = Open<TPIWin_ChapterGoal>();
            Assert.Equal(SELSATIX.U3D.Utilities.NLocalize.Text("GoalTitle_goal_2"), goal.Title.text);
            goal.OnBtn_2Click(null);
            TPIWin_GetResourcesWindow pick = Open<TPIWin_GetResourcesWindow>();
            pick.OnBtn_CollectionALLClick(null);
            Assert.Equal(50, role.CheckDataInSave("gold"));
            pick.OnBtn_CloseClick(null);
            StandIn.Step(5);
            Assert.True(w.HexagonMap.IsCanControl);

            // Walking off and back onto the home tile ends the trip (back type 0).
            UnityEngine.Random.seed = 1;
            Walk("5:2");
            Walk("4:2");
            Parts.WaitForScene("sc_MainCity");
            Assert.Equal(0, role.m_BackType);
            Assert.Equal(5, role.CheckDataInSave(Bread));

            // The portal lists the other chapters; its token moves the team there. The team and its bread
            // stayed packed from the last trip.
            ExpeditionJobTests.Depart(0);
            w = Scenes.World;
            BuildMapWindows();
            ExpeditionJobTests.MessageLog msgs = new ExpeditionJobTests.MessageLog(80002);
            w.DataController.EventGirdDic["8:4"].OnMapEventTriger(1);
            TPIWin_PortalWindow portal = Open<TPIWin_PortalWindow>();
            Assert.Equal(new[] { "chapter2" }, portal.ChapterList.ConvertAll(c => c.chapter_symbol).ToArray());
            Assert.Equal(2, NFrame.Account.m_CurData.UserMaxLevel);
            Assert.Contains(80002, msgs.Got);
            HostProgram.Click(portal.GetComponentInChildren<TPI_ChapterToken>().Button.gameObject);
            Assert.True(StandIn.RunUntil(() => Scenes.World != w && !NFrame.SceneManager.m_ChangingScene
                && Scenes.World.HexagonMap.CurState == NHexagonMapData.HexagonMapState.msReady, 3000), "chapter2 did not load");
            Assert.Equal("chapter2", Scenes.World.HexagonMap.SelectCurChapterSymbol);
            Assert.Equal("chapter1", NFrame.Account.m_CurData.LastAtSceneSymbol);
            Assert.Equal(15, Scenes.World.DataController.GetGridNum);
        }
    }

    // ---- walking and the windows the map opens ----

    /// <summary>A click on a cell (what TPI_MapInput does on a hit), then frames until the hero stands.</summary>
    static void Walk(string target)
    {
        NHexagonMapHero hero = Scenes.World.HexagonMap.CurPlayer;
        Scenes.World.DataController[target].OnMapGirdClicked();
        Assert.True(StandIn.RunUntil(() => !hero.IsMove, 600), "the hero did not stop");
        StandIn.Step(5);
    }

    /// <summary>The window the map's hub has opened.</summary>
    static T Open<T>() where T : Component
    {
        T win = null;
        Assert.True(StandIn.RunUntil(() => (win = UnityEngine.Object.FindObjectOfType<T>()) != null, 20), typeof(T).Name + " did not open");
        return win;
    }

    /// <summary>The map's window hub with the window prefabs it clones.</summary>
    static TPIWin_HexgonWorldMap BuildMapWindows()
    {
        GameObject canvas = new GameObject("UI_WorldCanvas");
        TPIWin_HexgonWorldMap hub = Parts.Child(canvas, "UI_HexgonWorldMap").AddComponent<TPIWin_HexgonWorldMap>();
        hub.DialogWindow = Dialog();
        hub.ShopWindow = Shop();
        hub.INNWindow = Inn();
        hub.ResourcsWindow = Pick();
        hub.ProtalWindow = Portal();
        hub.GoalWindow = Goal();
        StandIn.Step(2);
        return hub;
    }

    static TPIWin_DialogHexMapWindow Dialog()
    {
        GameObject go = StandIn.NewPrefab("UI_DialogHexMap");
        Text desc = Parts.Label(go, "Description");
        Text name = Parts.Label(go, "Name");
        GameObject node = Parts.Child(go, "PropNode");
        RectTransform nodeRect = node.AddComponent<RectTransform>();
        Image prop = Parts.Child(node, "Prop").AddComponent<Image>();
        Text propText = Parts.Label(node, "PropText");
        TPIWin_DialogHexMapWindow d = go.AddComponent<TPIWin_DialogHexMapWindow>();
        d.Description = desc;
        d.Name = name;
        d.PropNode = nodeRect;
        d.prop = prop;
        d.PropText = propText;
        return d;
    }

    static TPIWin_MapShopWindow Shop()
    {
        GameObject go = StandIn.NewPrefab("UI_MapShop");
        Text title = Parts.Label(go, "Title");
        NIGridLayoutManager grid = Grid(go);
        TPIWin_MapShopWindow w = go.AddComponent<TPIWin_MapShopWindow>();
        w.WinowName = title;
        w.LayoutManager = grid;
        GameObject t = Token("ItemToken");
        TPI_ItemToken token = t.AddComponent<TPI_ItemToken>();
        token.ItemControl = t.GetComponentInChildren<Button>();
        token.Name = Text(t, "Name");
        token.Cost = Text(t, "Cost");
        token.ItemNum = Text(t, "Num");
        w.TokenPrefab = token;
        return w;
    }

    static TPIWin_INNWindow Inn()
    {
        GameObject go = StandIn.NewPrefab("UI_MapInn");
        Text title = Parts.Label(go, "Title");
        NIGridLayoutManager grid = Grid(go);
        TPIWin_INNWindow w = go.AddComponent<TPIWin_INNWindow>();
        w.WinowName = title;
        w.LayoutManager = grid;
        GameObject t = Token("HeroToken");
        TPI_HeroToken token = t.AddComponent<TPI_HeroToken>();
        token.Control = t.GetComponentInChildren<Button>();
        token.Name = Text(t, "Name");
        token.Cost = Text(t, "Cost");
        token.ItemNum = Text(t, "Num");
        w.TokenPrefab = token;
        return w;
    }

    static TPIWin_GetResourcesWindow Pick()
    {
        GameObject go = StandIn.NewPrefab("UI_GetResources");
        Text capacity = Parts.Label(go, "Capacity");
        NIGridLayoutManager packet = Grid(go);
        NIGridLayoutManager res = Grid(go);
        TPIWin_GetResourcesWindow w = go.AddComponent<TPIWin_GetResourcesWindow>();
        w.PacketCapacity = capacity;
        w.PacketLayoutManager = packet;
        w.ResourcesLayoutManager = res;
        GameObject t = Token("ItemRToken");
        TPI_ItemRToken token = t.AddComponent<TPI_ItemRToken>();
        token.Control = t.GetComponentInChildren<Button>();
        token.Name = Text(t, "Name");
        token.ItemNum = Text(t, "Num");
        w.ItemGetItemPrefab = token;
        return w;
    }

    static TPIWin_MapBagWindow BagWindow()
    {
        GameObject go = StandIn.NewPrefab("UI_MapBag");
        NIGridLayoutManager grid = Grid(go);
        TPIWin_MapBagWindow w = go.AddComponent<TPIWin_MapBagWindow>();
        w.LayoutManager = grid;
        w.ItemPrefab = Pick().ItemGetItemPrefab;
        return w;
    }

    static TPIWin_MapTakeHeroWindow TeamWindow()
    {
        GameObject go = StandIn.NewPrefab("UI_MapTeam");
        NIGridLayoutManager grid = Grid(go);
        TPIWin_MapTakeHeroWindow w = go.AddComponent<TPIWin_MapTakeHeroWindow>();
        w.LayoutManager = grid;
        w.TokenPrefab = Inn().TokenPrefab;
        return w;
    }

    static TPIWin_PortalWindow Portal()
    {
        GameObject go = StandIn.NewPrefab("UI_Portal");
        NIGridLayoutManager grid = Grid(go);
        TPIWin_PortalWindow w = go.AddComponent<TPIWin_PortalWindow>();
        w.LayoutManager = grid;
        GameObject t = Token("ChapterToken");
        TPI_ChapterToken token = t.AddComponent<TPI_ChapterToken>();
        token.Button = t.GetComponentInChildren<Button>();
        token.ChapterName = Text(t, "Name");
        w.ChapterPrefab = token;
        return w;
    }

    static TPIWin_ChapterGoal Goal()
    {
        GameObject go = StandIn.NewPrefab("UI_ChapterGoal");
        Text title = Parts.Label(go, "Title");
        Text desc = Parts.Label(go, "Desc");
        TPIWin_ChapterGoal w = go.AddComponent<TPIWin_ChapterGoal>();
        w.Title = title;
        w.desc = desc;
        return w;
    }

    /// <summary>A token prefab: layout element, button, name, cost and count texts.</summary>
    static GameObject Token(string name)
    {
        GameObject go = StandIn.NewPrefab(name);
        go.AddComponent<LayoutElement>();
        Parts.Child(go, "Btn").AddComponent<Button>();
        Parts.Label(go, "Name");
        Parts.Label(go, "Cost");
        Parts.Label(go, "Num");
        return go;
    }

    static Text Text(GameObject go, string name)
    {
        return go.transform.Find(name).GetComponent<Text>();
    }

    static NIGridLayoutManager Grid(GameObject parent)
    {
        GameObject go = Parts.Child(parent, "Grid");
        NIGridLayoutManager grid = go.AddComponent<NIGridLayoutManager>();
        grid.GirdRect = grid.ShowRect = go.AddComponent<RectTransform>();
        return grid;
    }
}
