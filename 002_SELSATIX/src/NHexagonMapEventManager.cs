/*
 * Loads the current chapter's event-point table, keeps it keyed by point symbol, and turns map
 * events into messages. Init fills the enum-name lookup and starts ReadPointEventData, which waits
 * for the resource manager, reads the table from a downloaded asset bundle or from Resources, and
 * gives resource, shop and inn records to the map manager before setting m_Successed.
 * EventTrigerCall, EventFightRandomCall and EventChapterGoal post message 61011 and take control
 * from the hero; the reply, message 61012, reaches EventFinishCall through HandleMessage.
 * EventFinishCall returns control, applies the result to the grid kept in CurEventMapGrid through
 * the Dispose methods, and, when it reaches its end, saves.
 */
using System.Collections.Generic;

public class NHexagonMapEventManager : NMessageObject
{
    /// <summary>
    /// Fixed table key of the single entry EventFightRandomCall uses; it is not tied to any map
    /// grid.
    /// </summary>
    public const string Battle_RandomSymbol = "prandombattle";
    /// <summary>
    /// Set to true only at the end of ReadPointEventData, after MapManager.MapPointRecord has been
    /// filled.
    /// </summary>
    public bool m_Successed;
    /// <summary>
    /// Every row of the loaded table keyed by point_symbol; the event methods read point_type,
    /// changeto, icon and data from these entries.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, NHexagonMapData.EventPointInfo> ChapterPointInfoDic;
    /// <summary>
    /// Maps each emPointTpye member name to its value, so the text point_type from the table can be
    /// turned into the enum.
    /// </summary>
    protected System.Collections.Generic.Dictionary<string, NHexagonMapData.emPointTpye> PointTypeDic;
    public System.Collections.Generic.List<string> ResourcesVisitRecord;
    
    public NHexagonMapManager MapManager;
    /// <summary>
    /// Grid whose event is waiting for a reply; EventFinishCall and the Dispose methods act on it,
    /// and several of them clear it once the event is finished with.
    /// </summary>
    public NHexagonMapEventGrid CurEventMapGrid;
    /// <summary>
    /// Hero state passed to EventTrigerCall, kept so DoorDispose can trigger the next event with
    /// the same value.
    /// </summary>
    public int CurHeroState;
    
    public NHexagonMapEventManager()
    {
    }
    
    /// <summary>
    /// Must run before any event method, since they all index ChapterPointInfoDic and PointTypeDic.
    /// When no map manager instance exists the table is not loaded and m_Successed stays false.
    /// </summary>
    public void Init()
    {
        if (this.PointTypeDic == null)
        {
            this.PointTypeDic = new Dictionary<string, NHexagonMapData.emPointTpye>();
        }
        // Walks every enum value and keys it by its name, e.g. the member PT_SHOP becomes the
        // entry "PT_SHOP"; the Add throws if a name is already present.
        System.Type tmpcursor = typeof(NHexagonMapData.emPointTpye);
        System.Array tmpArr = System.Enum.GetValues(tmpcursor);
        for (int cnt = 0; cnt < tmpArr.Length; ++cnt)
        {
            int val = (int)tmpArr.GetValue(cnt);
            string valname = System.Enum.GetName(tmpcursor, val);
            this.PointTypeDic.Add(valname, (NHexagonMapData.emPointTpye)val);
        }
        if (this.ChapterPointInfoDic == null)
        {
            this.ChapterPointInfoDic = new Dictionary<string, NHexagonMapData.EventPointInfo>();
        }
        if(this.MapManager == null)
        {
            this.MapManager = NHexagonMapManager.Instance;
        }
        if (this.MapManager == null)
        {
            return;
        }
        // Loading runs as a coroutine, so the table is only ready once m_Successed turns true.
        base.StartCoroutine(this.ReadPointEventData());
        
        
    }
    
    /// <summary>
    /// Builds two paths from the chapter symbol: Name, the chapter symbol plus PointInfoPath, is
    /// the key looked up in the download list, and TablePath, RootPath plus Name, is the Resources
    /// path used as fallback. If the current chapter is not in CharpterInfoDic nothing is loaded,
    /// but the record pass below still runs and m_Successed is still set.
    /// </summary>
    private System.Collections.IEnumerator  ReadPointEventData()
    {
        string symbol = this.MapManager.SelectCurChapterSymbol;
        string TablePath = string.Empty;
        string Name = string.Empty;
        if (this.MapManager.CharpterInfoDic.ContainsKey(symbol))
        {
            NHexagonMapData.ChapterInfo info = this.MapManager.CharpterInfoDic[symbol];
            Name = info.chapter_symbol+this.MapManager.PointInfoPath;
            if (info != null)
            {
               TablePath = this.MapManager.RootPath + Name;
            }
            
            // Waits frame by frame first for the resource manager to exist and then for it to
            // report ready, since the download list and version are read from it.
            while (SELSATIX.U3D.Frame.NFrame.ResourceManager==null)
            {
                yield return 0;
            }

            while (!SELSATIX.U3D.Frame.NFrame.ResourceManager.IsReady)
            {
                yield return 0;
            }
            // A table listed for web download is fetched as an asset bundle through Unity's cache,
            // keyed by the manager's version; any other table comes straight from Resources.
            if (SELSATIX.U3D.Frame.NFrame.ResourceManager.WebDownloadDic != null
                    && SELSATIX.U3D.Frame.NFrame.ResourceManager.WebDownloadDic.ContainsKey(Name)
               )
            {
                Dictionary<string,NWebSetingData> tmpD=SELSATIX.U3D.Frame.NFrame.ResourceManager.WebDownloadDic;
              
                UnityEngine.WWW  www=UnityEngine.WWW.LoadFromCacheOrDownload(tmpD[Name].URL, SELSATIX.U3D.Frame.NFrame.ResourceManager.GetVersion); 
                
                yield return www;

                while (!www.isDone)
                {
                    yield return 0;
                }
                // On success the bundle's main asset is taken as the text table and the bundle is
                // unloaded with false, which keeps the loaded text asset alive; on a download
                // error the same table is read locally instead.
                if (www.isDone&&string.IsNullOrEmpty(www.error))
                {
                    UnityEngine.TextAsset Text = www.assetBundle.mainAsset as UnityEngine.TextAsset;
                    this.ReadPointMessage(Text);
                    www.assetBundle.Unload(false);
                }
                else
                {
                    // Drives LocalRead by hand, yielding once per step, and then takes the
                    // finished request from Current.
                    System.Collections.Generic.IEnumerator<UnityEngine.ResourceRequest> IENR = this.LocalRead(TablePath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;
                    }
                    UnityEngine.TextAsset Text=IENR.Current.asset as UnityEngine.TextAsset;
                    this.ReadPointMessage(Text);
                }
            }
            else
            {
                    System.Collections.Generic.IEnumerator<UnityEngine.ResourceRequest> IENR = this.LocalRead(TablePath);
                    while (IENR.MoveNext())
                    {
                        yield return 0;
                    }
                    UnityEngine.TextAsset Text=IENR.Current.asset as UnityEngine.TextAsset;
                    this.ReadPointMessage(Text);
            }
        }

        // Only resource, shop and inn points get a DataRecord parsed from their data field, keyed
        // by the record's symbol; each point_type must be a member name in PointTypeDic or the
        // lookup throws.
        System.Collections.Generic.Dictionary<string, DataRecord> tmpDic = new Dictionary<string, DataRecord>();
        foreach (NHexagonMapData.EventPointInfo info in this.ChapterPointInfoDic.Values)
        {
            if (this.PointTypeDic[info.point_type] == NHexagonMapData.emPointTpye.PT_RESOURCE)
            {
                DataRecord tmp;
                tmp=NHexagonMapEventManager.ParseRecord(info.point_symbol,info.data);
                tmpDic.Add(tmp.RecordSymbol, tmp);
            }
            else if (this.PointTypeDic[info.point_type] == NHexagonMapData.emPointTpye.PT_SHOP)
            {
                DataRecord tmp;
                tmp=NHexagonMapEventManager.ParseRecord(info.point_symbol,info.data);
                tmpDic.Add(tmp.RecordSymbol, tmp);
            }
            else if (this.PointTypeDic[info.point_type] == NHexagonMapData.emPointTpye.PT_INN)
            {
                DataRecord tmp;
                tmp=NHexagonMapEventManager.ParseRecord(info.point_symbol,info.data);
                tmpDic.Add(tmp.RecordSymbol, tmp);
            }

        }
        // The map manager's record table is replaced, not merged, on every load.
        MapManager.MapPointRecord=tmpDic;
        m_Successed = true;
        yield return 0;
    }
    
    /// <summary>
    /// Starts an asynchronous Resources load and yields null until it completes; the finished
    /// request is the last value yielded, which is what ReadPointEventData reads from Current.
    /// </summary>
    public System.Collections.Generic.IEnumerator<UnityEngine.ResourceRequest> LocalRead(string Path)
    {
        UnityEngine.ResourceRequest quset = UnityEngine.Resources.LoadAsync(Path);
        while (!quset.isDone)
        {
            yield return null;
        }
        yield return quset;
    }
    
    
    
    /// <summary>
    /// Splits the text into rows at '\n', turns each row into an ini-style record and deserialises
    /// it into an EventPointInfo. Rows that deserialise to null are skipped, and a point_symbol
    /// already in the dictionary makes Add throw. A null asset leaves the dictionary unchanged.
    /// </summary>
    public void ReadPointMessage(UnityEngine.TextAsset TextData)
    {
        if(TextData!=null)
        {
            SELSATIX.NLTable tmp = new SELSATIX.NLTable(TextData.text,'\n');
            foreach (SELSATIX.NTRow temp in tmp.Rows)
            {
                SELSATIX.NLIni tmpini=temp.ToIni();
                
                NHexagonMapData.EventPointInfo tmpdata=SELSATIX.NLSerialer.DeSerial<NHexagonMapData.EventPointInfo>(tmpini);
                if (tmpdata != null)                    
                    this.ChapterPointInfoDic.Add(tmpdata.point_symbol, tmpdata);
                
            }
        }
    }
    /// <summary>
    /// Collects every substring between a '[' and the next ']', then builds one RecordInfo per
    /// non-empty piece. For "[a][b]": the first pass finds '[' at 0 and ']' at 2 and takes "a", and
    /// the cursor moves to 3; the second finds 3 and 5 and takes "b", and the cursor becomes 6,
    /// which ends the loop. Text with no brackets yields an empty list, and "[]" gives an empty
    /// piece that is dropped.
    /// </summary>
    public static DataRecord ParseRecord(string _RecordSymbol,string _Data)
    {
        int cursor = 0;
        List<string> SplitData = new List<string>();
        while (cursor<_Data.Length)
        {
            int tmpIndicator = _Data.IndexOf("[",cursor);
            int tmpLast = _Data.IndexOf("]", cursor);
            if (tmpLast > tmpIndicator)
                SplitData.Add(_Data.Substring(tmpIndicator+1, tmpLast - tmpIndicator - 1));
            cursor = tmpLast + 1;
            // Once either bracket is missing the scan stops; the check comes after the cursor
            // move, so the last matched pair has already been stored.
            if (tmpIndicator<0 ||tmpLast<0 )
            {
                break;
            }
        }
        List<RecordInfo> Infos = new List<RecordInfo>();     
        foreach(string tmp in SplitData)
        {
            if (!string.IsNullOrEmpty(tmp))
            {
                Infos.Add(new RecordInfo(tmp));
            }
        }
        DataRecord resoult = new DataRecord(_RecordSymbol, Infos);     
        return resoult;
    }
    
    
    /// <summary>
    /// Called when the hero reaches a grid. Looks up the grid's point type by name, runs the
    /// per-type guard, then posts message 61011 with the type value as the first number and the
    /// point's table entry as payload. The grid and hero state are stored for the reply, and
    /// control stays locked until EventFinishCall. The player is stopped whenever the method runs
    /// to its end.
    /// </summary>
    public void EventTrigerCall(NHexagonMapEventGrid _MapGird,int HeroState)
    {
        
        if (!string.IsNullOrEmpty(_MapGird.point_Symbol))
        {
            UnityEngine.Debug.Log(_MapGird.point_Symbol);
            // A symbol missing from the table falls back to the name "NONE", which is only acted
            // on if PointTypeDic holds that name.
            string pointtype = "NONE";
            if (this.ChapterPointInfoDic.ContainsKey(_MapGird.point_Symbol))
            {
                pointtype = this.ChapterPointInfoDic[_MapGird.point_Symbol].point_type;
            }
            if (this.PointTypeDic.ContainsKey(pointtype))
            {
                NHexagonMapData.emPointTpye emtype = this.PointTypeDic[pointtype];

                int SendId = (int)emtype;
                switch (emtype)
                {
                    case NHexagonMapData.emPointTpye.PT_BATTLE:
                        break;
                    case NHexagonMapData.emPointTpye.PT_ARENA:
                        break;
                    case NHexagonMapData.emPointTpye.PT_DOOR:
                        break;
                    case NHexagonMapData.emPointTpye.PT_INN:
                        break;
                    case NHexagonMapData.emPointTpye.PT_PROTAL:
                        break;
                    // An inactive resource point (see ResourceDispose) returns before anything is
                    // posted, and the player is not stopped.
                    case NHexagonMapData.emPointTpye.PT_RESOURCE:
                        if (!_MapGird.isActive)
                        {
                            return;
                        }
                        break;
                    case NHexagonMapData.emPointTpye.PT_SHOP:
                        break;
                    // With HeroState 0 a home point does nothing; otherwise BackHome(0) runs and
                    // the event is still posted afterwards.
                    case NHexagonMapData.emPointTpye.PT_HOME:
                        if (HeroState == 0)
                        {
                            return;
                        }
                        this.MapManager.BackHome(0);
                        break;
                    case NHexagonMapData.emPointTpye.PT_VOIDPROTAL:
                        break;
                }
                NHexagonMapData.EventPointInfo data = this.ChapterPointInfoDic[_MapGird.point_Symbol];
                SELSATIX.U3D.Frame.NFrame.MessagePool.Add(61011, this.name, IDALL, SendId, 0, data);
                this.CurEventMapGrid = _MapGird;
                this.CurHeroState = HeroState;
                this.MapManager.IsCanControl = false;
            }
        }
        this.MapManager.CurPlayer.Stop();
    }
    
    /// <summary>
    /// Posts a random battle from the fixed table entry, but only if that entry's type is
    /// PT_RANDOMBATTLE. CurEventMapGrid is left as it is, so the reply is matched by type alone in
    /// EventFinishCall.
    /// </summary>
    public void EventFightRandomCall()
    {
        string pointtype = "NONE";
        if (this.ChapterPointInfoDic.ContainsKey(Battle_RandomSymbol))
        {
            pointtype = this.ChapterPointInfoDic[Battle_RandomSymbol].point_type;
        }
        if (this.PointTypeDic.ContainsKey(pointtype))
        {
            NHexagonMapData.emPointTpye emtype = this.PointTypeDic[pointtype];

            int SendId = (int)emtype;
            if (emtype == NHexagonMapData.emPointTpye.PT_RANDOMBATTLE)
            {
                NHexagonMapData.EventPointInfo data = this.ChapterPointInfoDic[Battle_RandomSymbol];
                SELSATIX.U3D.Frame.NFrame.MessagePool.Add(61011, this.name, IDALL, SendId, 0, data);
                this.MapManager.IsCanControl = false;
            }
        }
        this.MapManager.CurPlayer.Stop();
    }
    
    /// <summary>
    /// Posts the chapter goal data with the fixed id 11 in place of a point type; a null argument
    /// only stops the player.
    /// </summary>
    public void EventChapterGoal(NHexagonMapData.ChapterGoalData Data)
    {
        if (Data != null)
        {
            int SendId = 11;
            SELSATIX.U3D.Frame.NFrame.MessagePool.Add(61011, this.name, IDALL, SendId, 0, Data);
            this.MapManager.IsCanControl = false;
        }
        this.MapManager.CurPlayer.Stop();
    }
    
    /// <summary>
    /// Handles the reply to a posted event, given as "type:state" with both parts as integers; e.g.
    /// the type number of PT_BATTLE with state 1 runs BattleDispose(1). Control is given back
    /// first, whatever the message holds. A message without exactly one ':' does nothing more and
    /// skips the save, and a non-numeric part makes int.Parse throw.
    /// </summary>
    public void EventFinishCall(string Msg)
    {
        this.MapManager.IsCanControl = true;
        if (!string.IsNullOrEmpty(Msg))
        {
            string[] SplitData = Msg.Split(':');
            if (SplitData.Length == 2)
            {
                if (this.CurEventMapGrid != null)
                {
                    NHexagonMapData.emPointTpye tmpType = (NHexagonMapData.emPointTpye)int.Parse(SplitData[0]);
                    int State = int.Parse(SplitData[1]);

                    // Random battle and chapter goal replies clear the stored grid and return
                    // before the save below; state 1 restarts the map music, and for a random
                    // battle it also resets BattleRatio.
                    if (tmpType == NHexagonMapData.emPointTpye.PT_RANDOMBATTLE)
                    {
                        if (State == 1)
                        {
                            this.MapManager.CurPlayer.BattleRatio = 0;
                            this.MapManager.PlayBGMAudio();
                        }
                        this.CurEventMapGrid=null;
                        return;
                    }
                    if (tmpType == NHexagonMapData.emPointTpye.PT_CHAPTERGOAL)
                    {
                        if (State == 1)
                        {
                            this.MapManager.PlayBGMAudio();
                        }
                        this.CurEventMapGrid=null;
                        return;
                    }
                    // For grid events the reply type must equal the stored grid's table type; on a
                    // mismatch a warning is logged, the grid stays stored and nothing is saved.
                    string pointtype = string.Empty;
                    if (this.ChapterPointInfoDic.ContainsKey(this.CurEventMapGrid.point_Symbol))
                    {
                        pointtype = this.ChapterPointInfoDic[this.CurEventMapGrid.point_Symbol].point_type;
                    }
                    if (this.PointTypeDic[pointtype] != tmpType)
                    {
                        UnityEngine.Debug.LogWarning("回传信息有误");
                        return;
                    }

                    switch (tmpType)
                    {
                        case NHexagonMapData.emPointTpye.PT_BATTLE:
                            this.BattleDispose(State);
                            break;
                        case NHexagonMapData.emPointTpye.PT_ARENA:
                            break;
                        case NHexagonMapData.emPointTpye.PT_DOOR:
                            this.DoorDispose(State);
                            break;
                        case NHexagonMapData.emPointTpye.PT_INN:
                            break;
                        case NHexagonMapData.emPointTpye.PT_PROTAL:
                            break;
                        case NHexagonMapData.emPointTpye.PT_RESOURCE:
                            this.ResourceDispose(State);
                            break;
                        case NHexagonMapData.emPointTpye.PT_SHOP:
                            break;
                        case NHexagonMapData.emPointTpye.PT_HOME:
                            break;
                        case NHexagonMapData.emPointTpye.PT_VOIDPROTAL:
                            this.VoidProtalDispose(State);
                            break;
                    }
                }
                else
                {
                    // With no stored grid, only random battle and chapter goal replies have an
                    // effect; other types go straight to the save.
                    NHexagonMapData.emPointTpye tmpType = (NHexagonMapData.emPointTpye)int.Parse(SplitData[0]);
                    if (tmpType == NHexagonMapData.emPointTpye.PT_RANDOMBATTLE)
                    {
                        int State = int.Parse(SplitData[1]);
                        if (State == 1)
                        {
                            this.MapManager.CurPlayer.BattleRatio = 0;
                            this.MapManager.PlayBGMAudio();
                        }
                    }
                    else if (tmpType == NHexagonMapData.emPointTpye.PT_CHAPTERGOAL)
                    {
                        int State = int.Parse(SplitData[1]);
                        if (State == 1)          
                        {
                            this.MapManager.PlayBGMAudio();
                        }
                    }
                }
                //系统存盘;

                NSavingManager.Instance.Save();

            }
        }
    }
    /// <summary>
    /// State 1 means the point is cleared: the grid takes the changeto symbol of its old entry, and
    /// the icon is then read from the new symbol's entry, so changeto must also be a key in the
    /// table. States -1 and 0 keep the grid stored. Map music restarts for every state while a grid
    /// is stored.
    /// </summary>
    public void BattleDispose(int State)
    {
        if (this.CurEventMapGrid != null)
        {
            switch (State)
            {
                case -1:
                    
                    break;
                case 0:

                    break;
                case 1:
                    this.CurEventMapGrid.point_Symbol = this.ChapterPointInfoDic[this.CurEventMapGrid.point_Symbol].changeto;
                    this.CurEventMapGrid.Render.sprite = SELSATIX.U3D.Frame.NFrame.AtlasData[this.ChapterPointInfoDic[this.CurEventMapGrid.point_Symbol].icon];
                    this.CurEventMapGrid = null;
                   
                    this.MapManager.CurPlayer.BattleRatio = 0;
                    break;
            }
            this.MapManager.PlayBGMAudio();
        } 
    }
    
    /// <summary>
    /// On state 1 the door grid is swapped to its changeto point in the same way as a won battle,
    /// and EventTrigerCall runs again at once, so the new point's event fires without the hero
    /// moving. Relies on EventFinishCall having checked that a grid is stored.
    /// </summary>
    public void DoorDispose(int State)
    {
        if (State == 1)
        {
            this.CurEventMapGrid.point_Symbol = this.ChapterPointInfoDic[this.CurEventMapGrid.point_Symbol].changeto;
            this.CurEventMapGrid.Render.sprite = SELSATIX.U3D.Frame.NFrame.AtlasData[this.ChapterPointInfoDic[this.CurEventMapGrid.point_Symbol].icon];
            this.EventTrigerCall(CurEventMapGrid,CurHeroState);
        }
    }

    /// <summary>
    /// State is not read. The grid is marked inactive, which makes EventTrigerCall ignore it from
    /// then on, and tinted half grey at 0.75 alpha.
    /// </summary>
    public void ResourceDispose(int State)
    {
        this.CurEventMapGrid.isActive = false;
        this.CurEventMapGrid.Render.color = new UnityEngine.Color(0.5f,0.5f,0.5f,0.75f);
        this.CurEventMapGrid = null;

    }
    
    
    public void ArenaDispose(int State)
    {
        
    }
    
    public void voidProtalDispose(int State)
    {
        SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro scenename = (SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro)State;
        SELSATIX.U3D.Frame.NFrame.Account.RoleChangeScene(2, 0, 0, (int)SELSATIX.U3D.Frame.NFrame.SceneManager.GetCurrentScene());        
        NHexagonMapData.EventPointInfo eventdat=this.ChapterPointInfoDic[this.CurEventMapGrid.point_Symbol];
        SELSATIX.U3D.Frame.NFrame.Account.m_CurData.AtSceneSymbol = eventdat.data;
        SELSATIX.U3D.Frame.NFrame.Account.m_CurData.LastAtSceneSymbol=NHexagonMapManager.Instance.SelectCurChapterSymbol;
        SELSATIX.U3D.Frame.NFrame.SavingManager.Save();
        SELSATIX.U3D.Frame.NFrame.SceneManager.ChangeScene(scenename);
    }
    /// <summary>
    /// State is cast straight to the scene enum, so the reply's number picks the target scene. Game
    /// data is saved before the scene change starts, and EventFinishCall saves again afterwards.
    /// </summary>
    public void VoidProtalDispose(int State)
    {
        SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro scenename = (SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro)State;
        SELSATIX.U3D.Frame.NFrame.Account.RoleChangeScene(2, 0, 0, (int)SELSATIX.U3D.Frame.NFrame.SceneManager.GetCurrentScene());
        SELSATIX.U3D.Frame.NFrame.SavingManager.Save();
        SELSATIX.U3D.Frame.NFrame.SceneManager.ChangeScene(scenename);
    }
    
    /// <summary>
    /// Only messages the base class accepts are handled; for 61012 the payload must be a string,
    /// which is passed to EventFinishCall. Returns true for every accepted message, whether or not
    /// it is 61012.
    /// </summary>
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 61012:
                    string tmp = (string)_Data;
                    this.EventFinishCall(tmp);
                    break;
            }
            return true;

        }
        return false;
    }
    
    /// <summary>
    /// Adds 61012 to the base class's list so the reply message reaches HandleMessage.
    /// </summary>
    protected override void InterestAdd(ref System.Collections.Generic.List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(61012);
    }
}
