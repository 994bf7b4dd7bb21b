/*
 * Shows the inn's heroes for the map point it was opened from and recruits them. Init stores the
 * event point, sets the title and builds hero tokens from that point's DataRecord in
 * NHexagonMapManager.MapPointRecord. The record is kept in RecordDataRef so Buy can decrement and
 * remove its entries in place. Buy checks costs against saved data, deducts them, adds the hero,
 * updates stock and saves. Both close buttons post 61012 to IDALL and destroy the window.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using System.Collections.Generic;
using DG.Tweening;
using SELSATIX.U3D.Utilities;

public class TPIWin_INNWindow : NIWindow {

    public TPI_HeroToken TokenPrefab;
    public UnityEngine.UI.Text WinowName;
    public NIGridLayoutManager LayoutManager;

    NHexagonMapData.EventPointInfo m_info;
    /// <summary>
    /// Holds the same record object stored in MapPointRecord, so stock changes made by Buy are
    /// visible through the map manager too.
    /// </summary>
    DataRecord RecordDataRef;

    public void Init(NHexagonMapData.EventPointInfo _Info) {

        m_info = _Info;
        WinowName.text = "旅店";

        CreatHeros();
    }

    /// <summary>
    /// Builds nothing unless the manager, its record dictionary and m_info all exist and the point
    /// symbol is a key. Otherwise the grid stays empty and RecordDataRef stays unset.
    /// </summary>
    public void CreatHeros() {

        if (NHexagonMapManager.Instance != null && NHexagonMapManager.Instance.MapPointRecord != null && m_info!=null)
        {

            if (NHexagonMapManager.Instance.MapPointRecord.ContainsKey(m_info.point_symbol)) {

                DataRecord record = NHexagonMapManager.Instance.MapPointRecord[m_info.point_symbol];
                if (record != null)
                {
                    RecordDataRef = record;
                    foreach (RecordInfo info in record.RecordInfoList)
                    {
                        TPI_HeroToken clone = GameObject.Instantiate(TokenPrefab) as TPI_HeroToken;
                        UnityEngine.UI.LayoutElement layout = clone.GetComponent<UnityEngine.UI.LayoutElement>();
                        LayoutManager.AddLayoutElement(layout);
                        // Each token gets its hero symbol, this window, the remaining count and
                        // true.
                        clone.InitHero(info.UseSybmol, this,info.Num, true);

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

        NFrame.MessagePool.Add(61012, string.Empty, IDALL, 0, 0, null);

        GameObject.Destroy(this.gameObject);
    }

    public bool Buy(TPI_HeroToken Hero) {

        if (Hero == null)
            return false;

        if (NFrame.Account != null && NFrame.Account.Role != null)
        {
            if (NFormulaSystem.Instance != null) {

                NFormula formula = NFormulaSystem.Instance.FindFormula(Hero.m_Hero.hero_symbol,-1);
                bool CanUseFormula = false;
                // CanUseFormula turns true when any cost is short. Each short item shows its own
                // tip, and any shortage returns false before anything changes.
                foreach (FmlItem item in formula.m_Cost)
                {
                    int InPacketOfItemNum = NFrame.Account.Role.CheckDataInSave(item.m_Symbol);
                    // For example, a cost of 10 with 7 in save counts as short. The tip uses the
                    // item's localised name.
                    if (item.m_Number > InPacketOfItemNum)
                    {
                        string name = NResourceManager.Instance.ItemStaticDic[item.m_Symbol].item_name;
                        CanUseFormula = true;
                        TipBox.AddInfo(NLocalize.Text(name) + "不足");
                    }
                }

                if (CanUseFormula)
                {
                    return false;
                }
            }

            RecordInfo info = null;
            // A hero missing from the record aborts the purchase before any cost is deducted.
            foreach (RecordInfo reinfo in RecordDataRef.RecordInfoList)
            {
                if (reinfo.UseSybmol == Hero.m_Hero.hero_symbol)
                {
                    info = reinfo;
                    break;
                }
            }
            if (info == null)
                return false;

            if (NFormulaSystem.Instance != null)
            {

                // Costs are deducted only after both checks pass; the formula is looked up again
                // here.
                NFormula formula = NFormulaSystem.Instance.FindFormula(Hero.m_Hero.hero_symbol, -1);

                foreach (FmlItem item in formula.m_Cost)
                {
                    NFrame.Account.Role.SubSaveData(item.m_Symbol, item.m_Number);
                }
            }

            NFrame.Account.Role.AddSaveData(Hero.m_Hero.hero_symbol, 1);
            TipBox.AddInfo("招募英雄"+NLocalize.Text(Hero.m_Hero.hero_name) + "成功");

            // A count of 1 drops to 0, which removes the entry and the token's grid element; a
            // count of 3 becomes 2 and stays. A count at or below 0 is never decremented, and only
            // an exact 0 is removed.
            if (info.Num > 0) {
                info.Num -= 1;
            }

            if (info.Num == 0) {

                RecordDataRef.RecordInfoList.Remove(info);
                UnityEngine.UI.LayoutElement layout = Hero.GetComponent<UnityEngine.UI.LayoutElement>();
                LayoutManager.RemoveLayoutElement(layout);
            
            }

            // Saving happens after all save data and record changes are made.
            NSavingManager.Instance.Save();

            return true;
          
        }
        return false;
    }

}
