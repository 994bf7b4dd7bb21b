/*
 * Builds, shows and saves a hexagonal map made of terrain cells, fog cells and event cells for the
 * selected chapter. CreatMap registers with the saving manager, prepares the dictionaries and asks
 * for a read. ReadDataToTable then starts either a fresh build or a restore from the saved table.
 * A fresh build (CreatMapAsny) fogs every cell and places events from a downloaded or bundled
 * table. A restore (ReadyMapDataAndCreat) rebuilds cells from saved rows. The three dictionaries
 * share the "x:y" key, so a cell, its fog and its event are matched by coordinate. When a hero
 * moves, UpMapDate reveals an area ring by ring, lifts fog, updates lighting and fires events or
 * random fights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;
using SELSATIX;
using UnityEngine.UI;

public class NHexagonMapDataController : NSaveBaseData{

    public NHexagonMapManager MapManager;
    public NHexagonMapEventManager EventManager;
    /// <summary>
    /// Center cell, looked up once a build finishes; its local position sets the side bounds and
    /// the root-node offsets.
    /// </summary>
    public NMapGrid m_MapCenter = null;

    /// <summary>
    /// Set by both build paths from the chapter side length; CheckAndCloseFog compares the hero's
    /// cell with CenterX and CenterY.
    /// </summary>
    [SerializeField]
    protected int CenterX;
    [SerializeField]
    protected int CenterY;
    /// <summary>
    /// One PlayerPrefs key for whatever chapter is selected, unlike SaveKey, which includes the
    /// chapter symbol.
    /// </summary>
    private string GoalSaveKey = "ChapterGoalData";

    //地圖格子鍵值為x:y
    public Dictionary<string, NHexagonMapGrid> MapGridDic;

    //需要處理戰争迷雾的表
    public Dictionary<string,NHexagonMapFogOfWarGrid> FogGirdDic;
    //地圖的事件字典
    public Dictionary<string, NHexagonMapEventGrid> EventGirdDic;
    //地圖剩餘未達成的地図事件
    public Dictionary<string, NHexagonMapData.ChapterGoalData> HaveGoalEventDic;
    
    //集体创建格子的时间（异步），如果正在创建就直接返回
    protected bool Creating = false;
    //框異步加载方式创建完毕标识
    public bool m_Success = false;

    /// <summary>
    /// Read by CreatMapNode for every position, so both build paths compute it before creating any
    /// cell.
    /// </summary>
    private float HexagonSideLength;
    private int MapHeightCellNum; //一列地图中格子数量


    public Sprite SpriteDate; //用于计算当前的格子周长

    /// <summary>
    /// Parents for the three cell kinds; a finished build shifts all three by minus the center
    /// position.
    /// </summary>
    public Transform MapGirdRNode;
    public Transform FogGridRNode;
    public Transform EventRNode;

    public NHexagonMapGrid MapGridPrefab;
    public NHexagonMapFogOfWarGrid FogGridPrefab;
    public NHexagonMapEventGrid EventGridPrefab;



    /// <summary>
    /// Returns 0 instead of failing before CreatMap has made the dictionary.
    /// </summary>
    public int GetGridNum
    {
        get
        {
            if (MapGridDic == null)
                return 0;
            return MapGridDic.Count;
        }
    }

    public int GetFogGirdNum
    {
        get
        {
            if (FogGirdDic == null)
                return 0;
            return FogGirdDic.Count;
        }
    }

    private List<NHexagonMapData.EventData> EventDefaualList = null;

    /// <summary>
    /// Returns null for an unknown key or before the dictionaries exist, instead of throwing.
    /// </summary>
    public NHexagonMapGrid this[string Key]
    {
        get
        {
            if (MapGridDic == null)
                return null;
            if (!MapGridDic.ContainsKey(Key))
                return null;
            return MapGridDic[Key];
        }
    }

    /// <summary>
    /// Taken from the center cell's local position: Up and Right are its y and x, and Down and Left
    /// are their negatives. For example, a center at (4.5, 3.46) gives Left -4.5, Right 4.5, Down
    /// -3.46 and Up 3.46.
    /// </summary>
    public float UpSideCoord;
    public float DownSideCoord;
    public float LeftSideCoord;
    public float RightSideCoord;

    //最後一次是從存值還讀取出的方式創建
    public void CreatMap()
    {
        // Registration runs before the Creating check, so a call made during a build still
        // registers.
        if (NSavingManager.Instance != null)
        {
            NSavingManager.Instance.ResgisterSaveInterface(this);
        }

        // Creating is set only by CreatMapAsny, so this guard stops a second read only after a
        // fresh build has started.
        if (Creating)
            return;

        // Dictionaries are made only when missing, so entries from earlier calls are kept.
        if (MapGridDic == null)
            MapGridDic = new Dictionary<string, NHexagonMapGrid>();

        if (FogGirdDic == null)
            FogGirdDic = new Dictionary<string, NHexagonMapFogOfWarGrid>();

        if (EventGirdDic == null)
            EventGirdDic = new Dictionary<string, NHexagonMapEventGrid>();

        if (HaveGoalEventDic == null)
            HaveGoalEventDic = new Dictionary<string, NHexagonMapData.ChapterGoalData>();

        if (NSavingManager.Instance != null)
        {
            // The read comes last because both build paths started from ReadDataToTable add to the
            // dictionaries made above.
            NSavingManager.Instance.Read(this);
        }
    }

    //創建地圖格子(N型排列）
    private IEnumerator CreatMapAsny()
    {
        Creating = true;
        //MapGrid物件池創建物件

        if (MapManager == null)
            yield break;

        // Indexed directly, so an unknown chapter symbol throws KeyNotFoundException.
        NHexagonMapData.ChapterInfo info = MapManager.CharpterInfoDic[MapManager.SelectCurChapterSymbol];

        MapHeightCellNum = info.side_length;

        // Only the sprite's rect width is used: a width of 200 gives (200 / 2) / 100 = 1.0.
        HexagonSideLength = ((SpriteDate.rect.width / 2) / 100);

        int xLNum = 0;
        // With side_length 4 there are 7 columns, CenterX 3 and CenterY 4/2-1 = 1. With
        // side_length 5 there are 9 columns, CenterX 4 and CenterY 2.
        xLNum = MapHeightCellNum * 2 - 1;
        //從中心點開始創建地圖格子
        CenterX = xLNum / 2;
        if (MapHeightCellNum % 2 == 0)
        {//偶數情況
            CenterY = MapHeightCellNum / 2 - 1;
        }
        else
        {//奇數情況
            CenterY = MapHeightCellNum / 2;
        }

        // Every position first gets a fogged terrain cell and no event, so the whole map starts
        // hidden. The loop waits one frame after each column.
        for (int i = 0; i < xLNum; i++)
        {
            for (int j = 0; j < MapHeightCellNum; j++)
            {
                CreatMapNode(i, j, true, null, string.Empty);
            }
            yield return 0;
        }

        // Random.RandomRange with ints excludes the upper bound, so with random_num 3 the ids
        // drawn are 0, 1 or 2.
        int max = info.random_num; //上限不包含在随机结果内
        // A negative count becomes 0 before the draw.
        if (max < 0)
            max = 0;
        int RandomID = UnityEngine.Random.RandomRange(0, max);

        // Name is both the key looked up in WebDownloadDic and the suffix of the bundled resource
        // path.
        string Name = info.chapter_symbol + MapManager.RandomInfoPath + RandomID;

        string TablePath = MapManager.RootPath + Name;

        // Waits one frame at a time until the resource manager exists and reports ready, because
        // its download table and version are read next.
        while (NFrame.ResourceManager == null)
        {
            yield return 0;
        }

        while (!NFrame.ResourceManager.IsReady)
        {
            yield return 0;
        }

        if (NFrame.ResourceManager.WebDownloadDic != null && NFrame.ResourceManager.WebDownloadDic.ContainsKey(Name))
        {
            Dictionary<string, NWebSetingData> tmpD = NFrame.ResourceManager.WebDownloadDic;
            // Cached by the resource manager's version, so the same version is not downloaded
            // again.
            WWW www = WWW.LoadFromCacheOrDownload(tmpD[Name].URL, NFrame.ResourceManager.GetVersion);

            // Yielding the WWW waits for the download; the isDone loop after it only repeats that
            // check.
            yield return www;

            while (!www.isDone)
            {
                yield return 0;
            }


            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                //網路下載成功
                TextAsset Text = www.assetBundle.mainAsset as TextAsset;
                ReadCreatMapDataFromFile(Text);
                // Unload(false) frees the bundle while keeping the text asset already parsed.
                www.assetBundle.Unload(false);
            }
            else
            {
                //網路下載失敗，讀本地
                var IENR = LocalRead(TablePath);
                // A failed download falls back to the bundled table: LocalRead is pumped one frame
                // per step, and its last item is the finished request read through Current.
                while (IENR.MoveNext())
                {
                    yield return 0;
                }

                TextAsset Text = IENR.Current.asset as TextAsset;
                ReadCreatMapDataFromFile(Text);
            }

        }
        else
        {

            var IENR = LocalRead(TablePath);
            while (IENR.MoveNext())
            {
                yield return 0;
            }

            TextAsset Text = IENR.Current.asset as TextAsset;
            ReadCreatMapDataFromFile(Text);
        }

        //趁讀取數據時讀取  任務目標的初始設定
        string[] goalMessages = info.chapter_goal.Split(';');
        // Keeps only goal symbols that are known to MapManager and not already stored. For
        // example, "g1;g2;g9" with g9 unknown adds g1 and g2.
        foreach(string goalKey in goalMessages)
        {
            if (HaveGoalEventDic != null && !HaveGoalEventDic.ContainsKey(goalKey) && MapManager != null && MapManager.ChapterGoalDataDic != null && MapManager.ChapterGoalDataDic.ContainsKey(goalKey))
            {
                HaveGoalEventDic.Add(goalKey, MapManager.ChapterGoalDataDic[goalKey]);
            }
        }

        // Same "x:y" key form that the cells use for their dictionary entries.
        string CenterKey = CenterX.ToString() + ":" + CenterY.ToString();
        if (MapGridDic.ContainsKey(CenterKey))
            m_MapCenter = MapGridDic[CenterKey];

        float X = m_MapCenter.transform.localPosition.x;
        float Y = m_MapCenter.transform.localPosition.y;
        UpSideCoord = Y;
        DownSideCoord = -Y;
        LeftSideCoord = -X;
        RightSideCoord = X;

        // Moving every root by minus the center position puts the center cell at the roots' shared
        // parent origin.
        MapGirdRNode.localPosition = new Vector3(-X, -Y);
        FogGridRNode.localPosition = new Vector3(-X, -Y);
        EventRNode.localPosition = new Vector3(-X, -Y);

        if (NSavingManager.Instance != null)
        {
            // Saved right after a fresh build, so the randomly chosen layout is stored at once.
            NSavingManager.Instance.Save(this);
        }

        // Set last, after the center, bounds and save are done.
        m_Success = true;

        NGameDataCollector.AddLog("MAP_CREATE", info.chapter_symbol, 1);
    }

    /// <summary>
    /// Yields null while Resources.LoadAsync runs, then yields the request itself as the final
    /// item.
    /// </summary>
    public IEnumerator<ResourceRequest> LocalRead(string Path)
    {
        ResourceRequest quset = Resources.LoadAsync(Path);
        while (!quset.isDone)
        {
            yield return null;
        }
        yield return quset;
    }

    /// <summary>
    /// Each row becomes an EventData. Because Info is passed, CreatMapNode makes only a hidden
    /// event cell at that position. A null asset creates nothing.
    /// </summary>
    public void ReadCreatMapDataFromFile(TextAsset TextData)
    {
        if (TextData != null)
        {
            //搭配读取的数据进行创建
            NLTable table = new NLTable(TextData.text, '\n');
            foreach (NTRow row in table.Rows)
            {
                NLIni Ini = row.ToIni();
                NHexagonMapData.EventData data = NLSerialer.DeSerial<NHexagonMapData.EventData>(Ini);
                CreatMapNode(data.x, data.y, true, data, string.Empty);
            }
        }
    }

    /// <summary>
    /// Builds a table with one row per stored goal, or returns an empty string when there is no
    /// goal dictionary.
    /// </summary>
    public string ChapterGoalDataToString()
    {
        if (HaveGoalEventDic != null)
        {
            // CharSplit is a static separator shared by every NLTable, so it is forced to ','
            // before this table is built.
            if (!NLTable.CharSplit.Equals(','))
                NLTable.CharSplit = ',';

            NLTable table = new NLTable();
            table.AddColumn("symbol");
            table.AddColumn("percent");
            table.AddColumn("monster");
            table.AddColumn("loot");
            table.AddColumn("title");
            table.AddColumn("desc");
            table.AddColumn("button_1");
            table.AddColumn("button_2");
            foreach(NHexagonMapData.ChapterGoalData goalData in HaveGoalEventDic.Values)
            {
                // Values are listed in the same order as the columns added above.
                NTRow row = new NTRow(table, new string[] { goalData.symbol, goalData.percent.ToString(), goalData.monster, goalData.loot, goalData.title, goalData.desc, goalData.button_1, goalData.button_2 });
                table.Rows.Add(row);
            }
            return table.ToString();
        }
        return string.Empty;
    }

    /// <summary>
    /// Stores all goals as one table string in PlayerPrefs under GoalSaveKey.
    /// </summary>
    public void SaveGoalData()
    {
        string result = ChapterGoalDataToString();
        PlayerPrefs.SetString(GoalSaveKey, result);
    }

    /// <summary>
    /// Parses the goal table saved by SaveGoalData into HaveGoalEventDic; nothing stored yields the
    /// empty default. Dictionary.Add throws if a symbol is already present.
    /// </summary>
    public void ReadGoalData()
    {
        string Return = PlayerPrefs.GetString(GoalSaveKey, string.Empty);
        if (!NLTable.CharSplit.Equals(','))
            NLTable.CharSplit = ',';
        NLTable table = new NLTable(Return, '\n');
        if (HaveGoalEventDic == null)
            HaveGoalEventDic = new Dictionary<string, NHexagonMapData.ChapterGoalData>();
        foreach (NTRow row in table.Rows)
        {
            NLIni Ini = row.ToIni();
            NHexagonMapData.ChapterGoalData goallData = NLSerialer.DeSerial<NHexagonMapData.ChapterGoalData>(Ini);
            HaveGoalEventDic.Add(goallData.symbol, goallData);
        }
    }

    /// <summary>
    /// Rebuilds the map from saved rows with columns x, y, fogState, EventID and LightState, using
    /// the same center math as a fresh build but without saving or logging.
    /// </summary>
    private IEnumerator ReadyMapDataAndCreat(NLTable _table)
    {
        if (_table != null)
        {
            NHexagonMapData.ChapterInfo info = MapManager.CharpterInfoDic[MapManager.SelectCurChapterSymbol];
            MapHeightCellNum = info.side_length;

            HexagonSideLength = ((SpriteDate.rect.width / 2) / 100);
            Debug.Log(HexagonSideLength);
            int xLNum = 0;
            xLNum = MapHeightCellNum * 2 - 1;

            CenterX = xLNum / 2;
            if (MapHeightCellNum % 2 == 0)
            {//偶數情況
                CenterY = MapHeightCellNum / 2 - 1;
            }
            else
            {//奇數情況
                CenterY = MapHeightCellNum / 2;
            }

            // Goals are restored before the cells.
            ReadGoalData();

            // Used to spread work over frames: the loop yields once at least 0.5 seconds have
            // passed since the last yield.
            float startTime = Time.time;

            foreach (NTRow row in _table.Rows)
            {
                NLIni Ini = row.ToIni();
                NHexagonMapData.GirdMapSaveData tmpData = NLSerialer.DeSerial<NHexagonMapData.GirdMapSaveData>(Ini);
                // A non-zero fogState means the cell was still fogged. The terrain cell is created
                // first, then an event cell at the same position when EventID is not the "None"
                // marker written by SaveDataToTable.
                if (tmpData.fogState != 0)
                {
                    CreatMapNode(tmpData.x, tmpData.y, true, null, tmpData.LightState);
                    //檢查是否有事件
                    if (tmpData.EventID != "None")
                    {
                        NHexagonMapData.EventData tmpInfo = new NHexagonMapData.EventData();
                        tmpInfo.x = tmpData.x;
                        tmpInfo.y = tmpData.y;
                        tmpInfo.point_symbol = tmpData.EventID;
                        CreatMapNode(tmpData.x, tmpData.y, true, tmpInfo, tmpData.LightState);
                    }
                }
                else
                {
                    // An unfogged cell is created visible, with no fog cell, and its event is
                    // shown.
                    CreatMapNode(tmpData.x, tmpData.y, false, null, tmpData.LightState);
                    //檢查是否有事件
                    if (tmpData.EventID != "None")
                    {
                        NHexagonMapData.EventData tmpInfo = new NHexagonMapData.EventData();
                        tmpInfo.x = tmpData.x;
                        tmpInfo.y = tmpData.y;
                        tmpInfo.point_symbol = tmpData.EventID;
                        CreatMapNode(tmpData.x, tmpData.y, false, tmpInfo, tmpData.LightState);
                    }
                }

                if (Time.time - startTime >= 0.5f)
                {
                    startTime = Time.time;
                    yield return 0;
                }
            }

            string CenterKey = CenterX.ToString() + ":" + CenterY.ToString();
            if (MapGridDic.ContainsKey(CenterKey))
                m_MapCenter = MapGridDic[CenterKey];

            // Same centering as CreatMapAsny.
            float X = m_MapCenter.transform.localPosition.x;
            float Y = m_MapCenter.transform.localPosition.y;
            UpSideCoord = Y;
            DownSideCoord = -Y;
            LeftSideCoord = -X;
            RightSideCoord = X;

            MapGirdRNode.localPosition = new Vector3(-X, -Y);
            FogGridRNode.localPosition = new Vector3(-X, -Y);
            EventRNode.localPosition = new Vector3(-X, -Y);

            m_Success = true;
        }
        yield return 0;
    }

    private IEnumerator ReadEventDefaultData()
    {
        if (EventDefaualList == null)
            EventDefaualList = new List<NHexagonMapData.EventData>();
        yield return null;
    }


    /// <summary>
    /// Runs CheckAndCloseFog for the hero's cell, range, state and battle ratio, yielding one frame
    /// per step it takes.
    /// </summary>
    public IEnumerator UpMapDate(NHexagonMapHero _HeroGrid)
    {
        IEnumerator IEN = CheckAndCloseFog(_HeroGrid.X, _HeroGrid.Y,_HeroGrid.DetectionRange,_HeroGrid.HeroCurrentState,_HeroGrid.BattleRatio,_HeroGrid);
        while (IEN.MoveNext())
        {
            yield return 0;
        }
    }

    #region 汚霧操作

    /// <summary>
    /// Reveals the area around a cell, updates lighting there, then fires the cell's event or rolls
    /// for a random fight.
    /// </summary>
    protected IEnumerator CheckAndCloseFog(int _X, int _Y, int Range, int _HeroState, float BattleRatio, NHexagonMapHero _HeroGrid)
    {
        //搜查需要尋找的單位
        string Key = _X.ToString() + ":" + _Y.ToString();
        int DetectionPower = 0;
        // In state 0 on the center cell the range is fixed at 3. For example, Range 1 there still
        // reveals three rings.
        if (_X == CenterX && _Y == CenterY && _HeroState == 0)
        {
            DetectionPower = 3;
        }
        else
        {
            DetectionPower = Range;
        }

        //暫存霧塔探測到的單位
        List<NHexagonMapFogOfWarGrid> CloseFogList = new List<NHexagonMapFogOfWarGrid>();
        List<NHexagonMapGrid> DetectionList = new List<NHexagonMapGrid>();
        List<NHexagonMapGrid> LightCheckList = new List<NHexagonMapGrid>();
        // Seeds the search with the hero's own cell and its fog, when present.
        if (FogGirdDic != null && FogGirdDic.ContainsKey(Key))
        {
            CloseFogList.Add(FogGirdDic[Key]);
        }
        if (MapGridDic != null && MapGridDic.ContainsKey(Key))
        {
            DetectionList.Add(MapGridDic[Key]);
            LightCheckList.Add(MapGridDic[Key]);
        }

        //搜查探測範圍內的單位
        int DectionExpend = 0;
        // Each pass replaces DetectionList with the neighbours of the current ring and waits one
        // frame. Range 2 therefore covers cells up to two steps away.
        while (DectionExpend < DetectionPower)
        {
            DetectionList = getDetectionRangeData(DetectionList, ref CloseFogList, ref LightCheckList, DetectionPower);
            DectionExpend++;
            yield return 0;
        }

        //對探測到的單位進行散霧處理
        foreach (NHexagonMapFogOfWarGrid Fog in CloseFogList)
        {
            // The event under the fog is shown and the fog is dropped from FogGirdDic, so
            // SaveDataToTable then writes fogState 0 for it.
            if(EventGirdDic != null && EventGirdDic.ContainsKey(Fog.Key))
                EventGirdDic[Fog.Key].gameObject.SetActive(true);
            FogGirdDic.Remove(Fog.Key);
            Fog.CloseFogGrid();
        }

        //對探測到的格子順便進行明暗格子判斷
        foreach (NHexagonMapGrid mapGird in LightCheckList)
        {
            if (mapGird.AllLighitTurnOff)
                continue;

            // Runs after fog removal, so neighbours uncovered in this pass are no longer skipped
            // by CheckLightingState.
            CheckLightingState(mapGird);
            if (!MapGridDic[mapGird.Key].gameObject.activeInHierarchy)
            {
                MapGridDic[mapGird.Key].gameObject.SetActive(true);
            }
        }

        //踩到事件判斷
        if (EventGirdDic != null && EventGirdDic.ContainsKey(Key))
        {
            // An event on the hero's cell takes the place of the random-fight roll.
            EventGirdDic[Key].OnMapEventTriger(_HeroState);
            _HeroGrid.isIntoEvent = true;
        }
        else
        {
            //巡邏的情況下遇敵
            float tmpR = UnityEngine.Random.Range(0.0f, 1.0f);
            // The draw is from 0 to 1, so BattleRatio 0.25 starts a fight on about a quarter of
            // moves without an event, and 0 never starts one.
            if (tmpR < BattleRatio && EventManager != null)
            {
                EventManager.EventFightRandomCall();
            }
        }
    }

    /// <summary>
    /// Collects every neighbour of every cell in the current ring. Only neighbours present in
    /// MapGridDic enter the next ring; their fog goes to the close list.
    /// </summary>
    protected List<NHexagonMapGrid> getDetectionRangeData(List<NHexagonMapGrid> DetectionList, ref List<NHexagonMapFogOfWarGrid> _CloseFogList, ref List<NHexagonMapGrid> _LightCheckList, int _DetectionPower)
    {
        List<NHexagonMapGrid> result = new List<NHexagonMapGrid>();

        foreach (NHexagonMapGrid mapData in DetectionList)
        {
            foreach (NHexagonMapData.NearGridData nearData in mapData.Datas.Values)
            {
                CheckIsFog(nearData.X, nearData.Y, ref _CloseFogList, ref result, ref _LightCheckList);
            }
        }

        return result;
    }

    public void CheckIsFog(int _X, int _Y, ref List<NHexagonMapFogOfWarGrid> _CloseFogList, ref List<NHexagonMapGrid> _result, ref List<NHexagonMapGrid> _LightCheckList)
    {
        //搜查需要尋找的單位
        string Key = _X.ToString() + ":" + _Y.ToString();
        // The Contains checks remove repeats, since neighbouring cells share neighbours.
        if (MapGridDic != null && MapGridDic.ContainsKey(Key))
        {
            if (!_result.Contains(MapGridDic[Key]))
                _result.Add(MapGridDic[Key]);
            if (!_LightCheckList.Contains(MapGridDic[Key]))
                _LightCheckList.Add(MapGridDic[Key]);
        }
        if (FogGirdDic != null && FogGirdDic.ContainsKey(Key))
        {
            if (!_CloseFogList.Contains(FogGirdDic[Key]))
                _CloseFogList.Add(FogGirdDic[Key]);
        }
    }

    #endregion

    #region 光影格子操作

    /// <summary>
    /// Turns off the lights between a cell and its unfogged neighbours, on both sides.
    /// </summary>
    public void CheckLightingState(NHexagonMapGrid _Map)
    {
        foreach (NHexagonMapData.NearGridData nearData in _Map.Datas.Values)
        {
            // A neighbour still under fog is skipped entirely, so the lights facing it stay on.
            if (FogGirdDic != null && FogGirdDic.ContainsKey(nearData.Key))
                continue;

            // The reverse light is closed only on an existing, active neighbour that is not
            // already fully dark.
            if (MapGridDic != null && MapGridDic.ContainsKey(nearData.Key) && MapGridDic[nearData.Key].gameObject.activeInHierarchy && !MapGridDic[nearData.Key].AllLighitTurnOff)
            {
                //關閉鄰居朝向自身的光線
                foreach (NHexagonMapData.NearGridData nearData2 in MapGridDic[nearData.Key].Datas.Values)
                {
                    // Finds the neighbour's direction back to _Map by matching coordinates, and
                    // stops at the first match.
                    if (nearData2.X == _Map.X && nearData2.Y == _Map.Y)
                    {
                        MapGridDic[nearData.Key].CloseLight(nearData2.Tpye);
                        break;
                    }
                }

            }
            // Runs for every unfogged neighbour position, including positions with no cell.
            _Map.CloseLight(nearData.Tpye);
        }
    }

    #endregion

    #region 資料取得與創造方法

    /// <summary>
    /// Places one cell: terrain plus optional fog when Info is null, otherwise only an event cell.
    /// </summary>
    public void CreatMapNode(int x, int y, bool HaveFog, NHexagonMapData.EventData Info,string _LightState)
    {

        float Angle = (Mathf.PI / 6);
        // Columns sit 1.5 side lengths apart, and odd columns are raised half a row. With side 1,
        // cell (1,0) is at (1.5, 0.866) and cell (2,1) is at (3.0, 1.732).
        float tmpX = x * HexagonSideLength * (1 + Mathf.Sin(Angle));

        float tmpY = (y * 2 + x % 2) * HexagonSideLength * (Mathf.Cos(Angle));
        //如果沒有,代表順序是要先建mapGrid地圖，後面流程會長FogGird是要遮罩的效果

        if (Info == null)
        {
            // Terrain cell, hidden while fogged.
            NHexagonMapGrid tmpGird = Instantiate(MapGridPrefab) as NHexagonMapGrid;
            tmpGird.Init(x, y);
            tmpGird.transform.SetParent(MapGirdRNode);
            tmpGird.transform.localPosition = Vector3.zero;
            tmpGird.transform.localPosition = new Vector3(tmpX, tmpY, 0);
            if (!string.IsNullOrEmpty(_LightState))
            {
                // Restores a saved light state only when one is given; fresh builds pass an empty
                // string.
                tmpGird.ReadLightState(_LightState);
            }
            //戰霧先關閉，需要揭開的時候再打開
            if (!HaveFog)
                tmpGird.gameObject.SetActive(true);
            else
                tmpGird.gameObject.SetActive(false);

            // Dictionary.Add throws on a repeated key, so each position may get only one terrain
            // cell.
            if (MapGridDic != null)
                MapGridDic.Add(tmpGird.Key, tmpGird);

            //如果有戰霧就生成一個另一個物件
            if (HaveFog)
            {
                // Fog cell at the same position, kept in FogGirdDic until CheckAndCloseFog removes
                // it.
                NHexagonMapFogOfWarGrid FogGrid = Instantiate(FogGridPrefab) as NHexagonMapFogOfWarGrid;
                FogGrid.Init(x, y);
                FogGrid.transform.SetParent(FogGridRNode);
                FogGrid.transform.localPosition = Vector3.zero;
                FogGrid.transform.localPosition = new Vector3(tmpX, tmpY, 0);

                if (FogGirdDic != null)
                    FogGirdDic.Add(FogGrid.Key, FogGrid);
            }

        }
        else
        {
            //事件Grid的生成不會伴隨FogGrid
            NHexagonMapEventGrid EventGrid = Instantiate(EventGridPrefab) as NHexagonMapEventGrid;
            // Event cell; its trigger is bound to EventManager.EventTrigerCall.
            EventGrid.Init(x, y);
            EventGrid.m_OnMapEventTriger = new NHexagonMapData.OnMapEventTrigerCall(EventManager.EventTrigerCall);

            SpriteRenderer sx = EventGrid.GetComponent<SpriteRenderer>();

            // The symbol and icon are set only for a point symbol known to EventManager. Otherwise
            // point_Symbol stays "None", so the event is saved as "None" and not rebuilt on
            // restore.
            if (EventManager != null && EventManager.ChapterPointInfoDic.ContainsKey(Info.point_symbol))
            {
                NHexagonMapData.EventPointInfo PointInfo = EventManager.ChapterPointInfoDic[Info.point_symbol];
                EventGrid.point_Symbol = Info.point_symbol;
                if (PointInfo != null)
                {

                    if (NAtlasManager.Atlas != null)
                    {
                        Sprite sp = NAtlasManager.Atlas[PointInfo.icon];
                        if (sp != null)
                        {
                            sx.sprite = sp;
                        }
                    }
                }
            }

            EventGrid.transform.SetParent(EventRNode);
            EventGrid.transform.localPosition = Vector3.zero;
            EventGrid.transform.localPosition = new Vector3(tmpX, tmpY, 0);
            // A fogged event stays hidden until CheckAndCloseFog reveals it.
            if (HaveFog)
            {
                EventGrid.gameObject.SetActive(false);
            }
            else
            {
                EventGrid.gameObject.SetActive(true);
            }

            if (EventGirdDic != null)
            {
                // A repeated position only logs a warning; the extra event object is not stored in
                // the dictionary.
                if (EventGirdDic.ContainsKey(EventGrid.Key))
                {
                    Debug.LogWarning("DafalutTable is Have Same Key"+EventGrid.Key);
                }
                else
                {
                    EventGirdDic.Add(EventGrid.Key, EventGrid);
                }
            }
        }

    }

    /// <summary>
    /// Writes one row per terrain cell, or returns null before CreatMap has run.
    /// </summary>
    public override NLTable SaveDataToTable()
    {
        if (MapGridDic != null)
        {
            // Also writes the goals to PlayerPrefs as a side effect of every save.
            SaveGoalData();
            if (!NLTable.CharSplit.Equals(','))
                NLTable.CharSplit = ',';
            NLTable Table = new NLTable();
            Table.AddColumn("x");
            Table.AddColumn("y");
            Table.AddColumn("fogState");
            Table.AddColumn("EventID");
            Table.AddColumn("LightState");


            foreach (KeyValuePair<string, NHexagonMapGrid> gird in MapGridDic)
            {
                // A cell defaults to unfogged with event "None" unless the fog and event
                // dictionaries say otherwise.
                int FogState = 0;
                string EventID = "None";

                if (FogGirdDic != null && FogGirdDic.ContainsKey(gird.Value.Key))
                {
                    FogState = 1;
                }

                if (EventGirdDic != null && EventGirdDic.ContainsKey(gird.Value.Key))
                {
                    EventID = EventGirdDic[gird.Value.Key].point_Symbol;
                }

                // These columns are the ones ReadyMapDataAndCreat reads back through
                // GirdMapSaveData.
                NTRow row = new NTRow(Table, new string[] { gird.Value.X.ToString(), gird.Value.Y.ToString(), FogState.ToString(), EventID, gird.Value.getLightState()});
                Table.Rows.Add(row);
            }

            return Table;
        }
        return null;
    }

    /// <summary>
    /// One save per chapter; for example, symbol "ch1" gives "ch1_Map2D".
    /// </summary>
    public override string SaveKey()
    {
        string tmpStr = MapManager.SelectCurChapterSymbol + "_Map2D";
        return tmpStr;
    }

    /// <summary>
    /// Saved data starts a restore; null starts a fresh, random build.
    /// </summary>
    public override void ReadDataToTable(NLTable _Data)
    {
        if (_Data != null)
        {
            StartCoroutine(ReadyMapDataAndCreat(_Data));
        }
        else
        {
            //如果透过SavingManager读取的结果为空就代表之前没有存過
            StartCoroutine(CreatMapAsny());
        }
    }
    #endregion 
    #region ISaving implementation
    // 取消註冊存儲借口
    public void OnDestroy()
    {
        // Unregisters so the saving manager stops using this destroyed controller.
        if (NSavingManager.Instance != null)
        {
            NSavingManager.Instance.UnResgisterSaveInterface(this);
        }
    }

    public void ReadData(string _Data)
    {

    }

    /// <summary>
    /// Reports the table save mode, matching SaveDataToTable and ReadDataToTable.
    /// </summary>
    public SaveModle modle
    {
        get
        {
            return SaveModle.STable;
        }
    }

    public string SaveData()
    {
        return string.Empty;
    }
    #endregion

}
