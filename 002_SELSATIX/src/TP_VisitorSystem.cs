/*
 * Runs a timed loop of random visitor offers. Start caches the role and steps through Load, which
 * restores saved visit counts and reads visitor rows from a downloaded asset bundle or from local
 * Resources, then schedules the first event a random m_MinDuration to m_MaxDuration seconds ahead.
 * FixedUpdate fires DoVisitorEvent once that time passes; it picks a visitor whose show conditions
 * hold and hide conditions do not, and asks the player through a yes/no notice. Accepting pays the
 * collateral, rolls SucceedRate and grants rewards, and each path schedules the next event.
 * m_VisitorSave counts rewarded visits per symbol and is saved per account.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using SELSATIX;
using SELSATIX.U3D.Frame;

/// <summary>
/// 来访者系统
/// </summary>
public class TP_VisitorSystem : MonoBehaviour
{
    /// <summary>
    /// 文件路径
    /// </summary>
    public string m_FilePath;

    /// <summary>
    /// 角色
    /// </summary>
    private NRole m_Role;

    /// <summary>
    /// 来访者列表
    /// </summary>
    public List<VisitorSetting> m_VisitorList;

    /// <summary>
    /// 相遇最大时间
    /// </summary>
    public float m_MaxDuration;

    /// <summary>
    /// 相遇最小时间
    /// </summary>
    public float m_MinDuration;
    /// <summary>
    /// 下个事件的开始时间
    /// </summary>
    private float m_NextEventTime = float.MaxValue;

    /// <summary>
    /// 已经触发过的Talent事件，Key：来访者编号，Value：触发次数
    /// </summary>
    private Dictionary<string, int> m_VisitorSave;

    /// <summary>
    /// 当前请求的来访者
    /// </summary>
    private VisitorSetting m_CurrentVisitor;

    /// <summary>
    /// 是否有新事件
    /// </summary>
    private bool m_HasNewEvent;

    #region Mono Methods
    /// <summary>
    /// Start
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // A role assigned earlier is kept; otherwise the current account's role is used.
        if (m_Role == null)
        {
            m_Role = NFrame.Account.Role;
        }
        // Load is stepped by hand so each of its yields costs one frame here.
        var IEN = Load();
        while (IEN.MoveNext())
            yield return 0;
        yield return new WaitForFixedUpdate();

        // Unity's float Random.Range includes both ends; with 30 and 90 the first offer comes 30
        // to 90 seconds after loading.
        float Dotime = UnityEngine.Random.Range(m_MinDuration, m_MaxDuration);
        m_NextEventTime = Time.time + Dotime;
        m_HasNewEvent = true;
    }

    /// <summary>
    /// FixedUpdate
    /// </summary>
    public void FixedUpdate()
    {
        // Clearing the flag makes each scheduled time fire once; it stays false while a notice is
        // open until a response reschedules.
        if (m_HasNewEvent && (Time.time - m_NextEventTime) > 0f)
        {
            m_HasNewEvent = false;
            DoVisitorEvent();
        }
    }
    #endregion

    #region Load Data
    /// <summary>
    /// 加载数据
    /// </summary>
    /// <returns></returns>
    public IEnumerator Load()
    {
        // Saved counts are loaded before rows are read because CheckVisitor uses them to drop
        // Talent visitors already rewarded.
        LoadSaveVisitorState();
        // Waits frame by frame until the resource manager exists and reports ready.
        while (NFrame.ResourceManager == null)
        {
            yield return 0;
        }
        while (!NFrame.ResourceManager.IsReady)
        {
            yield return 0;
        }
        // Only paths listed in the web download table are fetched remotely, cached under the
        // manager's version.
        if (NFrame.ResourceManager.WebDownloadDic != null && NFrame.ResourceManager.WebDownloadDic.ContainsKey(m_FilePath))
        {
            var tmpD = NFrame.ResourceManager.WebDownloadDic;
            WWW www = WWW.LoadFromCacheOrDownload(tmpD[m_FilePath].URL, NFrame.ResourceManager.GetVersion);
            yield return www;

            while (!www.isDone)
            {
                yield return 0;
            }
            // On a download error the code falls through to reading the local Resources copy.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                TextAsset Text = www.assetBundle.mainAsset as TextAsset;
                ReadVisitorData(Text);
                www.assetBundle.Unload(false);
                yield break;
            }//end  if (www.isDone && string.IsNullOrEmpty(www.error))
            // The last value LocalRead yields is the finished request, read from Current once the
            // loop ends.
            var IENR = LocalRead(NFrame.ResourceManager.GetRootPath + m_FilePath);
            while (IENR.MoveNext())
                yield return 0;
            {
                TextAsset Text = IENR.Current.asset as TextAsset;
                ReadVisitorData(Text);
            }
            yield break;
        }//end if WebDownload......
        {
            var IENR = LocalRead(NFrame.ResourceManager.GetRootPath + m_FilePath);
            while (IENR.MoveNext())
                yield return 0;
            {
                TextAsset Text = IENR.Current.asset as TextAsset;
                ReadVisitorData(Text);
            }
        }
    }
    /// <summary>
    /// 读取本地文件
    /// </summary>
    /// <returns></returns>
    public IEnumerator<ResourceRequest> LocalRead(string Path)
    {
        ResourceRequest quset = Resources.LoadAsync(Path);

        // Yields null each frame until the load completes, then yields the request itself.
        while (!quset.isDone)
        {
            yield return null;
        }
        yield return quset;
    }

    /// <summary>
    /// 将物体文件解析
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    public void ReadVisitorData(TextAsset file)
    {
        if (file == null) return;

        // The text is copied first because the TextAsset is unloaded on the next line.
        string tmpdata = string.Copy(file.text);
        Resources.UnloadAsset(file);

        // The shared NLTable field separator is set to a comma before parsing; rows are split on
        // newlines.
        if (!SELSATIX.NLTable.CharSplit.Equals(','))
            SELSATIX.NLTable.CharSplit = ',';
        NLTable table = new NLTable(tmpdata, '\n');

        // Rows are appended, so visitors already in the list, including inspector entries, stay.
        if (m_VisitorList == null) m_VisitorList = new List<VisitorSetting>();
        foreach (var row in table.Rows)
        {
            NLIni Temp = row.ToIni();
            VisitorSetting Item = NLSerialer.DeSerial<VisitorSetting>(Temp);
            // Rejected rows are dropped before SetData, so only accepted visitors get parsed item
            // and condition groups.
            if (CheckVisitor(Item))
            {
                Item.SetData();
                m_VisitorList.Add(Item);
            }
        }
    }

    /// <summary>
    /// 保存事件状态
    /// </summary>
    private void SaveVisitorState()
    {
        // Each entry is written as "symbol,count;", e.g. two entries give "A,2;B,1;", under the
        // account name plus "_Visitor".
        string saveString = string.Empty;
        if (m_VisitorSave == null) return;
        foreach (var tmpV in m_VisitorSave)
        {
            saveString += tmpV.Key + "," + tmpV.Value.ToString() + ";";
        }
        NSavingManager.SaveString(NFrame.Account.m_CurData.Account + "_Visitor", saveString);
    }

    /// <summary>
    /// 加载事件状态
    /// </summary>
    private void LoadSaveVisitorState()
    {
        if (m_VisitorSave == null)
            m_VisitorSave = new Dictionary<string, int>();

        // Reads the key that SaveVisitorState writes.
        string loadString = PlayerPrefs.GetString(NFrame.Account.m_CurData.Account + "_Visitor", string.Empty);
        if (string.IsNullOrEmpty(loadString))
            return;

        string[] visitor = loadString.Split(';');
        foreach (var vis in visitor)
        {
            // Empty pieces, such as the one after the final semicolon, are skipped; a count that
            // fails to parse is stored as 0.
            if (string.IsNullOrEmpty(vis)) continue;
            string[] visValue = vis.Split(',');
            if (visValue != null && visValue.Length >= 2)
            {
                int itmp = 0;
                if (!int.TryParse(visValue[1], out itmp))
                    itmp = 0;
                m_VisitorSave.Add(visValue[0], itmp);
            }
        }
    }
    #endregion

    #region Method

    /// <summary>
    /// 检查进入来访者队列的资格
    /// </summary>
    /// <param name="_Setting"></param>
    /// <returns></returns>
    private bool CheckVisitor(VisitorSetting _Setting)
    {
        if (_Setting == null)
            return false;
        //如果已经触发过的不在加入
        if (_Setting.Type == "Talent")
        {
            int iCount = 0;
            if (m_VisitorSave.TryGetValue(_Setting.Symbol, out iCount)
                && iCount > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 从来访者中随机选择一个,并检查条件
    /// </summary>
    /// <returns></returns>
    public VisitorSetting GetRandomVisitor()
    {
        if (m_VisitorList == null) return null;
        List<VisitorSetting> tmpL = new List<VisitorSetting>();
        foreach (var tmpV in m_VisitorList)
        {
            // Only visitors passing their condition groups enter the draw; a null group passes.
            if (CheckCondGroup(tmpV.m_Show_cond, tmpV.m_Hide_cond))
                tmpL.Add(tmpV);
        }

        if (tmpL.Count < 1) return null;
        // The int overload excludes the upper bound, so each eligible visitor has an equal chance
        // at index 0 to Count-1.
        int rand = UnityEngine.Random.Range(0, tmpL.Count);

        return tmpL[rand];
    }

    /// <summary>
    /// 检查条件组
    /// </summary>
    /// <param name="_Show"></param>
    /// <param name="_Hide"></param>
    /// <returns></returns>
    private bool CheckCondGroup(FmlCondInfoGroup _Show, FmlCondInfoGroup _Hide)
    {
        bool bShow = true;
        // Every non-empty show condition must hold; an absent or empty group counts as shown.
        if (_Show != null && _Show.m_CondInfos != null && _Show.m_CondInfos.Count > 0)
        {
            bool bAdd = true;
            foreach (var tmpC in _Show.m_CondInfos)
            {
                if (!tmpC.IsNULL && !NGameDataCollector.CheckCond(tmpC.m_ID, tmpC.m_Info, tmpC.m_Sign, tmpC.m_Value))
                {
                    bAdd = false;
                    break;
                }
            }
            bShow = bAdd;
        }

        // Hide conditions are checked only while still shown, and any single true one hides the
        // visitor.
        if (bShow && _Hide != null && _Hide.m_CondInfos != null && _Hide.m_CondInfos.Count > 0)
        {
            bool bAdd = true;
            foreach (var tmpC in _Hide.m_CondInfos)
            {
                if (!tmpC.IsNULL && NGameDataCollector.CheckCond(tmpC.m_ID, tmpC.m_Info, tmpC.m_Sign, tmpC.m_Value))
                {
                    bAdd = false;
                    break;
                }
            }
            bShow = bAdd;
        }
        return bShow;
    }

    /// <summary>
    /// 处理请求
    /// </summary>
    /// <param name="_Visitor"></param>
    private bool ReceptionVisitor(VisitorSetting _Visitor)
    {
        if (_Visitor == null)
            return false;

        //对方开价抵押物
        if (_Visitor.m_CostItems != null && _Visitor.m_CostItems.m_Items != null)
        {
            // All collateral is checked before any is taken, so a shortfall on one item takes
            // nothing.
            foreach (var item in _Visitor.m_CostItems.m_Items)
            {
                if (item != null && m_Role.CheckDataInSave(item.m_Symbol) < item.m_Number)
                {
                    TipBox.AddInfo("你没有足够的" + NItemDataBase.GetItemName(item.m_Symbol));
                    return false;
                }
            }
            foreach (var item in _Visitor.m_CostItems.m_Items)
            {
                if (item != null)
                    m_Role.SubSaveData(item.m_Symbol, item.m_Number);
            }
        }

        //检查是否成功
        if (_Visitor.SucceedRate < UnityEngine.Random.Range(0.0f, 100.0f) / 100.0f)
        {
            // Reaching here means the roll failed: SucceedRate is a 0 to 1 fraction set against a
            // 0 to 100 roll divided by 100, so 0.3 fails about 70% of the time. Collateral taken
            // above stays spent.
            if (_Visitor.Type == "Gamble")
            {
                // Gamble losses are logged both as a total and under the visitor's symbol.
                NGameDataCollector.AddLog("GAMBLE_LOSE_TIMES", string.Empty, 1);
                NGameDataCollector.AddLog("GAMBLE_LOSE_TIMES", _Visitor.Symbol, 1);
            }
            return false;
        }

        DoVisitorReward(_Visitor);
        return true;
    }

    /// <summary>
    /// 获得来访者回报
    /// </summary>
    /// <param name="_Visitor"></param>
    private void DoVisitorReward(VisitorSetting _Visitor)
    {
        switch (_Visitor.Type)
        {
            case "Talent"://非重复类
                // Talent rewards update genius skill entries by symbol instead of adding items.
                if(_Visitor != null && _Visitor.m_RewardTalent != null && _Visitor.m_RewardTalent.m_Items != null)
                {
                    foreach (var item in _Visitor.m_RewardTalent.m_Items)
                    {
                        if (item != null)
                            NFrame.Account.GeniusSkill.UpDataGeniusData(item.m_Symbol);
                    }
                }
                break;
            case "Gamble":
                if (_Visitor != null && _Visitor.m_RewardItems != null && _Visitor.m_RewardItems.m_Items != null)
                {
                    foreach (var item in _Visitor.m_RewardItems.m_Items)
                    {
                        if (item != null)
                        {
                            m_Role.AddSaveData(item.m_Symbol, item.m_Number);
                            TipBox.ShowGetItemMSG(item.m_Symbol, item.m_Number, string.Empty);
                        }
                    }
                    // Wins are logged both as a total and under the visitor's symbol.
                    NGameDataCollector.AddLog("GAMBLE_WIN_TIMES", string.Empty, 1);
                    NGameDataCollector.AddLog("GAMBLE_WIN_TIMES", _Visitor.Symbol, 1);
                }
                break;
            default:
                if (_Visitor != null && _Visitor.m_RewardItems != null && _Visitor.m_RewardItems.m_Items != null)
                {
                    foreach (var item in _Visitor.m_RewardItems.m_Items)
                    {
                        if (item != null)
                        {
                            m_Role.AddSaveData(item.m_Symbol, item.m_Number);
                            TipBox.ShowGetItemMSG(item.m_Symbol, item.m_Number, string.Empty);
                        }
                    }
                    if (_Visitor.Type == "Gamble")
                    {
                        NGameDataCollector.AddLog("GAMBLE_WIN_TIMES", string.Empty, 1);
                    }
                }
                break;
        }
        // Only rewarded visits are counted; declined offers and failed rolls leave the count
        // unchanged.
        if (m_VisitorSave.ContainsKey(_Visitor.Symbol))
            m_VisitorSave[_Visitor.Symbol]++;
        else
            m_VisitorSave.Add(_Visitor.Symbol, 1);

        SaveVisitorState();
        // Removing a rewarded Talent visitor stops it being offered again now; on later loads its
        // saved count excludes it.
        if (_Visitor.Type == "Talent" && m_VisitorList != null)
            m_VisitorList.Remove(_Visitor);
    }

    /// <summary>
    /// 出现访问者
    /// </summary>
    private void DoVisitorEvent()
    {
        m_CurrentVisitor = GetRandomVisitor();
        if (m_CurrentVisitor != null) {
            string tmpT = SELSATIX.U3D.Utilities.NLocalize.Text(m_CurrentVisitor.Title);
            string tmpD = SELSATIX.U3D.Utilities.NLocalize.Text(m_CurrentVisitor.Desc);
            // A true result means the notice is open and OnResponseVisitor will schedule the next
            // event.
            if (TPUI_NormalNotice_TypeB.ShowWindow(tmpT, tmpD, TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, OnResponseVisitor))
                return;
        }
        //现在没有可用的，进入下个周期
        {
            // Reached when no visitor qualifies or the window did not open; a new random delay is
            // drawn.
            float Dotime = UnityEngine.Random.Range(m_MinDuration, m_MaxDuration);
            m_NextEventTime = Time.time + Dotime;
            m_HasNewEvent = true;
        }
    }

    /// <summary>
    /// 响应访问者
    /// </summary>
    /// <param name="_res"></param>
    private void OnResponseVisitor(bool _res)
    {
        // Declining skips the exchange; either answer restarts the cycle.
        if (_res)
            ReceptionVisitor(m_CurrentVisitor);

        //执行完毕，进入下个周期
        {
            float Dotime = UnityEngine.Random.Range(m_MinDuration, m_MaxDuration);
            m_NextEventTime = Time.time + Dotime;
            m_HasNewEvent = true;
        }
    }

    #endregion
    
    #region 辅助类
    /// <summary>
    /// 来访者设置
    /// </summary>
    public class VisitorSetting
    {
        /// <summary>
        /// 索引
        /// </summary>
        public string Symbol;
        /// <summary>
        /// 类型  Talent：有天赋 Gamble：赌博
        /// </summary>
        public string Type;
        /// <summary>
        /// 抵押
        /// </summary>
        public string CostItem;
        /// <summary>
        /// Item
        /// </summary>
        public string RewardItem;
        /// <summary>
        /// Passive
        /// </summary>
        public string RewardPassive;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title;
        /// <summary>
        /// 描述
        /// </summary>
        public string Desc;
        /// <summary>
        /// 成功机率
        /// </summary>
        public float SucceedRate;

        /// <summary>
        /// Raw condition text, turned into groups by SetData; empty text leaves the group null,
        /// which CheckCondGroup treats as passing.
        /// </summary>
        public string show_cond;
        public string hide_cond;

        /// <summary>
        /// 抵押物品
        /// </summary>
        public FmlItemGroup m_CostItems;
        /// <summary>
        /// 奖励物品
        /// </summary>
        public FmlItemGroup m_RewardItems;
        /// <summary>
        /// 奖励天赋
        /// </summary>
        public FmlItemGroup m_RewardTalent;

        /// <summary>
        /// 显示条件
        /// </summary>
        public FmlCondInfoGroup m_Show_cond;
        /// <summary>
        /// 隐藏条件
        /// </summary>
        public FmlCondInfoGroup m_Hide_cond;

        #region method
        /// <summary>
        /// 赋值
        /// </summary>
        public void SetData()
        {
            // Each group is built only from non-empty text, so a missing column leaves its group
            // null and the cost or reward code skips it.
            if (!string.IsNullOrEmpty(CostItem))
                m_CostItems = new FmlItemGroup(CostItem);
            if (!string.IsNullOrEmpty(RewardItem))
                m_RewardItems = new FmlItemGroup(RewardItem);
            if (!string.IsNullOrEmpty(RewardPassive))
                m_RewardTalent = new FmlItemGroup(RewardPassive);

            if (!string.IsNullOrEmpty(show_cond))
                m_Show_cond = new FmlCondInfoGroup(show_cond);
            if (!string.IsNullOrEmpty(hide_cond))
                m_Hide_cond = new FmlCondInfoGroup(hide_cond);
        }
        #endregion
    }
    #endregion
}
