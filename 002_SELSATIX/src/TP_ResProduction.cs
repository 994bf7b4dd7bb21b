/*
 * Simulates resource production in three ways: manual gathering on a cooldown, automatic gathering
 * by workers on a timed cycle, and an offline catch-up payout. Init takes the role as the bag and
 * starts ReadGatherData. That coroutine loads the gather table from a web bundle or from
 * Resources, parses it into per-level drop lists, reads the gather cooldown, sorts the worker
 * formulas by weight, builds the active worker list and finally sets DataReady. FixedUpdate
 * alternates between AutoGather, which creates a cycle runner once the cooldown has passed, and
 * stepping that runner. Manual gathering, the offline payout and the UI getters all read the
 * shared worker list and the bag that this loading fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

/// <summary>
/// 脚本目的：资源生产，包含手动，自动，工人数调整数据
/// 基本表现：游戏界面中的资源生产模拟
/// </summary>
public class TP_ResProduction : MonoBehaviour, ICompontCDViewer
{
    /// <summary>
    /// Used both as the key into the web download table and as the path, appended to the root path,
    /// for the local Resources fallback.
    /// </summary>
    public string m_GatherConfigPath;

    /// <summary>
    /// 手动收获等级
    /// </summary>
    int m_ManualLevel = 0;
    //表格控制产出数据
    List<List<GatherItemData>> m_ManualGaCfgData;
    /// <summary>
    /// The account's role, used as the inventory for every count, cost and reward; it is null until
    /// Init runs, and the gather methods return early while it is null.
    /// </summary>
    NRole m_Bag;

    public void Init()
    {
        m_Bag = NFrame.Account.Role;
        StartCoroutine(ReadGatherData());
    }

    /// <summary>
    /// Waits for the resource manager to exist and report ready before choosing a source. If the
    /// web table lists the config, the bundle is fetched through the cache with the manager's
    /// version, and a download error falls back to the local read. Each parsing coroutine is
    /// stepped inline here, one frame per yield.
    /// </summary>
    IEnumerator ReadGatherData()
    {
        while(NFrame.ResourceManager == null)
            yield return 0;
        while(!NFrame.ResourceManager.IsReady)
            yield return 0;
        if(NFrame.ResourceManager.WebDownloadDic != null
            && NFrame.ResourceManager.WebDownloadDic.ContainsKey(m_GatherConfigPath))
        {
            Dictionary<string, NWebSetingData> tmpD = NFrame.ResourceManager.WebDownloadDic;
            WWW www = WWW.LoadFromCacheOrDownload(tmpD[m_GatherConfigPath].URL, NFrame.ResourceManager.GetVersion);
            yield return www;
            while(!www.isDone)
                yield return 0;
            if(www.isDone && string.IsNullOrEmpty(www.error))
            {
                // The bundle's main asset is read as the table text. The bundle is unloaded with
                // false after parsing, which keeps the objects already loaded from it.
                TextAsset Text = www.assetBundle.mainAsset as TextAsset;
                IEnumerator IEN = InitGatherItemData(Text.text);
                while (IEN.MoveNext())
                    yield return 0;
                www.assetBundle.Unload(false);
            }
            else
            {
                // Local fallback, also taken when the web table has no entry for this path.
                IEnumerator<ResourceRequest> IENR = LocalRead(NFrame.ResourceManager.GetRootPath + m_GatherConfigPath);
                while (IENR.MoveNext())
                    yield return 0;
                TextAsset Text = IENR.Current.asset as TextAsset;
                IEnumerator IEN = InitGatherItemData(Text.text);
                while (IEN.MoveNext())
                    yield return 0;
            }
        }
        else
        {
            IEnumerator<ResourceRequest> IENR = LocalRead(NFrame.ResourceManager.GetRootPath + m_GatherConfigPath);
            while (IENR.MoveNext())
                yield return 0;
            TextAsset Text = IENR.Current.asset as TextAsset;
            IEnumerator IEN = InitGatherItemData(Text.text);
            while (IEN.MoveNext())
                yield return 0;
        }
        // After parsing, the worker list and preview are rebuilt once more, and only then is the
        // data flagged as usable.
        UpdateWorkerList();
        DataReady = true;
        yield return 0;
    }

    /// <summary>
    /// 从本地读取资源
    /// </summary>
    public IEnumerator<ResourceRequest> LocalRead(string Path)
    {
        // Yields null while loading and yields the finished request last. The caller reads Current
        // after the loop ends and relies on it still holding that request.
        ResourceRequest quset = Resources.LoadAsync(Path);
        while (!quset.isDone)
        {
            yield return null;
        }
        yield return quset;
    }

    /// <summary>
    /// Row shape that NLSerialer fills from one table row. Each material field holds the raw spec
    /// string for one item and stays empty when the row has no value for it.
    /// </summary>
    class GatherConfigData
    {
        public int gather_level;
        public string material_3_1 = string.Empty;
        public string material_3_3 = string.Empty;
        public string material_0_1 = string.Empty;
        public string material_3_4 = string.Empty;
        public string material_3_2 = string.Empty;
        public string material_5_1 = string.Empty;
        public string material_4_2 = string.Empty;
        public string material_5_3 = string.Empty;
        public string material_6_3 = string.Empty;
    }

    /// <summary>
    /// One possible drop in a level row: a symbol, a base count and a random rate range.
    /// </summary>
    class GatherItemData
    {
        public string m_Symbol;
        public int m_BaseNum;
        public float m_RateMin;
        public float m_RateMax;
        static Dictionary<string, int> kr;
        /// <summary>
        /// Parses specs made of semicolon-separated key=value parts, such as
        /// "base=10;rate=0.5~1.5". Here base gives 10, and rate is split on "~", keeping the
        /// smallest part as the minimum 0.5 and the largest as the maximum 1.5. Unknown keys are
        /// ignored, an unparsable number counts as 0, and with empty data all three fields stay 0.
        /// </summary>
        public GatherItemData(string _Sym, string _Data)
        {
            m_Symbol = _Sym;
            if(string.IsNullOrEmpty(_Data))
                return;
            string[] _L = _Data.Split(new [] { ';' });
            foreach (var _I in _L)
            {
                if(string.IsNullOrEmpty(_I))
                    continue;
                string[] _LL = _I.Split(new[] { '=' });
                if(_LL == null || _LL.Length < 1)
                    continue;
                _LL[0] = _LL[0].Trim();
                switch (_LL[0])
                {
                    case "base":
                        if (_LL.Length >= 2)
                        {
                            if (!int.TryParse(_LL[1], out m_BaseNum))
                                m_BaseNum = 0;
                        }
                        else
                            m_BaseNum = 0;
                        break;
                    case "rate":
                        if (_LL.Length >= 2)
                        {
                            string[] _LLL = _LL[1].Split(new[] { '~' });
                            // The bounds start from sentinels so the first parsed part sets both;
                            // a single value such as "rate=1" gives min = max = 1.
                            m_RateMax = -1f;
                            m_RateMin = float.MaxValue;
                            foreach (var _III in _LLL)
                            {
                                if(string.IsNullOrEmpty(_III))
                                    continue;
                                float _R = 0f;
                                if (!float.TryParse(_III, out _R))
                                    _R = 0f;
                                if (_R > m_RateMax)
                                    m_RateMax = _R;
                                if (_R < m_RateMin)
                                    m_RateMin = _R;
                            }
                        }
                        else
                        {
                            m_RateMax = 0f;
                            m_RateMin = 0f;
                        }

                        break;
                }
            }
        }

        public KeyValuePair<string, int> GetItem()
        {
            // Rolls a count as base times a uniform rate in [min, max], rounded to the nearest
            // integer. Example: base 10 with rate 0.5~1.5 yields 5 to 15.
            return new KeyValuePair<string, int>(m_Symbol, Mathf.RoundToInt(m_BaseNum * Random.Range(m_RateMin, m_RateMax)));
        }
    }

    /// <summary>
    /// Builds one row of drops per table line, yielding after each line to spread the work over
    /// frames. Afterwards it reads the gather cooldown and sets the last manual time to minus that
    /// cooldown, so the first manual gather is allowed at once. The worker formulas are then sorted
    /// and the active list is rebuilt.
    /// </summary>
    IEnumerator InitGatherItemData(string _Data)
    {
        if (string.IsNullOrEmpty(_Data))
            yield break;
        // CharSplit is set on the type before the table is built; rows split on newline and fields
        // on comma.
        NLTable.CharSplit = ',';
        NLTable datatable = new NLTable(_Data, '\n');
        m_ManualGaCfgData = new List<List<GatherItemData>>();
        foreach (var i in datatable.Rows)
        {
            NLIni cfg = i.ToIni();
            GatherConfigData datatoken = NLSerialer.DeSerial<GatherConfigData>(cfg);
            m_ManualGaCfgData.Add(new List<GatherItemData>());
            int _I = m_ManualGaCfgData.Count - 1;
            // Each row holds nine drops in this fixed order, and ManualGather rolls them in the
            // same order.
            m_ManualGaCfgData[_I].Add(new GatherItemData("material_0_1", datatoken.material_0_1));
            m_ManualGaCfgData[_I].Add(new GatherItemData("material_3_1", datatoken.material_3_1));
            m_ManualGaCfgData[_I].Add(new GatherItemData("material_3_2", datatoken.material_3_2));
            m_ManualGaCfgData[_I].Add(new GatherItemData("material_3_3", datatoken.material_3_3));
            m_ManualGaCfgData[_I].Add(new GatherItemData("material_3_4", datatoken.material_3_4));
            m_ManualGaCfgData[_I].Add(new GatherItemData("material_4_2", datatoken.material_4_2));
            m_ManualGaCfgData[_I].Add(new GatherItemData("material_5_1", datatoken.material_5_1));
            m_ManualGaCfgData[_I].Add(new GatherItemData("material_5_3", datatoken.material_5_3));
            m_ManualGaCfgData[_I].Add(new GatherItemData("material_6_3", datatoken.material_6_3));
            yield return null;
        }

        yield return null;
        m_ManaualCD = NFrame.Account.Role.GetProperty(NRole.RolePropTpye.IPT_GATHERCD).Value;
        m_LastManaualTime = -m_ManaualCD;
        if (m_WorkFormula == null)
            m_WorkFormula = new List<NFormula>();
        m_WorkFormula.Clear();
        NFormula[] workers = NFormulaSystem.Instance.FindFormulas(string.Empty, -1, "ALL", "typeofwork");
        AllWorkers.Clear();
        // Insertion sort by m_Weight, highest first. A weight above the head goes in front, a
        // weight below the tail goes at the end, and otherwise the formula goes after the last
        // entry whose weight is at least its own, so equal weights keep their arrival order.
        // Example: weights 5, 9, 7 end as 9, 7, 5.
        foreach (var _W in workers)
        {
            if (AllWorkers.Count < 1)
                AllWorkers.Add(_W);
            else
            {
                if (AllWorkers[0].m_Weight < _W.m_Weight)
                {
                    AllWorkers.Insert(0, _W);
                }
                else if (AllWorkers[AllWorkers.Count-1].m_Weight > _W.m_Weight)
                {
                    AllWorkers.Add(_W);
                }
                else
                {
                    for (int _I = AllWorkers.Count - 1; _I >= 0; _I--)
                    {
                        if (AllWorkers[_I].m_Weight >= _W.m_Weight)
                        {
                            AllWorkers.Insert(_I + 1, _W);
                            break;
                        }
                    }
                }
            }
        }
        
        yield return null;
        IEnumerator it    = __UpdateWorkerList();
        while(it.MoveNext())
            yield return null;
    }

    /// <summary>
    /// 前一段时间手动收集的时间点
    /// </summary>
    float m_LastManaualTime;
    /// <summary>
    /// Start time of the last auto cycle. It begins at 0, so the first cycle waits m_AutoTimeCD
    /// seconds from startup.
    /// </summary>
    float m_LastAutoTime;
    /// <summary>
    /// Seconds between auto cycles. It is replaced by the role's profit-on-time property whenever a
    /// cycle starts, and it is the divisor for counting offline cycles.
    /// </summary>
    public float m_AutoTimeCD = 20f;
    /// <summary>
    /// Manual cooldown in seconds, refreshed from the gather-CD property on load and on every
    /// successful gather.
    /// </summary>
    float m_ManaualCD = 1f;
    /// <summary>
    /// Net per-cycle preview, rewards minus costs per symbol, built by UpdateAutoData and read by
    /// GetResPack.
    /// </summary>
    Dictionary<string, int> m_NormalResPack = new Dictionary<string, int>();
    /// <summary>
    /// Every worker formula, sorted by descending weight.
    /// </summary>
    List<NFormula> AllWorkers = new List<NFormula>();
    /// <summary>
    /// Workers that take part in auto and offline production. The update methods only add to it,
    /// and loading clears it first.
    /// </summary>
    List<NFormula> m_WorkFormula;
    public bool DataReady;
    /// <summary>
    /// Adds each worker whose parent symbol gives a non-negative CheckDataInSave result, or whose
    /// show condition is set and met, skipping any already listed; the preview is then rebuilt.
    /// Entries follow the AllWorkers order, so heavier workers come first.
    /// </summary>
    public void UpdateWorkerList()
    {
        foreach (var _Worker in AllWorkers)
        {
            if (_Worker.m_Parent != null
                && m_Bag.CheckDataInSave(_Worker.m_Parent.m_Symbol.Original)>= 0
                && !m_WorkFormula.Contains(_Worker))
            {
                m_WorkFormula.Add(_Worker);
            }
        }
        foreach (var _Worker in AllWorkers)
        {
            if (!_Worker.m_Show_cond.IsNULL &&  NFormulaFactory.CheckFormulaCond(_Worker)
                && !m_WorkFormula.Contains(_Worker))
            {
                m_WorkFormula.Add(_Worker);
            }
        }
        UpdateAutoData();
    }

    /// <summary>
    /// Same selection as UpdateWorkerList, but it yields one frame before rebuilding the preview so
    /// it can be stepped from the loading coroutine.
    /// </summary>
    IEnumerator __UpdateWorkerList()
    {
        foreach (var _Worker in AllWorkers)
        {
            if (_Worker.m_Parent != null
                && m_Bag.CheckDataInSave(_Worker.m_Parent.m_Symbol.Original)>= 0
                && !m_WorkFormula.Contains(_Worker))
            {
                m_WorkFormula.Add(_Worker);
            }
        }
        foreach (var _Worker in AllWorkers)
        {
            if (!_Worker.m_Show_cond.IsNULL && NFormulaFactory.CheckFormulaCond(_Worker) && !m_WorkFormula.Contains(_Worker))
            {
                m_WorkFormula.Add(_Worker);
            }
        }
        yield return null;
        UpdateAutoData();
    }

    /// <summary>
    /// Performs the same selection and preview rebuild as UpdateWorkerList.
    /// </summary>
    public void HandUpdateWorkerList()
    {
        foreach (var _Worker in AllWorkers)
        {
            if (_Worker.m_Parent != null
                && m_Bag.CheckDataInSave(_Worker.m_Parent.m_Symbol.Original)>= 0
                && !m_WorkFormula.Contains(_Worker))
            {
                m_WorkFormula.Add(_Worker);
            }
        }
        foreach (var _Worker in AllWorkers)
        {
            if (!_Worker.m_Show_cond.IsNULL &&  NFormulaFactory.CheckFormulaCond(_Worker)
                && !m_WorkFormula.Contains(_Worker))
            {
                m_WorkFormula.Add(_Worker);
            }
        }
        UpdateAutoData();
    }

    /// <summary>
    /// 手动收集资源
    /// </summary>
    public bool ManualGather()
    {
        if (m_Bag == null)
        {
            return false;
        }

        // Returns false inside the cooldown. On success the time is recorded before the roll, so
        // repeated calls within the cooldown fail.
        if (Time.realtimeSinceStartup - m_LastManaualTime < m_ManaualCD)
        {
            return false;
        }

        m_LastManaualTime = Time.realtimeSinceStartup;

        // The level property is one-based and is clamped into the table. Example: level 1 uses row
        // 0, and level 7 with five rows uses row 4.
        m_ManualLevel = NFrame.Account.Role.GetProperty(NRole.RolePropTpye.IPT_GATHER).Value-1;
        if (m_ManualLevel >= m_ManualGaCfgData.Count)
            m_ManualLevel = m_ManualGaCfgData.Count - 1;
        else if (m_ManualLevel < 0)
            m_ManualLevel = 0;

        // Refreshed after the check, so a changed property applies from the next gather on.
        m_ManaualCD = NFrame.Account.Role.GetProperty(NRole.RolePropTpye.IPT_GATHERCD).Value;

        // All drops are rolled first, keeping only positive counts; then each is granted and shown
        // as a tip, the collect is logged and the bag is saved.
        List<KeyValuePair<string,int> > _SavedTips = new List<KeyValuePair<string, int>>();

        foreach (var _I in m_ManualGaCfgData[m_ManualLevel])
        {
            if (_I != null)
            {
                var _II = _I.GetItem();
                if(_II.Value > 0)
                    _SavedTips.Add(_II);
            }
        }

        foreach (var _P in _SavedTips)
        {
            m_Bag.AddSaveData(_P.Key, _P.Value);
            TipBox.ShowGetItemMSG(_P.Key, _P.Value, string.Empty);
        }

        NGameDataCollector.AddLog("DO_COLLECT_OK", string.Empty, 1);
        NSavingManager.Instance.Save(m_Bag);
        return true;
    }

    /// <summary>
    /// 自动收集资源
    /// </summary>
    public void AutoGather()
    {
        if (m_Bag == null)
        {
            return;
        }

        // Nothing happens until the cooldown has passed. Then the period is reread from the role's
        // property, and the cycle is handed to FixedUpdate as a runner instead of running at once.
        if (Time.realtimeSinceStartup - m_LastAutoTime < m_AutoTimeCD)
        {
            return;
        }

        NPropSaveData tProperty = NFrame.Account.Role.GetProperty(NRole.RolePropTpye.IPT_PROFITONTIME);
        m_AutoTimeCD = tProperty.Value;

        m_LastAutoTime = Time.realtimeSinceStartup;

        m_AutoGatherRunner = __DoAutoGather();
    }

    IEnumerator m_AutoGatherRunner;
    /// <summary>
    /// One auto cycle. Each worker with a count above zero is passed to DoFormulasCost with that
    /// count and is skipped when that returns false; otherwise its rewards times the count are
    /// added to the bag. FinalResPack nets costs against rewards per symbol: 3 workers costing 2 of
    /// A and giving 1 of B record A -6 and B +3. The runner yields after each paying worker, so one
    /// worker is handled per fixed step.
    /// </summary>
    IEnumerator __DoAutoGather()
    {
        if (m_WorkFormula == null || m_WorkFormula.Count <1)
            yield break;

        Dictionary<string, int> FinalResPack = new Dictionary<string, int>();
        foreach (var _Worker in m_WorkFormula)
        {
            if (_Worker != null)
            {
                int WorkerNumber = 0;
                WorkerNumber = m_Bag.CheckDataInSave(_Worker.m_Symbol.Original);
                if (WorkerNumber > 0)
                {
                    if(!NFormulaFactory.DoFormulasCost(_Worker, m_Bag, WorkerNumber))
                        continue;
                    if (_Worker.m_Cost != null)
                    {
                        foreach (var _Item in _Worker.m_Cost)
                        {
                            if (FinalResPack.ContainsKey(_Item.m_Symbol))
                            {
                                FinalResPack[_Item.m_Symbol] -= _Item.m_Number * WorkerNumber;
                            }
                            else
                            {
                                FinalResPack.Add(_Item.m_Symbol, -_Item.m_Number * WorkerNumber);
                            }
                        }
                    }
                    if (_Worker.m_Reward != null)
                    {
                        foreach (var _Item in _Worker.m_Reward)
                        {
                            m_Bag.AddSaveData(_Item.m_Symbol, _Item.m_Number * WorkerNumber);
                            if (FinalResPack.ContainsKey(_Item.m_Symbol))
                            {
                                FinalResPack[_Item.m_Symbol] += _Item.m_Number * WorkerNumber;
                            }
                            else
                            {
                                FinalResPack.Add(_Item.m_Symbol, _Item.m_Number * WorkerNumber);
                            }
                        }
                    }

                    yield return 0;
                }
            }
        }
        
        yield return 0;
        // Tips and the save happen only in the main city scene and when no scene change is under
        // way; otherwise the rewards stay in the bag with no tips or save here.
        if (NFrame.SceneManager.GetCurrentScene() == NFSceneManager.SceneNameMacro.sc_MainCity 
            && !NFrame.SceneManager.m_ChangingScene)
        {
            foreach (var _Pair in FinalResPack)
            {
                TipBox.ShowGetItemMSG(_Pair.Key, _Pair.Value, string.Empty);
                yield return 0;
            }
            yield return 0;
            NSavingManager.Instance.Save();
        }
    }

    /// <summary>
    /// 更新一次自动收集提示数据
    /// </summary>
    public void UpdateAutoData()
    {
        // Uses the same arithmetic as an auto cycle but only totals into m_NormalResPack, without
        // touching the bag or checking whether the costs can be paid.
        m_NormalResPack.Clear();
        foreach (var _Worker in m_WorkFormula)
        {
            if (_Worker != null)
            {
                int WorkerNumber = 0;
                WorkerNumber = m_Bag.CheckDataInSave(_Worker.m_Symbol.Original);
                if (WorkerNumber > 0)
                {
                    if (_Worker.m_Cost != null)
                    {
                        foreach (var _Item in _Worker.m_Cost)
                        {
                            if (m_NormalResPack.ContainsKey(_Item.m_Symbol))
                            {
                                m_NormalResPack[_Item.m_Symbol] -= _Item.m_Number * WorkerNumber;
                            }
                            else
                            {
                                m_NormalResPack.Add(_Item.m_Symbol, -_Item.m_Number * WorkerNumber);
                            }
                        }
                    }
                    if (_Worker.m_Reward != null)
                    {
                        foreach (var _Item in _Worker.m_Reward)
                        {
                            if (m_NormalResPack.ContainsKey(_Item.m_Symbol))
                            {
                                m_NormalResPack[_Item.m_Symbol] += _Item.m_Number * WorkerNumber;
                            }
                            else
                            {
                                m_NormalResPack.Add(_Item.m_Symbol, _Item.m_Number * WorkerNumber);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each fixed step either tries to start a cycle or advances the running one. A finished runner
    /// is cleared so the next step checks the cooldown again. The wait is measured from the cycle's
    /// start, so the time a cycle spends running counts toward the next wait.
    /// </summary>
    public void FixedUpdate()
    {
        if (m_AutoGatherRunner == null)
            AutoGather();
        else if (!m_AutoGatherRunner.MoveNext())
            m_AutoGatherRunner = null;
    }

    /// <summary>
    /// 更新数据界面
    /// </summary>
    /// <returns>The CD.</returns>
    public float ManaualCD()
    {
        // Fraction of the manual cooldown still left, from 1 right after a gather down to 0 once
        // it has passed. Example: a 4 s cooldown with 1 s elapsed gives 0.75.
        return Mathf.Max(0f, 1 - ((Time.realtimeSinceStartup - m_LastManaualTime) / m_ManaualCD));
    }

    /// <summary>
    /// 更新数据界面
    /// </summary>
    /// <returns>The left time.</returns>
    public float AutoLeftTime()
    {
        // Seconds until the next auto cycle may start, floored at 0. Example: a 20 s period
        // started 5 s ago gives 15.
        return Mathf.Max(0f, m_AutoTimeCD - Time.realtimeSinceStartup + m_LastAutoTime);
    }

    /// <summary>
    /// Pairs each active worker with its current count from the bag, including workers whose count
    /// is not positive.
    /// </summary>
    public List<KeyValuePair<NFormula, int> > GetWorkers()
    {
        List<KeyValuePair<NFormula, int> > FinalResPack = new List<KeyValuePair<NFormula, int>>();
        if (m_WorkFormula != null)
        {
            foreach (var _Worker in m_WorkFormula)
            {
                if (_Worker != null)
                {
                    int WorkerNumber = 0;
                    WorkerNumber = m_Bag.CheckDataInSave(_Worker.m_Symbol.Original);
                    FinalResPack.Add(new KeyValuePair<NFormula, int>(_Worker, WorkerNumber));
                }
            }
        }
        return FinalResPack;
    }

    public List<KeyValuePair<string, int> > GetResPack()
    {
        List<KeyValuePair<string, int> > FinalResPack = new List<KeyValuePair<string, int>>();
        // Symbols whose net is zero are left out.
        foreach (var _I in m_NormalResPack)
        {
            if(_I.Value != 0)
                FinalResPack.Add(_I);
        }
        return FinalResPack;
    }

    /// <summary>
    /// 离线收益
    /// </summary>
    public void GatherOffLineRes()
    {
        // Nothing happens without an account; otherwise the account is asked for the offline time,
        // with GetLeaveTime as the callback.
        if(NFrame.Account != null)
            NFrame.Account.GameOffLineTime(GetLeaveTime);
    }

    /// <summary>
    /// Either error state posts a message or tip and grants nothing; any other state passes the
    /// time on to the payout.
    /// </summary>
    protected void GetLeaveTime(float time, NAccount.GetLevelTimeState State)
    {
        if(State == NAccount.GetLevelTimeState.AnotherErro)
        {
            TipBox.AddInfo("离线收益访问错误");
            return;
        }
        if (State == NAccount.GetLevelTimeState.NETError)
        {
            NGameDataLogViewer.DataLog tLog = new NGameDataLogViewer.DataLog();
            tLog.m_Log = "网络连接错误，无法获得离线收益"; tLog.m_UID = 0; tLog.m_Param = 0;
            NFrame.AddMessage(
                (int)NMSGConst.MSG_DATALOG, "ddd", "NO_ALL", 0, 0,tLog);
            return;
        }
        GatherOffLineRes(time);
    }

    /// <summary>
    /// 离线收益
    /// </summary>
    protected void GatherOffLineRes(float _Time)
    {
        // A second or less is ignored. The number of cycles is the whole number of auto periods in
        // the time, e.g. 125 s with a 20 s period gives 6.
        if (_Time <= 1f)
            return;

        int _Count = Mathf.FloorToInt(_Time / m_AutoTimeCD);
        NFrame.Log("888888离线收集次数888888 =========" + _Count);
        if (m_Bag == null)
        {
            return;
        }
        if (_Count <= 0)
            return;

        if (m_WorkFormula == null || m_WorkFormula.Count < 1)
            return;

        Dictionary<string, int> FinalResPack = new Dictionary<string, int>();

        List<string> _ResGained = new List<string>();

        foreach (var _Worker in m_WorkFormula)
        {
            if (_Worker != null)
            {
                int WorkerNumber = 0;
                WorkerNumber = m_Bag.CheckDataInSave(_Worker.m_Symbol.Original);
                int _Minu = 1;
                bool _Check = false;
                if (WorkerNumber > 0)
                {
                    // Finds the most cycles, up to _Count, whose total cost the bag can pay by
                    // testing 1, 2 and so on, stopping at the first failure. A worker that cannot
                    // pay for even one cycle is skipped. Example: if 4 of 6 cycles are affordable,
                    // _Minu is 4.
                    for (int _J = 1; _J <= _Count; _J++)
                    {
                        if (!NFormulaFactory.CheckFormulasCost(_Worker, m_Bag, WorkerNumber * _J))
                        {
                            if (_J == 1)
                                _Check = false;
                            break;
                        }
                        _Check = true;
                        _Minu = _J;
                    }
                    if(!_Check)
                        continue;
                    // Costs are removed from the bag and rewards added for _Minu cycles in one
                    // step, and the net per symbol is totalled.
                    if (_Worker.m_Cost != null)
                    {
                        foreach (var _Item in _Worker.m_Cost)
                        {
                            m_Bag.SubSaveData(_Item.m_Symbol, _Item.m_Number * WorkerNumber * _Minu);
                            if (FinalResPack.ContainsKey(_Item.m_Symbol))
                            {
                                FinalResPack[_Item.m_Symbol] -= _Item.m_Number * WorkerNumber * _Minu;
                            }
                            else
                            {
                                FinalResPack.Add(_Item.m_Symbol, -_Item.m_Number * WorkerNumber * _Minu);
                            }
                            // A symbol marked as gained is unmarked once costs bring its net to
                            // zero or below, and it is not reported unless a later reward marks it
                            // again.
                            if (_ResGained.Contains(_Item.m_Symbol))
                            {
                                if(FinalResPack[_Item.m_Symbol] <= 0)
                                    _ResGained.Remove(_Item.m_Symbol);
                            }
                        }
                    }
                    if (_Worker.m_Reward != null)
                    {
                        foreach (var _Item in _Worker.m_Reward)
                        {
                            m_Bag.AddSaveData(_Item.m_Symbol, _Item.m_Number * WorkerNumber * _Minu);
                            _ResGained.Add(_Item.m_Symbol);
                            if (FinalResPack.ContainsKey(_Item.m_Symbol))
                            {
                                FinalResPack[_Item.m_Symbol] += _Item.m_Number * WorkerNumber * _Minu;
                            }
                            else
                            {
                                FinalResPack.Add(_Item.m_Symbol, _Item.m_Number * WorkerNumber * _Minu);
                            }
                        }
                    }
                }
            }
        }
        // Posts a header log, then one log line for each gained symbol that the item table knows,
        // with its localized name and net amount.
        if (FinalResPack.Count > 0)
        {
            string _SaveTip = "在您离开的这段时间，工人们努力工作，收获了";
            NGameDataLogViewer.DataLog tLog = new NGameDataLogViewer.DataLog();
            tLog.m_Log = _SaveTip; tLog.m_UID = 0; tLog.m_Param = 0;
            NFrame.AddMessage(
                (int)NMSGConst.MSG_DATALOG, "ddd", "NO_ALL", 0, 0,tLog);
            NFrame.Log("m_NormalResPack ======== " + m_NormalResPack.Count);

            foreach (var _Pair in FinalResPack)
            {
                if (_ResGained.Contains(_Pair.Key) && NResourceManager.Instance != null && NResourceManager.Instance.ItemStaticDic != null && NResourceManager.Instance.ItemStaticDic.ContainsKey(_Pair.Key))
                {
                    string _ResType = NResourceManager.Instance.ItemStaticDic[_Pair.Key].item_name;
                    _ResType = NLocalize.Text(_ResType);
                    string _SSSTTT = "【" + _ResType + "】x" + _Pair.Value ;
                    NGameDataLogViewer.DataLog tLog2 = new NGameDataLogViewer.DataLog();
                    tLog2.m_Log = _SSSTTT; tLog2.m_UID = 0; tLog2.m_Param = 0;
                    NFrame.AddMessage(
                        (int)NMSGConst.MSG_DATALOG, "ddd", "NO_ALL", 0, 0,tLog2);
                    NFrame.Log("离线收益已经获取发送");
                }
            }
        }
    }

    /// <summary>
    /// The interface getters forward to the cooldown methods; the per-ID cooldown is always 0.
    /// </summary>
    public float GetManaualCD()
    {
        return ManaualCD();
    }

    public float GetAutoCD()
    {
        return AutoLeftTime();
    }

    public float GetCDViaID(int _ID)
    {
        return 0.0f;
    }
}
