/*
 * Keeps the red-dot markers for six categories (shop, building, work, handcraft, training, back)
 * and persists them. On Awake it becomes the static Instance and starts a coroutine that loads a
 * relation table, from a downloaded asset bundle when the resource manager lists one and from
 * Resources otherwise; init then restores each category's markers. Message 11740 carries a symbol,
 * and AddNewData adds the sub-symbols its relation row lists to each category, queuing the symbol
 * if loading has not finished. Windows query categories with CheckSymbolIsNew and clear them with
 * ClearNewSave, and every change rewrites all six saves.
 */
using SELSATIX.U3D.Frame;
using SELSATIX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 系统，红点提示记录 
/// </summary>
public class NewTipSystemSaver : NMessageObject
{

    /// <summary>
    /// Set by the latest Awake and read through Instance.
    /// </summary>
    private static NewTipSystemSaver m_instance;
    #region 数据表缓存
    /// <summary>
    /// One row of the relation table: symbol is the key, and each other field lists, separated by
    /// ';', the symbols to mark new in that category.
    /// </summary>
    [Serializable]
    public class NewTipsRelation
    {
        public string symbol;
        public string building;
        public string work;
        public string handcraft;
        public string shop;
        public string training;
        public string back;
    }
    /// <summary>
    /// Used both as the key into the resource manager's download list and, after the root path, as
    /// the Resources load path.
    /// </summary>
    public string TipRelationPath;
    /// <summary>
    /// Keyed by symbol; null until the relation table has been parsed.
    /// </summary>
    public Dictionary<string, NewTipsRelation> TipsRelationDic;
    #endregion
    /// <summary>
    /// Each category is stored under SaveKey plus its own key, e.g. "NewdataSaver" + "shop" gives
    /// "NewdataSavershop"; these keys differ from the category names the public methods accept,
    /// such as "building" and "training".
    /// </summary>
    protected string SaveKey = "NewdataSaver";
    protected string ShopKey = "shop";
    protected string BulidKey = "Bulid";
    protected string WorkKey = "Work";
    protected string HandCraftKey = "HandCraft";
    protected string traningKey = "Traning";
    protected string backKey = "Back";
    /// <summary>
    /// One marked symbol; markers created here get State 0, and State is stored as an int column.
    /// </summary>
    [Serializable]
    public class Newdata
    {
        public string Symbol;
        public int State;
    }

    /// <summary>
    /// One map per category from sub-symbol to marker; a category counts as new while its map is
    /// non-empty. All six are null until init runs.
    /// </summary>
    public Dictionary<string, Newdata> shopNewDataDic;
    public Dictionary<string, Newdata> BulidNewDataDic;
    public Dictionary<string, Newdata> workNewDataDic;
    public Dictionary<string, Newdata> handcraftNewDataDic;
    public Dictionary<string, Newdata> traningNewDataDic;
    public Dictionary<string, Newdata> backNewDataDic;
    public bool NewDataReady = false;
    /// <summary>
    /// Symbols that arrived by message before loading finished; init replays and empties it.
    /// </summary>
    private List<string> m_PendingSymbols = new List<string>();
    public static NewTipSystemSaver Instance
    {
        get { return m_instance; }
    }
    void Awake()
    {
        m_instance = this;
        StartCoroutine(ReadRelationDataSyn());

    }
    void Update()
    {

    }
    /// <summary>
    /// Waits each frame until the resource manager exists and reports ready, then loads the
    /// relation text by one of three paths. Each path ends in ReadRelationData followed by init, so
    /// queued symbols find both the table and the maps.
    /// </summary>
    IEnumerator ReadRelationDataSyn()
    {
        while (NFrame.ResourceManager == null)
        {
            yield return 0;
        }
        while (!NFrame.ResourceManager.IsReady)
        {
            yield return 0;
        }
        //资源管理器中
        if ((NFrame.ResourceManager.WebDownloadDic != null) && (NFrame.ResourceManager.WebDownloadDic.ContainsKey(TipRelationPath)))
        {
            Dictionary<string, NWebSetingData> tmpD = NFrame.ResourceManager.WebDownloadDic;
            // Uses the cached bundle when its version matches GetVersion and downloads it
            // otherwise; a failed download leaves error set and falls through to the local copy
            // below.
            WWW www = WWW.LoadFromCacheOrDownload(tmpD[TipRelationPath].URL, NFrame.ResourceManager.GetVersion);
            yield return www;

            while (!www.isDone)
            {
                yield return 0;
            }
            //如果成功读取了数据，则销毁掉本地的
            if ((www.isDone) && (string.IsNullOrEmpty(www.error)))
            {
                TextAsset Text = www.assetBundle.mainAsset as TextAsset;
                ReadRelationData(Text);
                // The text is already parsed, so the bundle is released with false, leaving loaded
                // objects alone.
                www.assetBundle.Unload(false);
                init();
                yield break;
            }
            // Download failed: fall back to the built-in copy under the root path.
            IEnumerator<ResourceRequest> IENR = LocalRead(NFrame.ResourceManager.GetRootPath + TipRelationPath);
            while (IENR.MoveNext())
            {
                yield return 0;
            }
            TextAsset Text2 = IENR.Current.asset as TextAsset;
            ReadRelationData(Text2);
            init();
            yield break;
        }
        //本地读取数据
        IEnumerator<ResourceRequest> IENRR = LocalRead(NFrame.ResourceManager.GetRootPath + TipRelationPath);
        while (IENRR.MoveNext())
        {
            yield return 0;
        }
        TextAsset Text3 = IENRR.Current.asset as TextAsset;
        ReadRelationData(Text3);
        init();
        yield return 0;
    }
    /// <summary>
    /// 本地读取数据
    /// </summary>
    public IEnumerator<ResourceRequest> LocalRead(string Path)
    {
        // Yields null each step until the asynchronous load completes, then yields the request
        // itself as its last value, which the callers read through Current after their MoveNext
        // loop ends.
        ResourceRequest quset = Resources.LoadAsync(Path);
        while (!quset.isDone)
        {
            yield return null;
        }
        yield return quset;
    }

    /// <summary>
    /// 解析获得了一个文字列表块儿资源,
    /// TextAsset是一个基于系统鉴定下的文本文档
    /// </summary>
    /// <param name="Text"></param>
    protected void ReadRelationData(TextAsset Text)
    {
        // The map is created only when absent, so a second load adds to the existing rows, and Add
        // throws on a symbol already present.
        if (TipsRelationDic == null)
        {
            TipsRelationDic = new Dictionary<string, NewTipsRelation>();
        }
        // CharSplit is a static setting shared by every NLTable, so it is forced to comma before
        // each parse or build in this class.
        if (!NLTable.CharSplit.Equals(','))
        {
            NLTable.CharSplit = ',';
        }
        // Rows are split on newlines; each row becomes an ini and is deserialized into
        // NewTipsRelation.
        NLTable tbl = new NLTable(Text.text, '\n');
        foreach (NTRow r in tbl.Rows)
        {
            NLIni ini = r.ToIni();
            NewTipsRelation Personality = NLSerialer.DeSerial<NewTipsRelation>(ini);
            TipsRelationDic.Add(Personality.symbol, Personality);
        }

    }

    /// <summary>
    /// Acts only on what the base handler accepts: message 11740 carries the symbol as its data
    /// object and goes to AddNewData. Any message the base accepts returns true, handled here or
    /// not.
    /// </summary>
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 11740:
                    AddNewData((string)_Data);
                    break;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Registers interest in 11740 alongside the base class's IDs.
    /// </summary>
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(11740);
    }
    /// <summary>
    /// Restores the six category maps from PlayerPrefs, then replays symbols AddNewData queued
    /// while loading.
    /// </summary>
    protected void init()
    {

        string SaveString = PlayerPrefs.GetString(SaveKey + ShopKey, String.Empty);
        shopNewDataDic = ParseData(SaveString);

        string SaveString2 = PlayerPrefs.GetString(SaveKey + BulidKey, String.Empty);
        BulidNewDataDic = ParseData(SaveString2);

        string SaveString3 = PlayerPrefs.GetString(SaveKey + WorkKey, String.Empty);
        workNewDataDic = ParseData(SaveString3);

        string SaveString4 = PlayerPrefs.GetString(SaveKey + HandCraftKey, String.Empty);
        handcraftNewDataDic = ParseData(SaveString4);

        string SaveString5 = PlayerPrefs.GetString(SaveKey + traningKey, String.Empty);
        traningNewDataDic = ParseData(SaveString5);

        string SaveString6 = PlayerPrefs.GetString(SaveKey + backKey, String.Empty);
        backNewDataDic = ParseData(SaveString6);
        // Runs after backNewDataDic, the last map assigned, is set; before that, AddNewData would
        // queue each symbol again into the list being enumerated.
        foreach (string _Pending in m_PendingSymbols)
        {
            AddNewData(_Pending);
        }
        m_PendingSymbols.Clear();
    }
    /// <summary>
    /// Parses newline-separated rows into a map keyed by Symbol; a repeated Symbol makes Add throw.
    /// </summary>
    public Dictionary<string, Newdata> ParseData(string _Data)
    {
        Dictionary<string, Newdata> _NewDataDic = new Dictionary<string, Newdata>();
        if (!NLTable.CharSplit.Equals(','))
        {
            NLTable.CharSplit = ',';
        }
        NLTable tbl = new NLTable(_Data, '\n');
        foreach (NTRow r in tbl.Rows)
        {
            NLIni ini = r.ToIni();
            Newdata Personality = NLSerialer.DeSerial<Newdata>(ini);
            _NewDataDic.Add(Personality.Symbol, Personality);
        }
        return _NewDataDic;
    }
    /// <summary>
    /// Rewrites all six categories, even when only one changed.
    /// </summary>
    protected void SaveData()
    {
        SaveDicData(shopNewDataDic, SaveKey + ShopKey);
        SaveDicData(BulidNewDataDic, SaveKey + BulidKey);
        SaveDicData(workNewDataDic, SaveKey + WorkKey);
        SaveDicData(handcraftNewDataDic, SaveKey + HandCraftKey);
        SaveDicData(traningNewDataDic, SaveKey + traningKey);
        SaveDicData(backNewDataDic, SaveKey + backKey);
    }
    /// <summary>
    /// Serializes one map as a table with Symbol and State columns, one row per marker, and stores
    /// its text under the given key.
    /// </summary>
    public void SaveDicData(System.Collections.Generic.Dictionary<string, Newdata> _SaveDic, string _SaveKey)
    {
        if (!NLTable.CharSplit.Equals(','))
        {
            NLTable.CharSplit = ',';
        }
        NLTable tbl = new NLTable();
        // The header names are the Newdata field names.
        tbl.AddColumn("Symbol");//商店符号
        tbl.AddColumn("State");//提示符号
        foreach (Newdata _Newdata in _SaveDic.Values)
        {
            NTRow tmpNTRow = new NTRow(tbl, new string[] { _Newdata.Symbol, ((int)_Newdata.State).ToString() });
            tbl.Rows.Add(tmpNTRow);
        }
        string SaveString = tbl.ToString();
        NSavingManager.SaveString(_SaveKey, SaveString);
    }
    /// <summary>
    /// Marks one symbol as new: empty symbols are ignored, symbols arriving before loading finishes
    /// are queued for init, and symbols absent from the relation table are dropped.
    /// </summary>
    protected void AddNewData(string _Symbol)
    {
        if (String.IsNullOrEmpty(_Symbol))
        {
            return;
        }
        // backNewDataDic is the last map init assigns, so once it is set all six maps exist.
        if (TipsRelationDic == null || backNewDataDic == null)
        {
            m_PendingSymbols.Add(_Symbol);
            return;
        }
        if (!TipsRelationDic.ContainsKey(_Symbol))
        {
            return;
        }
        NewTipsRelation _NewTipsRelation = TipsRelationDic[_Symbol];
        // Each non-empty category field is split on ';' and every part is added with State 0
        // unless already present, so existing markers keep their state. E.g. a row with shop "A;B"
        // and building empty adds A and B to the shop map where absent and leaves the building map
        // untouched.
        if (!String.IsNullOrEmpty(_NewTipsRelation.building))
        {
            string[] tmp_string = _NewTipsRelation.building.Split(';');
            foreach (string ts in tmp_string)
            {
                Newdata _Newdata = new Newdata();
                _Newdata.Symbol = ts;
                _Newdata.State = 0;
                if (!BulidNewDataDic.ContainsKey(_Newdata.Symbol))
                {
                    BulidNewDataDic.Add(_Newdata.Symbol, _Newdata);
                }
            }
        }
        if (!String.IsNullOrEmpty(_NewTipsRelation.shop))
        {
            string[] tmp_string = _NewTipsRelation.shop.Split(';');
            foreach (string ts in tmp_string)
            {
                Newdata _Newdata = new Newdata();
                _Newdata.Symbol = ts;
                _Newdata.State = 0;
                if (!shopNewDataDic.ContainsKey(_Newdata.Symbol))
                {
                    shopNewDataDic.Add(_Newdata.Symbol, _Newdata);
                }
            }
        }
        if (!String.IsNullOrEmpty(_NewTipsRelation.training))
        {
            string[] tmp_string = _NewTipsRelation.training.Split(';');
            foreach (string ts in tmp_string)
            {
                Newdata _Newdata = new Newdata();
                _Newdata.Symbol = ts;
                _Newdata.State = 0;
                if (!traningNewDataDic.ContainsKey(_Newdata.Symbol))
                {
                    traningNewDataDic.Add(_Newdata.Symbol, _Newdata);
                }
            }
        }
        if (!String.IsNullOrEmpty(_NewTipsRelation.back))
        {
            string[] tmp_string = _NewTipsRelation.back.Split(';');
            foreach (string ts in tmp_string)
            {
                Newdata _Newdata = new Newdata();
                _Newdata.Symbol = ts;
                _Newdata.State = 0;
                if (!backNewDataDic.ContainsKey(_Newdata.Symbol))
                {
                    backNewDataDic.Add(_Newdata.Symbol, _Newdata);
                }
            }
        }
        if (!String.IsNullOrEmpty(_NewTipsRelation.handcraft))
        {
            string[] tmp_string = _NewTipsRelation.handcraft.Split(';');
            foreach (string ts in tmp_string)
            {
                Newdata _Newdata = new Newdata();
                _Newdata.Symbol = ts;
                _Newdata.State = 0;
                if (!handcraftNewDataDic.ContainsKey(_Newdata.Symbol))
                {
                    handcraftNewDataDic.Add(_Newdata.Symbol, _Newdata);
                }
            }
        }
        if (!String.IsNullOrEmpty(_NewTipsRelation.work))
        {
            string[] tmp_string = _NewTipsRelation.work.Split(';');
            foreach (string ts in tmp_string)
            {
                Newdata _Newdata = new Newdata();
                _Newdata.Symbol = ts;
                _Newdata.State = 0;
                if (!workNewDataDic.ContainsKey(_Newdata.Symbol))
                {
                    workNewDataDic.Add(_Newdata.Symbol, _Newdata);
                }
            }
        }
        // Saves even when nothing was added.
        SaveData();
    }
    /// <summary>
    /// True while the named category has any marker; an unrecognised name gives false. Accepts
    /// "shop", "building", "work", "handcraft", "training" and "back".
    /// </summary>
    public bool CheckSymbolIsNew(string KeyName)
    {
        switch (KeyName)
        {
            case "shop":
                if (shopNewDataDic.Count > 0)
                {
                    return true;
                }
                break;
            case "building":
                if (BulidNewDataDic.Count > 0)
                {
                    return true;
                }
                break;
            case "work":
                if (workNewDataDic.Count > 0)
                {
                    return true;
                }
                break;
            case "handcraft":
                if (handcraftNewDataDic.Count > 0)
                {
                    return true;
                }
                break;
            case "training":
                if (traningNewDataDic.Count > 0)
                {
                    return true;
                }
                break;
            case "back":
                if (backNewDataDic.Count > 0)
                {
                    return true;
                }
                break;
            default:
                break;
        }

        return false;
    }
    /// <summary>
    /// True when that one symbol is marked in the named category; an unknown category gives false.
    /// </summary>
    public bool CheckSymbolIsNew(string KeyName, string Symbol)
    {
        switch (KeyName)
        {
            case "shop":
                if (shopNewDataDic.ContainsKey(Symbol))
                {
                    return true;
                }
                break;
            case "building":
                if (BulidNewDataDic.ContainsKey(Symbol))
                {
                    return true;
                }
                break;
            case "work":
                if (workNewDataDic.ContainsKey(Symbol))
                {
                    return true;
                }
                break;
            case "handcraft":
                if (handcraftNewDataDic.ContainsKey(Symbol))
                {
                    return true;
                }
                break;
            case "training":
                if (traningNewDataDic.ContainsKey(Symbol))
                {
                    return true;
                }
                break;
            case "back":
                if (backNewDataDic.ContainsKey(Symbol))
                {
                    return true;
                }
                break;
            default:
                break;
        }
        return false;
    }
    /// <summary>
    /// Empties the named category and saves; an unknown name changes nothing but still rewrites
    /// every save.
    /// </summary>
    public void ClearNewSave(string KeyName)
    {
        switch (KeyName)
        {
            case "shop":
                shopNewDataDic.Clear();
                break;
            case "building":
                BulidNewDataDic.Clear();
                break;
            case "work":
                workNewDataDic.Clear();
                break;
            case "handcraft":
                handcraftNewDataDic.Clear();
                break;
            case "training":
                traningNewDataDic.Clear();
                break;
            case "back":
                backNewDataDic.Clear();
                break;
            default:
                break;
        }
        SaveData();
    }
    /// <summary>
    /// Removes one symbol from the named category if present, then saves all categories either way.
    /// </summary>
    public void ClearNewSave(string KeyName, string Symbol)
    {
        switch (KeyName)
        {
            case "shop":
                if (shopNewDataDic.ContainsKey(Symbol))
                {
                    shopNewDataDic.Remove(Symbol);
                }

                break;
            case "building":
                if (BulidNewDataDic.ContainsKey(Symbol))
                {
                    BulidNewDataDic.Remove(Symbol);
                }
                break;
            case "work":
                if (workNewDataDic.ContainsKey(Symbol))
                {
                    workNewDataDic.Remove(Symbol);
                }
                break;
            case "handcraft":
                if (handcraftNewDataDic.ContainsKey(Symbol))
                {
                    handcraftNewDataDic.Remove(Symbol);
                }
                break;
            case "training":
                if (traningNewDataDic.ContainsKey(Symbol))
                {
                    traningNewDataDic.Remove(Symbol);
                }
                break;
            case "back":
                if (backNewDataDic.ContainsKey(Symbol))
                {
                    backNewDataDic.Remove(Symbol);
                }
                break;
            default:
                break;
        }
        SaveData();
    }
}
