/*
 * Per-unit component that turns single-unit command strings into targeting modes on the unit's
 * TPAI_BattleAIManager. Commands arrive through SendMessage to OnSingleCmd, for example from
 * TP_TeamBattle_ControlUnit. Focus-weak and stop-attack set their mode and schedule a return to
 * normal mode after 10 s, and continue-attack restores normal mode. Tank-class units are left
 * unchanged by all three commands.
 */
using UnityEngine;
/// <summary>
/// 挂到每一个单位上
/// </summary>
public class TP_SingleBattle_Behaviour : MonoBehaviour
{
    NUnit m_Unit;
    /// <summary>
    /// 初始化单位
    /// </summary>
    /// <param name="_Owner"></param>
    public void Init(NUnit _Owner)
    {
        // Init must run with a unit before any command, since each command reads m_Unit.
        if (_Owner == null)
        {
            return;
        }
        m_Unit = _Owner;
    }
    /// <summary>
    /// 单体指令
    /// </summary>
    /// <param name="_Cmd"></param>
    public void OnSingleCmd(string _Cmd)
    {
        switch (_Cmd)
        {
            //锁定残血的高防范围内优先目标
            case "FocusWeakTarget":
                OnFocusWeakTarget();
                break;
            //停止攻击
            case "StopAttack":
                OnStopAttack();
                break;
            //继续攻击
            case "ContinueAttack":
                OnContinueAttack();
                break;
        }
    }
    /// <summary>
    /// 锁定某个单位进行攻击
    /// </summary>
    void OnFocusWeakTarget()
    {
        if (m_Unit.BattleClass == NUnit.UnitBattleClass.Tank)
        {
            return;
        }
        TPAI_BattleAIManager _Manager = m_Unit.m_AIManager as TPAI_BattleAIManager;
        if (_Manager != null)
        {
            _Manager.m_TargetMode = TPAI_BattleAIManager.BattleTargetMode.m_FocuseWeak;
        }
        // Normal targeting comes back after 10 s. A repeated command restarts the 10 s wait.
        CancelInvoke("OnContinueAttack");
        Invoke("OnContinueAttack", 10.0f);
    }
    /// <summary>
    /// 停止攻击
    /// </summary>
    void OnStopAttack()
    {
        if (m_Unit.BattleClass == NUnit.UnitBattleClass.Tank)
        {
            return;
        }
        TPAI_BattleAIManager _Manager = m_Unit.m_AIManager as TPAI_BattleAIManager;
        if (_Manager != null)
        {
            _Manager.m_TargetMode = TPAI_BattleAIManager.BattleTargetMode.m_Stop;
            // Besides setting stop mode, the manager's current action is broken off.
            _Manager.BreakCurrent();
        }
        // Cancelling first means the latest stop or focus command decides when normal mode
        // returns: a focus at 0 s and a stop at 4 s give normal mode at 14 s.
        CancelInvoke("OnContinueAttack");
        Invoke("OnContinueAttack", 10.0f);
    }
    /// <summary>
    /// 继续攻击
    /// </summary>
    void OnContinueAttack()
    {
        if (m_Unit.BattleClass == NUnit.UnitBattleClass.Tank)
        {
            return;
        }
        TPAI_BattleAIManager _Manager = m_Unit.m_AIManager as TPAI_BattleAIManager;
        if (_Manager != null)
        {
            _Manager.m_TargetMode = TPAI_BattleAIManager.BattleTargetMode.m_Normal;
        }
    }
}
