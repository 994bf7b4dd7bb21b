using UnityEngine;

/// <summary>
/// 关卡中杀死某个boss后，boss身上配置的方法
/// </summary>
public class TPBossUnitDeadData : MonoBehaviour
{
    /// <summary>
    /// boss死后某个东西消失
    /// </summary>
    public TPIWin_Store BossDeadWindow;
}
