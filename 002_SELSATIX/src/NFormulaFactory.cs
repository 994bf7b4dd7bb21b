/*
 * Static helpers that check and pay a formula's material cost against a role's saved data. They
 * also turn a formula's rewards into items, apply its property changes, and test its show and hide
 * conditions. Cost checks scale each amount by a multiplier and round up, and DoFormulasCost runs
 * the full check before it deducts anything. CreateItemViaFormula chains lookup through
 * NFormulaSystem, payment and item creation. Overloads without a role use the account's role,
 * which is fetched once and cached in a static field.
 */
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;

/// <summary>
/// 公式工厂类
/// </summary>
public class NFormulaFactory : MonoBehaviour
{
    /// <summary>
    /// 主角数据
    /// </summary>
    static NRole m_Role = null;

    /// <summary>
    /// 公式花费检查（系统自动调用玩家信息）
    /// </summary>
    /// <param name="_Form"></param>
    /// <returns></returns>
    static public bool CheckFormulasCost(NFormula _Form)
    {
        return CheckFormulasCost(_Form, 1f);
    }

    /// <summary>
    /// 公式花费检查（系统自动调用玩家信息）
    /// </summary>
    /// <param name="_Form">公式数据</param>
    /// <param name="_Times">需求倍数</param>
    /// <returns>是否满足需求</returns>
    static public bool CheckFormulasCost(NFormula _Form, float _Times)
    {
        // The role is read from NFrame.Account.Role on the first call only; later calls reuse that
        // cached object.
        if (m_Role == null)
            m_Role = NFrame.Account.Role;

        return CheckFormulasCost(_Form, m_Role, _Times);
    }

    /// <summary>
    /// 单向材料需求检查（系统自动调用玩家信息）
    /// </summary>
    /// <param name="_Cost">材料需求</param>
    /// <returns>是否满足需求</returns>
    static public bool CheckSingleCost(FmlItem _Cost)
    {
        if (_Cost == null)
            return false;

        if (m_Role == null)
            m_Role = NFrame.Account.Role;
        // Compares against the raw m_Number with no multiplier; a saved amount equal to it passes.
        if (m_Role.CheckDataInSave(_Cost.m_Symbol) < _Cost.m_Number)
            return false;

        return true;
    }


    /// <summary>
    /// 公式花费检查
    /// </summary>
    /// <param name="_Form"></param>
    /// <returns></returns>
    static public bool CheckFormulasCost(NFormula _Form, NRole _Role)
    {
        return CheckFormulasCost(_Form, _Role, 1f);
    }

    /// <summary>
    /// 公式花费检查
    /// </summary>
    /// <param name="_Form">公式（制造数据）</param>
    /// <param name="_Role">玩家数据</param>
    /// <param name="_CostTimes">花费倍数</param>
    /// <returns></returns>
    static public bool CheckFormulasCost(NFormula _Form, NRole _Role, float _CostTimes)
    {
        // A null form or role fails, while a null or empty cost list passes.
        if (_Form == null || _Role == null)
            return false;

        if (_Form.m_Cost == null || _Form.m_Cost.Count < 1)
            return true;

        bool ret_check = true;
        foreach (var cost in _Form.m_Cost)
        {
            // Each amount is scaled and then rounded up: 3 needed at 1.5 times gives 4.5, so 5 are
            // required. The first shortfall ends the loop.
            if (_Role.CheckDataInSave(cost.m_Symbol) < Mathf.CeilToInt(cost.m_Number * _CostTimes))
            {
                ret_check = false;
                break;
            }
        }

        return ret_check;
    }

    static public bool CheckFormulaShort(NFormula _Form, NRole _Role, float _CostTimes, out string _FirstShort)
    {
        // _FirstShort stays empty when everything is available or an input is null. Otherwise it
        // holds the symbol of the first cost entry that falls short.
        _FirstShort = string.Empty;

        if (_Form == null || _Role == null)
            return false;

        if (_Form.m_Cost == null || _Form.m_Cost.Count < 1)
            return true;

        bool ret_check = true;
        foreach (var cost in _Form.m_Cost)
        {
            if (_Role.CheckDataInSave(cost.m_Symbol) < Mathf.CeilToInt(cost.m_Number * _CostTimes))
            {
                ret_check = false;
                _FirstShort = cost.m_Symbol;
                break;
            }
        }

        return ret_check;
    }

    /// <summary>
    /// 消耗公式花费
    /// </summary>
    /// <param name="_Form">公式数据</param>
    /// <param name="_Role"></param>
    /// <returns></returns>
    static public bool DoFormulasCost(NFormula _Form, NRole _Role)
    {
        return DoFormulasCost(_Form, _Role, 1f);
    }

    /// <summary>
    /// 消耗公式花费
    /// </summary>
    /// <param name="_Form">公式数据</param>
    /// <param name="_Role"></param>
    /// <param name="_CostTimes">制造倍数</param>
    /// <returns></returns>
    static public bool DoFormulasCost(NFormula _Form, NRole _Role, float _CostTimes)
    {
        if (_Form == null || _Role == null)
            return false;

        if (_Form.m_Cost == null || _Form.m_Cost.Count < 1)
            return true;

        // All costs are checked before any are subtracted, so a shortfall leaves the role's data
        // untouched rather than partly deducted.
        if (!CheckFormulasCost(_Form, _Role, _CostTimes))
            return false;

        foreach (var cost in _Form.m_Cost)
        {
            // Subtracts the same rounded-up amount that the check used.
            _Role.SubSaveData(cost.m_Symbol, Mathf.CeilToInt(cost.m_Number * _CostTimes));
        }

        return true;
    }

    /// <summary>
    /// 提供查找公式制造物品的方法
    /// </summary>
    /// <param name="_FormulaSymbol">公式标识</param>
    /// <param name="_Level">调用物品制作的等级</param>
    /// <param name="_Role">玩家数据</param>
    /// <returns></returns>
	static public NBaseItem[] CreateItemViaFormula( string _FormulaSymbol, int _Level, NRole _Role)
    {
        if (string.IsNullOrEmpty(_FormulaSymbol) || _Role == null)
            return null;

        // The lookup accepts any parent and any type and takes the first node that answers for
        // this symbol and level.
        NFormula tmpFormula = NFormulaSystem.Instance.FindFormula(_FormulaSymbol, _Level);
        if (tmpFormula == null || tmpFormula.m_Reward == null)
            return null;

        // In every null return, nothing has been deducted. A null return means bad arguments, no
        // formula or reward list, or a cost the role cannot afford.
        if (!DoFormulasCost(tmpFormula, _Role))
            return null;

        NBaseItem[] newItem = UseFormulaToCreateItems(tmpFormula);
        return newItem;
    }

    /// <summary>
    /// 使用公式产生物品
    /// </summary>
    /// <param name="_Form"></param>
    /// <returns></returns>
    static public NBaseItem[] UseFormulaToCreateItems(NFormula _Form)
    {
        if (_Form == null || _Form.m_Reward == null)
            return null;

        List<NBaseItem> retItems = new List<NBaseItem>();
        // Makes one item per reward entry, in reward order, passing each entry's count to
        // CreateItem.
        foreach (FmlItem Item in _Form.m_Reward)
        {
            NBaseItem newItem = NItemDataBase.CreateItem(Item.m_Symbol, Item.m_Number);
            retItems.Add(newItem);
        }

        return retItems.ToArray();
    }

    /// <summary>
    /// 使用公式给玩家数据添加效果
    /// </summary>
    /// <param name="_Form"></param>
    /// <param name="_Role"></param>
    static public void UseFormulaToChangeProp(NFormula _Form, NRole _Role)
    {
        if (_Form == null || _Role == null || _Form.m_Change_prop == null)
            return;

        foreach (FmlProp Prop in _Form.m_Change_prop)
        {
            // Null entries are skipped; every other entry passes its type and value to the role.
            if(Prop != null)
                _Role.RewardProperty(Prop.m_Type, Prop.m_Value);
        }
    }

    /// <summary>
    /// 检查公式显示条件
    /// </summary>
    /// <param name="_Form"></param>
    /// <returns></returns>
    static public bool CheckFormulaCond(NFormula _Form)
    {
        // _Form must be non-null. A formula is shown when its show condition is absent or met and
        // its hide condition is absent or not met.
        bool ret_cond = true;
        if (!_Form.m_Show_cond.IsNULL)
        {
            if (!NGameDataCollector.CheckCond(_Form.m_Show_cond.m_ID, _Form.m_Show_cond.m_Info,
                                              _Form.m_Show_cond.m_Sign, _Form.m_Show_cond.m_Value))
            {
                ret_cond = false;
            }
        }

        // 如果显示条件不满足了，则不需要在检查隐藏条件
        if (ret_cond)
        {
            // 检查隐藏条件
            if (!_Form.m_Hide_cond.IsNULL)
            {
                // Unlike the show check, it is a met hide condition that sets the result to false.
                if (NGameDataCollector.CheckCond(_Form.m_Hide_cond.m_ID, _Form.m_Hide_cond.m_Info,
                                             _Form.m_Hide_cond.m_Sign, _Form.m_Hide_cond.m_Value))
                {
                    ret_cond = false;
                }
            }
        }

        return ret_cond;
    }
}
