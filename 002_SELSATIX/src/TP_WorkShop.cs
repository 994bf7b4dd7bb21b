/*
 * Lists the production formulas the role can use now and produces items from them. Init caches the
 * role, keeping one set earlier, and builds the list from the "producelist" formulas. ProduceItem
 * charges one cost, logs a PRODUCE_ITEM entry, grants the created items, applies property changes
 * and rebuilds the list. Because that log feeds the visibility test, producing an item can unlock
 * formulas whose parent is that item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSATIX.U3D.Frame;

/// <summary>
/// 工坊系统
/// </summary>
public class TP_WorkShop : MonoBehaviour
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
    public void Init()
    {
        if (m_Role == null)
            m_Role = NFrame.Account.Role;
        UpdateStack();
    }

    /// <summary>
    /// 更新列表
    /// </summary>
    private void UpdateStack()
    {
        // The catalogue is fetched only when the list is null or empty, so inspector entries are
        // kept.
        if (m_ItemFormulas == null || m_ItemFormulas.Count < 1)
        {
            m_ItemFormulas = new List<NFormula>();
            m_ItemFormulas.AddRange(NFormulaSystem.Instance.FindFormulas(string.Empty, -1, "ALL", "producelist"));
        }

        if (m_AvaliableItems == null)
        {
            m_AvaliableItems = new List<NFormula>();
        }
        m_AvaliableItems.Clear();

        foreach (var tmpF in m_ItemFormulas)
        {
            if (tmpF != null)
            {
                bool bShow = true;

                // A formula with a parent is hidden only when the role holds none of it (count
                // zero or less) and has never produced it; owning one or a single past production
                // is enough.
                if (tmpF.m_Parent != null && m_Role.CheckDataInSave(tmpF.m_Parent.m_Symbol.Original) <= 0 &&
                    !NGameDataCollector.CheckCond("PRODUCE_ITEM", tmpF.m_Parent.m_Symbol.Original, "not_less", 1))
                {
                    bShow = false;
                }
                // Formulas that pass the parent test must still meet their own formula conditions.
                if (bShow && !NFormulaFactory.CheckFormulaCond(tmpF))
                    bShow = false;

                if (bShow) AddAvaliableItem(tmpF);
            }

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
            // Same ordering as the shop: descending weight, ties in arrival order; [4,2] plus a 2
            // becomes [4,2,2].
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
    /// 获得普通合成Item列表
    /// </summary>
    /// <returns></returns>
    public NFormula[] GetAvaliableItems()
    {
        return m_AvaliableItems.ToArray();
    }

    /// <summary>
    /// 生产item
    /// </summary>
    /// <param name="_Form"></param>
    public bool ProduceItem(NFormula _Form)
    {
        if (_Form == null)
            return false;

        // An unaffordable cost returns false with nothing logged, granted or shown.
        if (!NFormulaFactory.DoFormulasCost(_Form, m_Role))
            return false;
        NGameDataCollector.AddLog("PRODUCE_ITEM", _Form.m_Symbol.Original, 1);
        NBaseItem[] tmpArr = NFormulaFactory.UseFormulaToCreateItems(_Form);
        if (tmpArr != null)
        {
            foreach (NBaseItem _item in tmpArr)
            {
                if (_item != null && _item.Count > 0)
                {
                    // One production per call, so created counts are added unscaled.
                    m_Role.AddSaveData(_item.Symbol, _item.Count);
                    TipBox.ShowGetItemMSG(_item.Symbol, _item.Count, string.Empty);
                }
            }
        }

        NFormulaFactory.UseFormulaToChangeProp(_Form, m_Role);
        // Rebuilding afterwards lets the new log entry or items reveal further formulas.
        UpdateStack();

        return true;
    }
}
