using System;
using SELSATIX;
using UnityEngine;

/// <summary>
/// 公式系统-公式数据结构
/// </summary>
[Serializable]
public class NFormulaData
{
    /// <summary>
    /// 是否以生成公式条目
    /// </summary>
    public bool m_Createded = false;

    /// <summary>
    /// 公式标识
    /// </summary>
    public string formula_symbol;


    /// <summary>
    /// 公式名
    /// </summary>
    public string formula_name;

    /// <summary>
    /// 公式描述
    /// </summary>
    public string formula_desc;

    /// <summary>
    /// 公式类型
    /// </summary>
    public string formula_type;

    /// <summary>
    /// 品质
    /// </summary>
    public int quality;

    /// <summary>
    /// 权重
    /// </summary>
    public int weight;

    /// <summary>
    /// 公式研发花费
    /// </summary>
    public string cost;

    /// <summary>
    /// 公式产出
    /// </summary>
    public string reward;

    /// <summary>
    /// 公式影响
    /// </summary>
    public string change_prop;

    /// <summary>
    /// 公式父节点
    /// </summary>
    public string parent;

    /// <summary>
    /// 公式研究显示条件
    /// </summary>
    public string show_cond;
    
    /// <summary>
    /// 公式研究隐藏条件
    /// </summary>
    public string hide_cond;

    /// <summary>
    /// 公式图标
    /// </summary>
    public string icon;

    /// <summary>
    /// 公式是否可批量生产
    /// </summary>
    public int is_batch;

}
