/*
 * Tracks what the role takes on an expedition. Items live in the inherited m_Items and are weighed
 * against a bag capacity; heroes are counted against a team size; both limits are read from the
 * role's property dictionary. Init rebuilds this state from the entries saved in
 * Role.ExpeditionTeam, sorting each by ID into item or hero through NResourceManager's static
 * tables. The add and remove methods change the in-memory collections and the running totals
 * CurrentTakeWeight and CurrentTakeMemberNum, then mirror the same symbol and count into
 * Role.ExpeditionTeam through UpAddSaveExpedition and UpRemoveSaveExpedition. Init must run first,
 * because Role is unset until then and the limit properties read through it.
 */
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;

public class NExpeditionPacket : NItemCollection
{
    /// <summary>
    /// Bag capacity is the IPT_BAGSIZE property, looked up with the enum name as a string key. It
    /// is 0 when the dictionary or entry is missing, which makes every item with positive capacity
    /// fail the space check.
    /// </summary>
    public int ItemTakeWeight
    {
        get
        {
            if (Role.m_PropDic == null)
            {
                return 0;
            }
            NPropSaveData itempropdata = null;
            if (Role.m_PropDic.TryGetValue(NRole.RolePropTpye.IPT_BAGSIZE.ToString(), out itempropdata))
            {
                return itempropdata.Value;
            }
            return 0;
        }
    }

    /// <summary>
    /// Team size comes from the IPT_TEAMNUM property with the same lookup and fallback; a value of
    /// 0 makes AddHero return NoSpace.
    /// </summary>
    public int ExpeditionMemberNum
    {
        get
        {
            if (Role.m_PropDic == null)
            {
                return 0;
            }
            NPropSaveData teampropdata = null;
            if (Role.m_PropDic.TryGetValue(NRole.RolePropTpye.IPT_TEAMNUM.ToString(), out teampropdata))
            {
                return teampropdata.Value;
            }
            return 0;
        }
    }
    /// <summary>
    /// Sum of capacity times count over the carried items; Init rebuilds it from scratch.
    /// </summary>
    public int CurrentTakeWeight;
    /// <summary>
    /// Sum of the hero counts in TakeHero; Init rebuilds it.
    /// </summary>
    public int CurrentTakeMemberNum;
    /// <summary>
    /// Keyed by hero_symbol from each hero's static data.
    /// </summary>
    public Dictionary<string, NHeroBaseData> TakeHero = new Dictionary<string, NHeroBaseData>();
    private NRole Role;


    public void Init(NRole _Role)
    {
        Role = _Role;
        // With a null role Init logs and returns before touching the totals.
        if (Role == null)
        {
            Debug.Log("role is NULL");
            return;
        }
        if (m_Items == null)
        {
            m_Items = new Dictionary<string, NBaseItem>();
            m_Items.Clear();
        }
        if (TakeHero == null)
        {
            TakeHero = new Dictionary<string, NHeroBaseData>();
            TakeHero.Clear();
        }
        // Totals restart at 0 and are summed again from the saved entries below.
        CurrentTakeWeight = 0;
        CurrentTakeMemberNum = 0;
        //这里添加远征数据的时候 回复镇定数据 还需要对应物品数据
        //武将数据也需要有对应该的武将static数据
        if (Role.ExpeditionTeam != null)
        {
            foreach (NSaveInfoData tmpdata in Role.ExpeditionTeam.TakingDatas.Values)
            {
                if (NResourceManager.Instance != null)
                {
                    //判断ID
                    if (NResourceManager.Instance.ItemStaticDic.ContainsKey(tmpdata.SaveID))
                    {
                        // Item IDs are checked first, so an ID present in both static tables loads
                        // as an item. Weight grows by capacity times count; for example, capacity
                        // 3 with 4 units adds 12.
                        NItemData data = NResourceManager.Instance.ItemStaticDic[tmpdata.SaveID];
                        if (data != null)
                        {
                            NBaseItem tmpnbasedata = new NBaseItem(data, tmpdata.Num);
                            CurrentTakeWeight += (data.bag_capacity * tmpdata.Num);
                            // Uses the inherited AddItem rather than AddItemEX, so there is no
                            // space check and no UpAddSaveExpedition call here.
                            AddItem(tmpnbasedata);
                        }
                    }
                    else if (NResourceManager.Instance.HeroStaticDic.ContainsKey(tmpdata.SaveID))
                    {
                        NHeroData tmpherodata = NResourceManager.Instance.HeroStaticDic[tmpdata.SaveID];
                        if (tmpherodata != null)
                        {
                            NHeroBaseData tmpheroBasedata = new NHeroBaseData(tmpherodata, tmpdata.Num);
                            // Only the first saved entry for a hero symbol is counted; later
                            // entries with the same symbol are skipped.
                            if (!TakeHero.ContainsKey(tmpheroBasedata.m_DataSource.hero_symbol))
                            {
                                TakeHero.Add(tmpheroBasedata.m_DataSource.hero_symbol, tmpheroBasedata);
                                CurrentTakeMemberNum += tmpheroBasedata.m_Count;
                            }
                        }
                    }
                }
            }
        }
    }

    public enum ExpeditionMessage
    {
        Succeed = 0,
        NoSpace = 1,
        AddFailed = 2,
        RemoveFailed = 3,
    }


    /// <summary>
    /// 默认的添加武将做为出征队员  添加条件 足够的空位 有足够武将数据 数据库有该武将
    /// </summary>
    /// <param name="_HeroSymbol"></param>
    /// <param name="Count"></param>
    public ExpeditionMessage AddHero(string _HeroSymbol, int Count)
    {
        // Free slots are team size minus heroes taken. With team size 5 and 3 taken, 2 slots are
        // free: Count 2 is added in full, while Count 4 goes to the clamping branch below.
        if (Count <= 0)
        {
            return ExpeditionMessage.AddFailed;
        }
        int tmpSpace = ExpeditionMemberNum - CurrentTakeMemberNum;
        if (tmpSpace <= 0)
        {
            return ExpeditionMessage.NoSpace;
        }
        if ((tmpSpace - Count) >= 0)
        {
            //数据库查询mony数据
            if (NResourceManager.Instance.HeroStaticDic.ContainsKey(_HeroSymbol))
            {
                NHeroData data = NResourceManager.Instance.HeroStaticDic[_HeroSymbol];
                if (data != null)
                {
                    NHeroBaseData tmpbasedata = new NHeroBaseData(data, Count);
                    // A hero that is already taken gets its count raised instead of a second
                    // entry.
                    if (TakeHero.ContainsKey(tmpbasedata.m_DataSource.hero_symbol))
                    {
                        NHeroBaseData tmpdata = TakeHero[tmpbasedata.m_DataSource.hero_symbol];
                        if (tmpdata != null)
                        {
                            tmpdata.m_Count += Count;
                        }
                        //添加总的武将数量
                        CurrentTakeMemberNum += Count;
                        //保存使用
                        UpAddSaveExpedition(tmpbasedata.m_DataSource.hero_symbol, Count);
                        return ExpeditionMessage.Succeed;
                    }
                    else
                    {
                        TakeHero.Add(tmpbasedata.m_DataSource.hero_symbol, tmpbasedata);
                        //添加总的武将数量
                        CurrentTakeMemberNum += Count;
                        //保存使用
                        UpAddSaveExpedition(tmpbasedata.m_DataSource.hero_symbol, Count);
                        return ExpeditionMessage.Succeed;
                    }
                }
            }
        }
        else
        {
            // Clamping branch: only the free slots are added, so a request for 4 with 2 free adds
            // 2 and returns Succeed.
            if (NResourceManager.Instance.HeroStaticDic.ContainsKey(_HeroSymbol))
            {
                NHeroData data = NResourceManager.Instance.HeroStaticDic[_HeroSymbol];
                if (data != null)
                {
                    NHeroBaseData tmpbasedata = new NHeroBaseData(data, tmpSpace);
                    if (TakeHero.ContainsKey(tmpbasedata.m_DataSource.hero_symbol))
                    {
                        NHeroBaseData tmpdata = TakeHero[tmpbasedata.m_DataSource.hero_symbol];
                        if (tmpdata != null)
                        {
                            tmpdata.m_Count += tmpSpace;
                        }
                        else
                        {
                            TakeHero.Add(tmpbasedata.m_DataSource.hero_symbol, tmpbasedata);
                        }
                        //添加总的武将数量
                        CurrentTakeMemberNum += tmpSpace;
                        //保存使用
                        UpAddSaveExpedition(tmpbasedata.m_DataSource.hero_symbol, tmpSpace);
                        return ExpeditionMessage.Succeed;
                    }
                }
            }
        }
        return ExpeditionMessage.AddFailed;
    }

    /// <summary>
    /// 默认的从出征队员内删除武将
    /// </summary>
    /// <param name="_HeroSymbol"></param>
    /// <param name="Count"></param>
    public ExpeditionMessage RemoveHero(string _HeroSymbol, int Count)
    {
        // Unknown symbols return RemoveFailed. A known hero loses Count, and its entry is dropped
        // once its count reaches 0 or below; the total drops by the requested Count.
        if (Count <= 0)
        {
            return ExpeditionMessage.RemoveFailed;
        }
        if (TakeHero.ContainsKey(_HeroSymbol))
        {
            NHeroBaseData tmpbasedata = TakeHero[_HeroSymbol];
            if (tmpbasedata != null)
            {
                tmpbasedata.m_Count -= Count;
                if (tmpbasedata.m_Count <= 0)
                {
                    TakeHero.Remove(_HeroSymbol);
                }
            }
            CurrentTakeMemberNum -= Count;
            UpRemoveSaveExpedition(_HeroSymbol, Count);
            return ExpeditionMessage.Succeed;
        }
        return ExpeditionMessage.RemoveFailed;
    }

    /// <summary>
    /// 尝试添加 满背包返回剩余容量
    /// </summary>
    /// <param name="_Symbol"></param>
    /// <param name="_Count"></param>
    /// <returns></returns>
    public int TryAddItemEX(string _Symbol, int _Count)
    {
        // Reports how many units would fit, without changing anything. It returns the full count
        // if capacity times count fits the free weight, otherwise the free weight divided by
        // capacity, rounded down. Example: bag size 20 with 14 used leaves 6; item capacity 4
        // times 3 units needs 12, so 6 / 4 returns 1. An empty symbol, a non-positive count, an
        // unknown item or a missing resource manager returns 0.
        if (string.IsNullOrEmpty(_Symbol))
        {
            return 0;
        }
        if (_Count <= 0)
        {
            return 0;
        }
        //获得剩余容量
        int tmpspace = ItemTakeWeight - CurrentTakeWeight;
        NItemData nitemdata = null;
        if (NResourceManager.Instance == null || !NResourceManager.Instance.ItemStaticDic.TryGetValue(_Symbol, out nitemdata))
        {
            return 0;
        }
        if (tmpspace < (nitemdata.bag_capacity * _Count))
        {
            return (tmpspace/nitemdata.bag_capacity);
        }
        else
        {
            return _Count;
        }
    }


    /// <summary>
    /// 弃用的方法 底层方法 上层方法 请直接调用 TryAddItemEx  参数为当前远征背包容量
    /// </summary>
    /// <param name="_Symbol"></param>
    /// <param name="_Count"></param>
    /// <returns></returns>
    public ExpeditionMessage AddItemEX(string _Symbol, int _Count)
    {
        // Empty symbols and non-positive counts are rejected before any lookup.
        if (string.IsNullOrEmpty(_Symbol))
        {
            return ExpeditionMessage.AddFailed;
        }
        if (_Count <= 0)
        {
            return ExpeditionMessage.AddFailed;
        }
        int tmpnowBagSize = ItemTakeWeight - CurrentTakeWeight;
        NBaseItem tmpbaseitem = null;
        if (m_Items.TryGetValue(_Symbol, out tmpbaseitem))
        {
            //容量等于0 直接添加 不需要接算容量
            if (tmpbaseitem.Capacity <= 0)
            {
                // Items with capacity 0 or less skip the weight check and leave CurrentTakeWeight
                // unchanged.
                tmpbaseitem.Count += _Count;
                UpAddSaveExpedition(tmpbaseitem.Symbol, _Count);
                return ExpeditionMessage.Succeed;
            }
            // Example: 10 free with capacity 4 times 3 units gives -2, so the add is refused with
            // NoSpace and message 21764, and state is left untouched.
            int tmpspace = tmpnowBagSize - (tmpbaseitem.Capacity * _Count);
            //无法添加
	        if (tmpspace < 0)
            {
                NFrame.AddMessage(21764, "ddd", "NO_ALL", 0, 0, null);
	            return ExpeditionMessage.NoSpace;
	        }
            // The save mirror, the weight and the count are updated in that order, and only after
            // the space check has passed.
            UpAddSaveExpedition(tmpbaseitem.Symbol, _Count);
            CurrentTakeWeight += (tmpbaseitem.Capacity * _Count);
            tmpbaseitem.Count += _Count;
            Debug.Log("当前携带配重为 ==" + CurrentTakeWeight);
            return ExpeditionMessage.Succeed;
        }
        else if( NResourceManager.Instance != null && NResourceManager.Instance.ItemStaticDic.ContainsKey(_Symbol))
        {
           // A first-time item is built from its static data with the requested count and enters
           // m_Items only after passing the same checks.
           NBaseItem tmpitem = new NBaseItem(NResourceManager.Instance.ItemStaticDic[_Symbol], _Count);
           if (tmpitem.Capacity <= 0)
           {
               tmpbaseitem = tmpitem;
               m_Items.Add(tmpbaseitem.Symbol, tmpbaseitem);
               UpAddSaveExpedition(tmpbaseitem.Symbol, _Count);
               return ExpeditionMessage.Succeed;
           }

         tmpbaseitem = tmpitem;
         int tmpnowSpace = tmpnowBagSize - (tmpbaseitem.Capacity * _Count);
         if (tmpnowSpace < 0)
         {
             NFrame.AddMessage(21764, "ddd", "NO_ALL", 0, 0, null);
             return ExpeditionMessage.NoSpace;
         }
         UpAddSaveExpedition(tmpbaseitem.Symbol, _Count);
         CurrentTakeWeight += (tmpbaseitem.Capacity*_Count);
         m_Items.Add(tmpbaseitem.Symbol, tmpbaseitem);
         return ExpeditionMessage.Succeed;
        }
        return ExpeditionMessage.Succeed;
    }

    /// <summary>
    /// 新的 从远征背包内删除物品
    /// </summary>
    /// <param name="_Symbol"></param>
    /// <param name="_Count"></param>
    /// <returns></returns>
    public ExpeditionMessage RemoveItemEX(string _Symbol, int _Count)
    {
        if (string.IsNullOrEmpty(_Symbol))
        {
            return ExpeditionMessage.RemoveFailed;
        }
        if (_Count <= 0)
        {
            return ExpeditionMessage.RemoveFailed;
        }
        NBaseItem tmpitem = null;
        // Weight drops by capacity times the requested count, computed before RemoveItems runs;
        // the entry is removed if its Count is 0 or below afterwards.
        if (m_Items.TryGetValue(_Symbol, out tmpitem))
        {
            //减去原来的容量
            CurrentTakeWeight -= tmpitem.Capacity * _Count;
            RemoveItems(_Symbol, _Count);
            UpRemoveSaveExpedition(_Symbol, _Count);
            if (tmpitem.Count <= 0)
                m_Items.Remove(_Symbol);
        }
        else
        {
            return ExpeditionMessage.RemoveFailed;
        }
        return ExpeditionMessage.Succeed;
    }

    /// <summary>
    /// 保存远征添加数据
    /// </summary>
    /// <param name="_Symbol"></param>
    /// <param name="Count"></param>
    protected void UpAddSaveExpedition(string _Symbol, int Count)
    {
        // Does nothing without a role or an expedition team, so in-memory changes are not mirrored
        // in that case.
        if (Role != null && Role.ExpeditionTeam != null)
        {
            Role.ExpeditionTeam.AddData(_Symbol, Count);
        }
    }

    /// <summary>
    /// 保存远征删除数据
    /// </summary>
    /// <param name="_Symbol"></param>
    /// <param name="Count"></param>
    protected void UpRemoveSaveExpedition(string _Symbol, int Count)
    {
        if (Role != null && Role.ExpeditionTeam != null)
        {
            Role.ExpeditionTeam.RemoveData(_Symbol, Count);
        }
    }

    /// <summary>
    /// 删除团队里的指定英雄 将对应人数加到已死亡数据列表里
    /// </summary>
    /// <param name="_HeroSymbol"></param>
    /// <param name="_Count"></param>
    public void RemoveDeadHero(string _HeroSymbol, int _Count)
    {
        // The dead count is recorded on the role only when RemoveHero succeeds, that is, when the
        // hero was taken and Count is positive.
        ExpeditionMessage tmpmessage = RemoveHero(_HeroSymbol, _Count);
        if (tmpmessage == ExpeditionMessage.Succeed)
        {
            Role.AddDeadHero(_HeroSymbol, _Count);
        }
    }
}
