using UnityEngine;
/// <summary>
/// 挂到出生点，方便进行数据统计
/// </summary>
public class TP_BornPointData : MonoBehaviour
{
    /// <summary>
    /// 是否已经被选取了
    /// </summary>
    public bool m_Picked = false;
    /// <summary>
    /// 职业类型
    /// </summary>
    public NUnit.UnitBattleClass m_UnitClass = NUnit.UnitBattleClass.Tank;
    
}
