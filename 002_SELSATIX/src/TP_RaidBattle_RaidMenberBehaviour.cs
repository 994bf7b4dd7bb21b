/*
 * Per-member component that carries out raid commands received as strings. Init stores the unit,
 * its original raid position and the DBM manager from the battle manager singleton. It also clears
 * the moved-to-safe-point flag. The attack commands toggle the attack state of an NUNoop found on
 * the unit or its children. Moving back happens only after a safe-point move was recorded.
 */
using SELSATIX.U3D.Frame.NDBM;
using UnityEngine;
/// <summary>
/// 团队作战对象脚本
/// </summary>
public class TP_RaidBattle_RaidMenberBehaviour : MonoBehaviour
{
    /// <summary>
    /// 角色控制器
    /// </summary>
    NUnit m_Unit;
    /// <summary>
    /// DBM安全点动态管理
    /// </summary>
    NDBM_Manager m_DBMManager;
    /// <summary>
    /// 自己的原始位置
    /// </summary>
    Transform m_RaidPos;
    /// <summary>
    /// 是否躲藏过了
    /// </summary>
    bool m_HaveMoveToSafePoint;
    /// <summary>
    /// 注册自己，进行相关初始化
    /// </summary>
    /// <param name="_Owner"></param>
    public void Init(NUnit _Owner,Transform _RaidPos)
    {
        // With a null owner every field keeps its earlier value.
        if(_Owner == null)
        {
            return;
        }
        m_Unit = _Owner;
        m_DBMManager = TP_RaidBattle_BattleManager.Instance.m_DBMManager;
        m_RaidPos = _RaidPos;
        m_HaveMoveToSafePoint = false;
    }
    /// <summary>
    /// 接受所有外部指令
    /// </summary>
    /// <param name="_Cmd"></param>
    public void OnRaidCmd(string _Cmd)
    {
        // Strings must match exactly; the safe-point key is "MoveToSavePoint", and unknown strings
        // are ignored.
        switch (_Cmd)
        {
            case "MoveToSavePoint":
                OnMoveToSafePos();
                break;
            case "MoveBackToPos":
                OnMoveBakeToPos();
                break;
            case "StopAttack":
                OnStopAttack();
                break;
            case "ContinueAttack":
                OnContinueAttack();
                break;
        }
    }

    /// <summary>
    /// 移动到安全点
    /// </summary>
    void OnMoveToSafePos()
    {
        if(m_DBMManager == null)
        {
            return;
        }
        Vector3 _SafePoint = m_DBMManager.GetNDBMSafePoint(m_Unit.transform.position);
        // The move happens only when the safe point is more than 0.1 units away (squared distance
        // above 0.01); otherwise the flag is left as it was.
        if((_SafePoint-m_Unit.transform.position).sqrMagnitude>0.01f)
        {
            m_HaveMoveToSafePoint = true;
            UnitPositioning(_SafePoint);
        }
    }
    /// <summary>
    /// 移动回自己原先的位置
    /// </summary>
    void OnMoveBakeToPos()
    {
        // Without a recorded safe-point move this does nothing; attacking is re-enabled before the
        // unit walks back.
        if(m_HaveMoveToSafePoint)
        {
            OnContinueAttack();
            m_Unit.MoveTo(m_RaidPos.position);
        }
    }
    /// <summary>
    /// 将目标定位到某个地点
    /// </summary>
    /// <param name="_Pos"></param>
    void UnitPositioning(Vector3 _Pos)
    {
        if(m_Unit.AM == null)
        {
            return;
        }
    }
    /// <summary>
    /// 停止攻击
    /// </summary>
    void OnStopAttack()
    {
        if(m_Unit!= null)
        {
            // Searches the unit and its children; without an NUNoop the command has no effect.
            NUNoop Nooper = m_Unit.gameObject.GetComponentInChildren<NUNoop>();
            if(Nooper != null)
            {
                Nooper.SetAttackState(false);
            }
        }
    }
    /// <summary>
    /// 继续攻击
    /// </summary>
    void OnContinueAttack()
    {
        if (m_Unit != null)
        {
            NUNoop Nooper = m_Unit.gameObject.GetComponentInChildren<NUNoop>();
            if (Nooper != null)
            {
                Nooper.SetAttackState(true);
            }
        }
    }
}
