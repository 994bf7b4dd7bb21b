/*
 * Sells a map point's items. Init stores the event point, titles the window and builds item tokens
 * from that point's DataRecord, keeping the record so Buy can update stock in place. OnEnable
 * hides the object named UI_Map_Window and OnBtn_CloseClick shows it again; OnBtn_BackClick leaves
 * it hidden. Buy checks every cost and reports all shortages in one 11760 message. It then deducts
 * the costs, adds the item to save data or the expedition packet depending on its flag bits,
 * updates stock and saves.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using System.Collections.Generic;
using System;
using DG.Tweening;
using SELSATIX.U3D.Utilities;

public class TPIWin_MapShopWindow : NIWindow {

    public TPI_ItemToken TokenPrefab;
    public UnityEngine.UI.Text WinowName;
    public NIGridLayoutManager LayoutManager;

    NHexagonMapData.EventPointInfo m_info;
    DataRecord RecordDataRef;
    /// <summary>
    /// Overwritten by the lookup in OnEnable, so any value set beforehand is replaced.
    /// </summary>
    public GameObject control_Object;

    public void Init(NHexagonMapData.EventPointInfo _Info) {

        m_info = _Info;
        WinowName.text = "商店";

        CreatItems();
    }


    /// <summary>
    /// Instantiating an active prefab runs OnEnable before Instantiate returns, so the map window
    /// is hidden even before Init is called.
    /// </summary>
    private void OnEnable() {

        // GameObject.Find returns only active objects, so an OnEnable after the map window is
        // already hidden leaves this field null.
        control_Object = GameObject.Find("UI_Map_Window");
        if (control_Object != null) {

            control_Object.SetActive(false);
        
        }
    }

    public void CreatItems() {

        // As in the inn, no tokens are built unless the manager, its dictionary and m_info exist
        // and the point symbol is a key.
        if (NHexagonMapManager.Instance != null && NHexagonMapManager.Instance.MapPointRecord != null)
        {

            if (m_info != null && NHexagonMapManager.Instance.MapPointRecord.ContainsKey(m_info.point_symbol))
            {

                DataRecord record = NHexagonMapManager.Instance.MapPointRecord[m_info.point_symbol];
                if (record != null)
                {
                    RecordDataRef = record;
                    foreach (RecordInfo info in record.RecordInfoList)
                    {
                        TPI_ItemToken clone = GameObject.Instantiate(TokenPrefab) as TPI_ItemToken;
                        UnityEngine.UI.LayoutElement layout = clone.GetComponent<UnityEngine.UI.LayoutElement>();
                        LayoutManager.AddLayoutElement(layout);
                        clone.InitItem(info.UseSybmol,this, info.Num);

                    }
                }
            }
        }
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        return base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data);
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }

    public void OnBtn_BackClick(NIButton Button) {

        NFrame.MessagePool.Add(61012, string.Empty, IDALL, 0, 0, null);

        GameObject.Destroy(this.gameObject);
    }

    public void OnBtn_CloseClick(NIButton Button) {

        if (control_Object != null) {

            control_Object.SetActive(true);
        
        }
        NFrame.MessagePool.Add(61012, string.Empty, IDALL, 0, 0, null);

        GameObject.Destroy(this.gameObject);
    }

    public bool Buy(TPI_ItemToken Item) {

        if (Item == null)
            return false;

        if (NFrame.Account != null && NFrame.Account.Role != null)
        {
            if (NFormulaSystem.Instance != null) {

                NFormula formula = NFormulaSystem.Instance.FindFormula(Item.m_Item.item_symbol,-1);
                // CanUseFormula stays true only if every cost is covered. All short names are
                // collected, so the player sees the whole list at once.
                bool CanUseFormula = true;
                List<string> noenoughList = new List<string>();
                foreach (FmlItem item in formula.m_Cost)
                {
                    int InPacketOfItemNum = NFrame.Account.Role.CheckDataInSave(item.m_Symbol);
                    if (item.m_Number > InPacketOfItemNum)
                    {
                        string name = NResourceManager.Instance.ItemStaticDic[item.m_Symbol].item_name;
                        name = NLocalize.Text(name);
                        noenoughList.Add(name);
                        CanUseFormula = false;
                    }
                }

                if (!CanUseFormula)
                {

                    // The list of localised names of short items travels as the message data.
                    NFrame.AddMessage(11760, "ddd", IDALL, 0, 0, noenoughList);
                    return false;
                }
            }

            RecordInfo info = null;
            foreach (RecordInfo reinfo in RecordDataRef.RecordInfoList)
            {
                if (reinfo.UseSybmol == Item.m_Item.item_symbol)
                {
                    info = reinfo;
                    break;
                }
            }
            if (info == null)
                return false;

            if (NFormulaSystem.Instance != null)
            {

                NFormula formula = NFormulaSystem.Instance.FindFormula(Item.m_Item.item_symbol, -1);

                foreach (FmlItem item in formula.m_Cost)
                {
                    NFrame.Account.Role.SubSaveData(item.m_Symbol, item.m_Number);
                }
            }

            string itemsymbol = Item.m_Item.item_symbol;
            // The flag field is split on ';'. Known names OR their bits together and unknown names
            // are ignored. For example, "A;B" with A = 1 and B = 2 gives 3.
            string[] flags = NResourceManager.Instance.ItemStaticDic[itemsymbol].flag.Split(';');
            int value = 0;
            foreach (string flag in flags)
            {
                if (NResourceManager.Instance.ItemFlags.ContainsKey(flag))
                {
                    value |= NResourceManager.Instance.ItemFlags[flag];
                }
            }
            // With bit value 2 clear, the item goes to save data. With it set, as in the 3 above,
            // it goes to the expedition team packet.
            if ((value & 2) == 0)
            {
                NFrame.Account.Role.AddSaveData(itemsymbol, 1);
            }
            else
            {
                NFrame.Account.Role.RoleExpeditionTeamPacket.AddItemEX(itemsymbol, 1);

            }

            TipBox.AddInfo("购买"+NLocalize.Text(Item.m_Item.item_name) + "成功");

            // The stock follows the inn's rule: it decrements only above 0, and an exact 0 removes
            // the entry and its grid element.
            if (info.Num > 0) {
                info.Num -= 1;
            }

            if (info.Num == 0) {

                RecordDataRef.RecordInfoList.Remove(info);
                UnityEngine.UI.LayoutElement layout = Item.GetComponent<UnityEngine.UI.LayoutElement>();
                LayoutManager.RemoveLayoutElement(layout);

            }

            NSavingManager.Instance.Save();

            return true;

        }
        return false;
    }
}
