/*
 * Drives an item-pickup window with two grids: tokens for loot offered by a map point, monster
 * drops or a chapter goal, and tokens mirroring the expedition team's packet. One of InitR,
 * InitDrop or InitGoal must run first; each creates the ResItems, PacketItems and MustCollectItem
 * collections if missing, fills the resource grid, then builds the packet grid. AddItemToRoleSpace
 * and AddItemToResurcesSpace update the account's packet or save data first and change tokens and
 * grids only once that call reports success. Closing is refused while any must-collect item
 * remains; otherwise a close message is posted and the window destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D;
using SELSATIX.U3D.Utilities;

public class TPIWin_GetResourcesWindow : NIWindow
{
    //************************************
    private NHexagonMapData.emPointTpye Tpye;
    //*自身
    public NIGridLayoutManager PacketLayoutManager;
    public NIGridLayoutManager ResourcesLayoutManager;
    /// <summary>
    /// Shows the team's current carry weight over its capacity, rewritten in FixedUpdate.
    /// </summary>
    public Text PacketCapacity;
    //**自身拥有
    /// <summary>
    /// 物品在资源
    /// </summary>
    public TPI_ItemRToken ItemGetItemPrefab;               //资源物品块
    //**所有
    public Dictionary<string, TPI_ItemRToken> ResItems;    //这里装载了所有资源的物品块
    public Dictionary<string, TPI_ItemRToken> PacketItems; //这里装载了所有团队的物品块
    //***********************************
    public List<string> MustCollectItem;
    /// <summary>
    /// Set only by InitDrop; it decides which close messages OnBtn_CloseClick posts.
    /// </summary>
    bool IsDropWindow = false;

    #region private
    //信息管理

    NHexagonMapData.EventPointInfo m_info; //获取的数据

    /// <summary>
    /// The window starts as a resource-point window; InitGoal later switches Tpye to chapter goal,
    /// and the type is sent as a number when a non-drop window closes.
    /// </summary>
    void Awake()
    {
        Tpye = NHexagonMapData.emPointTpye.PT_RESOURCE;
        IsDropWindow = false;
    }
   
    /// <summary>
    /// 初始化物品 通过物品表列
    /// </summary>
    /// <param name="info">物品表彩</param>
    public void InitR(NHexagonMapData.EventPointInfo info)
    {
        // A null info keeps any m_info from an earlier call, so CreatResItems rebuilds from the
        // previous point or, with none stored, creates nothing.
        if (info != null)
        {
            m_info = info;
        }
        if (ResItems == null)
        {
            ResItems = new Dictionary<string, TPI_ItemRToken>();
        }
        if (PacketItems == null)
        {
            PacketItems = new Dictionary<string, TPI_ItemRToken>();
        }
        if (MustCollectItem == null)
        {
            MustCollectItem = new List<string>();
        }
        // Resource tokens are built before packet tokens, and both rely on the dictionaries
        // created just above.
        CreatResItems();
        CreatRoleItems();
    }

    public void InitDrop(string MonsterList)
    {
        if (ResItems == null)
        {
            ResItems = new Dictionary<string, TPI_ItemRToken>();
        }
        if (PacketItems == null)
        {
            PacketItems = new Dictionary<string, TPI_ItemRToken>();
        }
        if (MustCollectItem == null)
        {
            MustCollectItem = new List<string>();
        }
        IsDropWindow = true;
        // Monster loot strings are joined into one record string, so CreatDropItems can merge a
        // symbol that several monsters drop into a single token.
        string items = MonsterItems(MonsterList);
        CreatDropItems(items);
        CreatRoleItems();
    }

    public void InitGoal(NHexagonMapData.ChapterGoalData _data)
    {
        Tpye = NHexagonMapData.emPointTpye.PT_CHAPTERGOAL;
        if (ResItems == null)
        {
            ResItems = new Dictionary<string, TPI_ItemRToken>();
        }
        if (PacketItems == null)
        {
            PacketItems = new Dictionary<string, TPI_ItemRToken>();
        }
        if (MustCollectItem == null)
        {
            MustCollectItem = new List<string>();
        }
        // Goal loot goes through the same drop parsing and merge path as monster drops; no map
        // point record is read.
        CreatDropItems(_data.loot);
        CreatRoleItems();
    }
    #endregion
    #region 需要实现的方法
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        return base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data);
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }

    #endregion
    #region 更新事件
    public void FixedUpdate()
    {
        // 最大值
        if ((PacketCapacity != null) && (NFrame.Account != null) && (NFrame.Account.Role != null))
        {
            // Displayed as current weight over carry limit, such as "12/40", on every physics step
            // while an account role exists.
            PacketCapacity.text = NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeWeight + "/" + NFrame.Account.Role.RoleExpeditionTeamPacket.ItemTakeWeight;
        }
    }
    #endregion
    #region 创建
    public void CreatResItems()
    {
        // Needs m_info from InitR and a record for that point symbol in the map manager; otherwise
        // no resource tokens are created.
        if (m_info != null && NHexagonMapManager.Instance != null && NHexagonMapManager.Instance.MapPointRecord != null && NHexagonMapManager.Instance.MapPointRecord.ContainsKey(m_info.point_symbol))
        {
            DataRecord Record = NHexagonMapManager.Instance.MapPointRecord[m_info.point_symbol];
            foreach (RecordInfo info in Record.RecordInfoList)
            {
                TPI_ItemRToken Newobj = Instantiate(ItemGetItemPrefab) as TPI_ItemRToken;
                LayoutElement tle = Newobj.gameObject.GetComponent<LayoutElement>();
                if (ResourcesLayoutManager != null)
                    ResourcesLayoutManager.AddLayoutElement(tle);
                Newobj.InitItem(TPI_ItemRToken.ItemTpye.In_Resources, this, info.UseSybmol, info.Num);

                // Flag names are separated by ';'; each name found in ItemFlags ORs in its bits
                // and unknown names are ignored, so "a;b" with values 2 and 32 gives 34.
                string[] strs = Newobj.m_Item.flag.Split(';');
                int iValue = 0x00;
                foreach (string str in strs)
                {
                    if (NResourceManager.Instance.ItemFlags.ContainsKey(str))
                    {
                        iValue |= NResourceManager.Instance.ItemFlags[str];
                    }
                }
                //任务物品
                if ((iValue & 32) != 0)
                {
                    MustCollectItem.Add(info.UseSybmol);
                }

                // Dictionary.Add throws if a symbol is already a key, so each symbol must appear
                // once here; CreatDropItems merges repeats instead.
                ResItems.Add(info.UseSybmol, Newobj);
            }
        }
    }

    public string MonsterItems(string MonsterList)
    {
        // Monster names are ':'-separated; empty pieces, such as the middle of "A::B", and names
        // missing from MonsterDynamicDic are skipped, and the loot strings are appended in order
        // with nothing between them.
        string[] MonsterItems = MonsterList.Split(':');
        string str = string.Empty;
        if (NResourceManager.Instance != null && NResourceManager.Instance.MonsterDynamicDic != null)
        {
            foreach (string MonsterItem in MonsterItems)
            {
                if (!string.IsNullOrEmpty(MonsterItem) && NResourceManager.Instance.MonsterDynamicDic.ContainsKey(MonsterItem))
                {
                    str += NResourceManager.Instance.MonsterDynamicDic[MonsterItem].loot;
                }
            }
        }
        // Empty when the resource manager or its monster table is absent.
        return str;
    }

    public void CreatDropItems(string Items)
    {
        // Parsed as a "UnitDrop" record; a null record leaves the resource grid unchanged.
        DataRecord Record = NHexagonMapEventManager.ParseRecord("UnitDrop", Items);
        if (Record != null)
        {
            foreach (RecordInfo info in Record.RecordInfoList)
            {
                // A symbol already shown, whether from this record or an earlier call, just gains
                // the count instead of getting a second token.
                if (ResItems.ContainsKey(info.UseSybmol))
                {
                    ResItems[info.UseSybmol].m_Num += info.Num;
                    ResItems[info.UseSybmol].UpItemNum();
                    continue;
                }
                TPI_ItemRToken Newobj = Instantiate(ItemGetItemPrefab) as TPI_ItemRToken;

                LayoutElement tle = Newobj.gameObject.GetComponent<LayoutElement>();
                if (ResourcesLayoutManager != null)
                    ResourcesLayoutManager.AddLayoutElement(tle);
                Newobj.InitItem(TPI_ItemRToken.ItemTpye.In_Resources, this, info.UseSybmol, info.Num);

                string[] strs = Newobj.m_Item.flag.Split(';');
                int iValue = 0x00;
                foreach (string str in strs)
                {
                    if (NResourceManager.Instance.ItemFlags.ContainsKey(str))
                    {
                        iValue |= NResourceManager.Instance.ItemFlags[str];
                    }
                }
                //任务物品
                if ((iValue & 32) != 0)
                {
                    MustCollectItem.Add(info.UseSybmol);
                }

                ResItems.Add(info.UseSybmol, Newobj);
            }
        }
    }

    public void CreatGoalDataGet()
    { }

    public void CreatRoleItems()
    {
        if (NFrame.Account != null && NFrame.Account.Role != null && NFrame.Account.Role.RoleExpeditionTeamPacket != null)
        {
            // Each packet item becomes one token keyed by its symbol and carrying its stack count.
            foreach (NBaseItem item in NFrame.Account.Role.RoleExpeditionTeamPacket.m_Items.Values)
            {
                TPI_ItemRToken Newobj = Instantiate(ItemGetItemPrefab) as TPI_ItemRToken;

                LayoutElement tle = Newobj.gameObject.GetComponent<LayoutElement>();
                if (PacketLayoutManager != null)
                    PacketLayoutManager.AddLayoutElement(tle);
                Newobj.InitItem(TPI_ItemRToken.ItemTpye.In_Packet, this, item.m_DataSource.item_symbol, item.m_Count);

                PacketItems.Add(item.m_DataSource.item_symbol, Newobj);
            }
        }
    }
    #endregion
    /// <summary>
    /// 把物品块 放入资源空间
    /// </summary>
    /// <param name="_Item"></param>
    /// <returns></returns>
    public bool AddItemToResurcesSpace(TPI_ItemRToken _Item)
    {
        // Only tokens currently in the packet grid can move to the resource grid.
        if (_Item == null || _Item.CurTpye != TPI_ItemRToken.ItemTpye.In_Packet)
            return false;

        if (ResItems.ContainsKey(_Item.m_Item.item_symbol))
        {
            // The packet gives up one unit before any token changes, so a RemoveFailed result
            // leaves both grids as they were.
            NExpeditionPacket.ExpeditionMessage message = NFrame.Account.Role.RoleExpeditionTeamPacket.RemoveItemEX(_Item.m_Item.item_symbol, 1);
            if (message == NExpeditionPacket.ExpeditionMessage.RemoveFailed)
            {
                //移除失败
                return false;
            }
            else
            {
                TPI_ItemRToken target = ResItems[_Item.m_Item.item_symbol];
                target.m_Num++;
                target.UpItemNum();
                _Item.m_Num--;
                // A packet token emptied to zero is dropped from PacketItems and from the packet
                // grid.
                if (_Item.m_Num <= 0)
                {
                    PacketItems.Remove(_Item.m_ItemSymbol);
                    LayoutElement tle = _Item.GetComponent<LayoutElement>();
                    PacketLayoutManager.RemoveLayoutElement(tle);
                }
                return true;
            }
        }
        else
        {
            NExpeditionPacket.ExpeditionMessage message = NFrame.Account.Role.RoleExpeditionTeamPacket.RemoveItemEX(_Item.m_Item.item_symbol, 1);
            if (message == NExpeditionPacket.ExpeditionMessage.RemoveFailed)
            {
                //移除失败
                return false;
            }
            else
            {
                // No resource token exists for this symbol yet, so a new one with count 1 is added
                // to the resource grid.
                TPI_ItemRToken Newobj = Instantiate(ItemGetItemPrefab) as TPI_ItemRToken;

                LayoutElement tle = Newobj.gameObject.GetComponent<LayoutElement>();
                if (ResourcesLayoutManager != null)
                    ResourcesLayoutManager.AddLayoutElement(tle);

                Newobj.InitItem(TPI_ItemRToken.ItemTpye.In_Resources, this, _Item.m_ItemSymbol, 1);
                ResItems.Add(Newobj.m_ItemSymbol, Newobj);
                _Item.m_Num--;
                if (_Item.m_Num <= 0)
                {
                    PacketItems.Remove(_Item.m_ItemSymbol);
                    LayoutElement tle2 = _Item.GetComponent<LayoutElement>();
                    PacketLayoutManager.RemoveLayoutElement(tle2);
                }
                return true;
            }
        }
    }
    /// <summary>
    /// 把物品块 放入英雄物品栏
    /// </summary>
    /// <param name="_Item"></param>
    /// <returns></returns>
    public bool AddItemToRoleSpace(TPI_ItemRToken _Item)
    {
        // Only tokens currently in the resource grid can move toward the role.
        if (_Item == null || _Item.CurTpye != TPI_ItemRToken.ItemTpye.In_Resources)
            return false;

        string[] strs = _Item.m_Item.flag.Split(';');
        int iValue = 0x00;
        foreach (string str in strs)
        {
            if (NResourceManager.Instance.ItemFlags.ContainsKey(str))
            {
                iValue |= NResourceManager.Instance.ItemFlags[str];
            }
        }
        // Items without flag bit 2 go into the team packet one unit per call; items with that bit
        // take the else branch.
        if ((iValue & 2) == 0)
        {
            // AddFailed and NoSpace both return false before any token changes; every other result
            // is treated as success.
            NExpeditionPacket.ExpeditionMessage message = NFrame.Account.Role.RoleExpeditionTeamPacket.AddItemEX(_Item.m_Item.item_symbol, 1);
            if (message == NExpeditionPacket.ExpeditionMessage.AddFailed)
            {
                return false;
            }
            else if (message == NExpeditionPacket.ExpeditionMessage.NoSpace)
            {
                //空间不足
                return false;
            }
            else//成功
            {
                // An existing packet token for the symbol gains one unit; otherwise a new packet
                // token with count 1 is created.
                if (PacketItems.ContainsKey(_Item.m_Item.item_symbol))
                {
                    PacketItems[_Item.m_Item.item_symbol].m_Num++;
                    PacketItems[_Item.m_Item.item_symbol].UpItemNum();
                    _Item.m_Num--;
                    _Item.UpItemNum();
                    if (_Item.m_Num <= 0)
                    {
                        ResItems.Remove(_Item.m_ItemSymbol);
                        LayoutElement tle2 = _Item.GetComponent<LayoutElement>();
                        ResourcesLayoutManager.RemoveLayoutElement(tle2);
                    }
                    return true;
                }
                else
                {
                    TPI_ItemRToken Newobj = Instantiate(ItemGetItemPrefab) as TPI_ItemRToken;
                    LayoutElement tle = Newobj.gameObject.GetComponent<LayoutElement>();
                    if (PacketLayoutManager != null)
                        PacketLayoutManager.AddLayoutElement(tle);

                    Newobj.InitItem(TPI_ItemRToken.ItemTpye.In_Packet, this, _Item.m_Item.item_symbol, 1);
                    PacketItems.Add(_Item.m_Item.item_symbol, Newobj);
                    _Item.m_Num--;
                    _Item.UpItemNum();
                    if (_Item.m_Num <= 0)
                    {
                        ResItems.Remove(_Item.m_ItemSymbol);
                        LayoutElement tle2 = _Item.GetComponent<LayoutElement>();
                        ResourcesLayoutManager.RemoveLayoutElement(tle2);
                    }
                    return true;
                }
            }
        }
        else
        {
            // Flag-2 items are handed to the role's save data as the whole stack in one call, so
            // the token falls to zero and is removed at once.
            NFrame.Account.Role.AddSaveData(_Item.m_ItemSymbol, _Item.m_Num);
            //添加了这么多物品
            _Item.m_Num -= _Item.m_Num;
            _Item.UpItemNum();
            if (_Item.m_Num <= 0)
            {
                ResItems.Remove(_Item.m_ItemSymbol);
                LayoutElement tle = _Item.GetComponent<LayoutElement>();
                ResourcesLayoutManager.RemoveLayoutElement(tle);
            }
            return true;
        }
    }

    public void GetAllItemToPacket()
    {
        //冒泡按照价格排序下，从高往低放
        List<TPI_ItemRToken> ItemToken = new List<TPI_ItemRToken>(ResItems.Values);
        // Each outer pass swaps the highest remaining price into slot i: prices 3, 9, 5 become 9,
        // 3, 5 after i = 0 and 9, 5, 3 after i = 1.
        for (int i = 0; i < ItemToken.Count; i++)
        {
            for (int j = i + 1; j < ItemToken.Count; j++)
            {
                if (ItemToken[i].m_Item.sell_price < ItemToken[j].m_Item.sell_price)
                {
                    TPI_ItemRToken temp = ItemToken[j];
                    ItemToken[j] = ItemToken[i];
                    ItemToken[i] = temp;
                }
            }
        }

        for (int i = 0; i < ItemToken.Count; i++)
        {
            // After a success j is pulled back while m_Num has dropped by one, so the same token
            // keeps moving units until its count reaches zero; after a failure j advances, so a
            // token that keeps failing is retried until j meets its count before the next, cheaper
            // token is tried.
            for (int j = 0; j < ItemToken[i].m_Num; j++)
            {
                if (AddItemToRoleSpace(ItemToken[i]))
                {
                    j--;
                    continue;
                }
                else
                {
                    continue;
                }
            }
        }
    }

    #region 界面按钮
    public void OnBtn_CollectionALLClick(NIButton Button)
    {
        GetAllItemToPacket();
    }

    public void OnBtn_CloseClick(NIButton button)
    {
        // Any must-collect symbol still present in ResItems blocks closing: its localized name is
        // gathered, and the list is posted with message 11765 instead of closing.
        if (MustCollectItem != null && MustCollectItem.Count > 0)
        {
            List<string> sItems = new List<string>();
            bool send = false;
            foreach (string item in MustCollectItem)
            {
                if (ResItems.ContainsKey(item))
                {
                    string sItemName = NLocalize.Text(NResourceManager.Instance.ItemStaticDic[item].item_name);
                    sItems.Add(sItemName);
                    send = true;
                }
            }
            if (send)
            {
                NFrame.AddMessage(11765, "ddd", IDALL, 0, 0, sItems);
                return;
            }
        }

        if (!IsDropWindow)
        {
            // Carries the point type's integer value followed by ":1".
            string dataStr = ((int)Tpye).ToString() + ":" + 1;
            NFrame.MessagePool.Add(61012, "ResPickUI", IDALL, 0, 0, dataStr); //<关闭物品拾取界面 - 发送给SinglePlayerManager>
            Destroy(this.gameObject);
        }
        else
        {
            NFrame.MessagePool.Add(61014, "DropPickUI", IDALL, 0, 0, null);   //<关闭物品拾取界面 - 发送给TPIUnit_DropCollection>
            NFrame.MessagePool.Add(11307, "ResPickUI", IDALL, 0, 0, null);    //<关闭物品拾取界面>
            Destroy(this.gameObject);
        }
    }
    #endregion
}
