/*
 * A formula node in a tree of GameObjects. CreateFormula builds a node from an NFormulaData row
 * and parses its bracketed cost, reward and property strings into lists. AddChild links a node
 * under another, both logically and in the transform hierarchy. Lookups reach nodes through
 * BroadcastMessage, which calls OnRequireFormula or OnRequireCurrentFormulas on each node below
 * the sender. Each node tests itself against the request and, on a match, appends itself to the
 * request's result list.
 */
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;

public class NFormula : MonoBehaviour
{
    /// <summary>
    /// 根公式的父节点符号
    /// </summary>
    public const string m_AllParent = "ALL";
        
    /// <summary>
    /// 父节点
    /// </summary>
    public NFormula m_Parent;

    /// <summary>
    /// 公式标识（含系统基本支持）
    /// </summary>
    public FmlSymbol m_Symbol;

    /// <summary>
    /// 公式名
    /// </summary>
    public string m_FormulaName;

    /// <summary>
    /// 公式描述
    /// </summary>
    public string m_FormulaDesc;

    /// <summary>
    /// 公式类型
    /// </summary>
    public string m_FormulaType;
    
    /// <summary>
    /// 品质
    /// </summary>
    public int m_Quality;

    /// <summary>
    /// 权重
    /// </summary>
    public int m_Weight;
    
    /// <summary>
    /// 公式研究显示条件
    /// </summary>
    public FmlCondInfo m_Show_cond;

    /// <summary>
    /// 公式研究隐藏条件
    /// </summary>
    public FmlCondInfo m_Hide_cond;

    /// <summary>
    /// 公式图标路径
    /// </summary>
    public string m_Icon;

    /// <summary>
    /// 公式花费
    /// </summary>
    public List<FmlItem> m_Cost;

    /// <summary>
    /// 公式产出
    /// </summary>
    public List<FmlItem> m_Reward;

    /// <summary>
    /// 公式作用
    /// </summary>
    public List<FmlProp> m_Change_prop;
    
    /// <summary>
    /// 倍数制造
    /// </summary>
    public bool m_IsBatch;


    /// <summary>
    /// 公式创建
    /// </summary>
    /// <param name="_Data"></param>
    /// <returns></returns>
    static public NFormula CreateFormula(NFormulaData _Data)
    {
        // Returns null, and makes no GameObject, when the data or its symbol is missing.
        if (_Data == null || string.IsNullOrEmpty(_Data.formula_symbol))
            return null;
        
        // The GameObject is named with the raw symbol text, for example "sword@2".
        GameObject Go = new GameObject(_Data.formula_symbol);
        NFormula new_formul = Go.AddComponent<NFormula>();

        new_formul.m_Symbol         = new FmlSymbol(_Data.formula_symbol);

        new_formul.m_FormulaName    = _Data.formula_name;
        new_formul.m_FormulaDesc    = _Data.formula_desc;

        new_formul.m_FormulaType    = _Data.formula_type;

        new_formul.m_Quality        = _Data.quality;
        new_formul.m_Weight         = _Data.weight;

        new_formul.SetFmlItemGroupData(_Data.cost, ref new_formul.m_Cost);
        new_formul.SetFmlItemGroupData(_Data.reward, ref new_formul.m_Reward);

        new_formul.SetFmlPropGroupData(_Data.change_prop, ref new_formul.m_Change_prop);

        new_formul.m_Show_cond      = new FmlCondInfo(_Data.show_cond);
        new_formul.m_Hide_cond = new FmlCondInfo(_Data.hide_cond);

        new_formul.m_Icon = _Data.icon;

        // Only an is_batch of 1 turns batch making on; 0, 2 or any other value leaves it off.
        new_formul.m_IsBatch    = (_Data.is_batch == 1);

        return new_formul;
    }

    public void SetFmlItemGroupData(string _Info, ref List<FmlItem> _Data)
    {
        // Null, empty or under-three-character strings leave the list untouched, not cleared. The
        // shortest string with content between brackets has three characters, as in "[a]".
        if (string.IsNullOrEmpty(_Info) || _Info.Length < 3)
            return;

        if (_Data == null)
            _Data = new List<FmlItem>();
        _Data.Clear();

        int tmpIndex = 0;
        List<string> dataString = new List<string>();
        // Collects the text between each '[' and the next ']'. Example: "[id=a;num=2][id=b;num=3]"
        // gives "id=a;num=2" and "id=b;num=3", with tmpIndex moving to 12 and then 24, the
        // string's length, which ends the loop.
        while (tmpIndex < _Info.Length)
        {
            int index0 = _Info.IndexOf("[", tmpIndex);
            int index1 = _Info.IndexOf("]", tmpIndex);
            if (index1 > index0)
                dataString.Add(_Info.Substring(index0 + 1, index1 - index0 - 1));

            tmpIndex = index1 + 1;
            if (index0 < 0 || index1 < 0)
                break;
        }

        foreach (var fmlString in dataString)
        {
            // Empty pairs such as "[]" are skipped rather than turned into blank items.
            if (!string.IsNullOrEmpty(fmlString))
                _Data.Add(new FmlItem(fmlString));
        }
    }

    public void SetFmlPropGroupData(string _Info, ref List<FmlProp> _Data)
    {
        // Uses the same bracket scan as SetFmlItemGroupData, but each entry becomes an FmlProp,
        // such as one built from "type=atk;value=5".
        if (string.IsNullOrEmpty(_Info) || _Info.Length < 3)
            return;

        if (_Data == null)
            _Data = new List<FmlProp>();
        _Data.Clear();

        int tmpIndex = 0;
        List<string> dataString = new List<string>();
        while (tmpIndex < _Info.Length)
        {
            int index0 = _Info.IndexOf("[", tmpIndex);
            int index1 = _Info.IndexOf("]", tmpIndex);
            if (index1 > index0)
                dataString.Add(_Info.Substring(index0 + 1, index1 - index0 - 1));

            tmpIndex = index1 + 1;
            if (index0 < 0 || index1 < 0)
                break;
        }

        foreach (var fmlString in dataString)
        {
            if (!string.IsNullOrEmpty(fmlString))
                _Data.Add(new FmlProp(fmlString));
        }
    }

    /// <summary>
    /// 增加子公式节点
    /// </summary>
    /// <param name="_Formula"></param>
    public virtual void AddChild(NFormula _Formula)
    {
        if (_Formula == null)
            return;

        // OnRequireFormula checks m_Parent for parent filters. The transform parent lets a
        // broadcast from an ancestor reach this node.
        _Formula.m_Parent = this;

        _Formula.transform.SetParent(transform);
    }

    /// <summary>
    /// 寻找公式-消息响应回调函数
    /// </summary>
    /// <param name="_Require"></param>
    public void OnRequireFormula(NFormulaRequire _Require)
    {
        if (_Require == null)
            return;

        // Once the request reports Full, later nodes add nothing, so the order in which the
        // broadcast reaches nodes decides which ones are kept.
        if (_Require.Full())
            return;
        if (!m_Symbol.LooseEquals(_Require.m_Symbol))
            return;
        // "ALL" accepts any parent. A named parent requires this node's parent to loosely match
        // it, and a name without '@' parses to level 0. An empty name accepts only roots, which
        // have no m_Parent.
        if (_Require.m_Parent != m_AllParent)
        {
            if (!string.IsNullOrEmpty(_Require.m_Parent))
            {
                if (m_Parent == null || !m_Parent.m_Symbol.LooseEquals(new FmlSymbol(_Require.m_Parent)))
                    return;
            }
            else if (m_Parent != null)
                return;
        }
        // An empty type accepts any formula type; otherwise the type must match exactly.
        if (!string.IsNullOrEmpty(_Require.m_Type) && (m_FormulaType != _Require.m_Type))
            return;

        _Require.m_Result.Add(this);
    }

    /// <summary>
    /// 寻找当前公式-消息响应回调函数
    /// </summary>
    /// <param name="_Require"></param>
    public void OnRequireCurrentFormulas(NFormulaRequireWithSave _Require)
    {
        if (_Require == null)
            return;

        if (!string.IsNullOrEmpty(_Require.m_Type) && (m_FormulaType != _Require.m_Type))
            return;

        // The request's HasSave decides which nodes count as saved; the type filter above runs
        // first.
        if (_Require.HasSave(this))
            _Require.m_Result.Add(this);
    }
}
