/*
 * Builds the shop's list of purchasable formulas for the current role and carries out purchases.
 * Init caches the role from the account and fills the list; it has to run before GetStackList or
 * BuyStack, which both use that cached role and list. UpdateStack filters the "shoplist" formulas
 * by their show condition or, lacking one, by the role's saved count of the parent item, and
 * AddAvaliableItem keeps the result ordered by descending weight. A paid purchase grants items,
 * applies property changes and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSATIX.U3D.Frame;

/// <summary>
/// 商店系统
/// </summary>
public class TP_Store : MonoBehaviour
{
    /// <summary>
    /// 可用普通合成item列表
    /// </summary>
    public List<NFormula> m_ItemFormulas;

    /// <summary>
    /// 事件列表
    /// </summary>
    private List<NFormula> m_AvaliableItems;

    /// <summary>
    /// 当前角色
    /// </summary>
    private NRole m_Role;

    /// <summary>
    /// 初始化
    /// </summary>
    public void  Init()
    {
        m_Role = NFrame.Account.Role;
        UpdateStack();
    }

    /// <summary>
    /// 获得Item列表
    /// </summary>
    /// <returns></returns>
    public NFormula[] GetStackList()
    {
        return m_AvaliableItems.ToArray();
    }

    /// <summary>
    /// 更新列表
    /// </summary>
    private void UpdateStack()
    {
        // The catalogue is fetched only when the list is null or empty, so entries assigned in the
        // inspector are kept.
        if (m_ItemFormulas == null || m_ItemFormulas.Count < 1)
        {
            m_ItemFormulas = new List<NFormula>();
            m_ItemFormulas.AddRange(NFormulaSystem.Instance.FindFormulas(string.Empty, -1, "ALL", "shoplist"));
        }

        if (m_AvaliableItems == null)
        {
            m_AvaliableItems = new List<NFormula>();
        }
        m_AvaliableItems.Clear();

        foreach (var tmpF in m_ItemFormulas)
        {
            if (tmpF.m_Show_cond.IsNULL)
            {
                // With no show condition, an item is listed only if it has a parent and
                // CheckDataInSave on the parent's symbol returns zero or more.
                if(tmpF.m_Parent != null && m_Role.CheckDataInSave(tmpF.m_Parent.m_Symbol.Original) >= 0)
                    AddAvaliableItem(tmpF);
            }
            else
                if (NFormulaFactory.CheckFormulaCond(tmpF))
                    AddAvaliableItem(tmpF);
        }
    }

    /// <summary>
    /// 添加Item到列表中
    /// </summary>
    /// <param name="_Item"></param>
    private void AddAvaliableItem(NFormula _Item)
    {
        // Duplicates are rejected, so a formula appears at most once.
        if (_Item == null || m_AvaliableItems.Contains(_Item))
            return;

        if (m_AvaliableItems.Count < 1)
        {
            m_AvaliableItems.Add(_Item);
        }
        else
        {
            bool bInsert = false;
            // Inserts before the first entry of lower weight: weights [5,3,1] plus a 3 become
            // [5,3,3,1], so equal weights keep arrival order.
            for (int i = 0, icount = m_AvaliableItems.Count; i < icount; i++)
            {
                if (m_AvaliableItems[i].m_Weight < _Item.m_Weight)
                {
                    bInsert = true;
                    m_AvaliableItems.Insert(i, _Item);
                    break;
                }
            }
            if (!bInsert)
                m_AvaliableItems.Add(_Item);
        }
    }

    /// <summary>
    /// 购买物品
    /// </summary>
    /// <param name="_Form"></param>
    public void BuyStack(NFormula _Form)
    {
        BuyStack(_Form, 1);
    }

    /// <summary>
    /// 购买物品
    /// </summary>
    /// <param name="_Form"></param>
    public void BuyStack(NFormula _Form,int _Count)
    {
        if (_Form == null || _Count < 1) return;

        // If the cost for _Count units cannot be paid, CheckFormulaShort names the missing item
        // for a tip and nothing is granted.
        if (!NFormulaFactory.DoFormulasCost(_Form, m_Role, _Count))
        {
            string sShort = string.Empty;
            NFormulaFactory.CheckFormulaShort(_Form, m_Role, _Count, out sShort);
            if (!string.IsNullOrEmpty(sShort))
            {
                string sMsg = "你没有足够的" + NItemDataBase.GetItemName(sShort);
                TipBox.AddInfo(sMsg);
            }
            return;
        }

        //获得奖励
        if (_Form.m_Reward == null || _Form.m_Reward.Count < 1)
        {
            // A formula without reward entries grants its own symbol, _Count times.
            m_Role.AddSaveData(_Form.m_Symbol.Original, _Count);
            NGameDataCollector.AddLog("BUY_ITEM", _Form.m_Symbol.Original, _Count);
            TipBox.ShowGetItemMSG(_Form.m_Symbol.Symbol, _Count, string.Empty);
        }
        else
        {
            NBaseItem[] tmpArr = NFormulaFactory.UseFormulaToCreateItems(_Form);
            if (tmpArr != null && tmpArr.Length > 0)
            {
                foreach (NBaseItem _item in tmpArr)
                {
                    if (_item != null && _item.Count > 0)
                    {
                        // Each created item's count is multiplied by the purchase count, e.g. 2
                        // per unit bought 3 times adds 6.
                        m_Role.AddSaveData(_item.Symbol, _item.Count * _Count);
                        NGameDataCollector.AddLog("BUY_ITEM", _item.Symbol, _item.Count * _Count);
                        TipBox.ShowGetItemMSG(_item.Symbol, _item.Count * _Count, string.Empty);
                    }
                }
            }
        }

        NFormulaFactory.UseFormulaToChangeProp(_Form, m_Role);
        // Rebuilding afterwards lets changed ownership or conditions add or remove shop entries.
        UpdateStack();
    }
}
