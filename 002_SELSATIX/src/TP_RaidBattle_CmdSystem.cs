/*
 * Message-driven command hub for a raid battle. On start it takes the battle manager singleton and
 * waits until each configured member's action manager is enabled. It then broadcasts message 11001
 * with itself as the payload. Message 55001 makes the member at the given index use its skill.
 * Message 55002 maps a code to a team command, which is passed by string to each raid position of
 * the current battle. A move to the safe points starts one watcher coroutine, which sends everyone
 * back once the boss warning has cleared and stayed clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;

/// <summary>
/// 检测角色的技能状态，发送给ai脚本
/// </summary>
public class TP_RaidBattle_CmdSystem : NMessageObject
{
    /// <summary>
    /// Overwritten in Start by the manager singleton.
    /// </summary>
    public TP_RaidBattle_BattleManager m_BattleManager;
    /// <summary>
    /// 播放团队技能
    /// </summary>
    public List<GameObject> GroupEffects;
    /// <summary>
    /// Indexed by the _L value of message 55001; each entry pairs a raid position with the skill it
    /// plays.
    /// </summary>
    public TP_RaidBattle_ControlUnit[] CtrlUnits;
    
    //等待技能结束
    bool m_WaitingForBossSkillEnd = false;
    protected override void Start()
    {
        base.Start();
        m_BattleManager = TP_RaidBattle_BattleManager.Instance;
        StartCoroutine(WaitForUnitReady());
    }
    /// <summary>
    /// 等待所有队员的autoAI被启用
    /// </summary>
    IEnumerator WaitForUnitReady()
    {
        // The first check runs 0.1 s after start; the loop then rechecks once per frame.
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            bool AllReady = true;
            foreach (TP_RaidBattle_ControlUnit unit in CtrlUnits)
            {
                // Entries with no position or unit are skipped and never block readiness; an empty
                // array counts as ready at once.
                if(unit != null && unit.m_UnitPos!=null && unit.m_UnitPos.mUnit != null)
                {
                    if(unit.m_UnitPos.mUnit.AM.enabled == false)
                    {
                        AllReady = false;
                        break;
                    }
                }
            }
            if (AllReady)
            {
                break;
            }
            yield return null;
        }
        yield return null;
        NFrame.MessagePool.Add(11001, "BattleCMDSys", IDALL, 0, 0, this);
    }
    /// <summary>
    /// 给所有人播放某效果
    /// 目前没有写配置文件，所以暂时给其他对象使用
    /// </summary>
    /// <param name="_Index"></param>
    public void AddGroupEffect(int _Index)
    {
        // An index at or past the end, a missing prefab or a missing manager does nothing.
        if (GroupEffects == null || GroupEffects.Count <= _Index)
        {
            return;
        }
        if (m_BattleManager == null)
        {
            return;
        }
        if (GroupEffects[_Index] == null)
        {
            return;
        }
        // The copy is placed at the battle manager's position and activated if the prefab was
        // saved inactive.
        GameObject go = GameObject.Instantiate(GroupEffects[_Index]) as GameObject;
        go.transform.position = m_BattleManager.transform.position;
        if (!go.activeInHierarchy)
        {
            go.SetActive(true);
        }
    }
    /// <summary>
    /// 逃离到安全点
    /// </summary>
    void MoveToSafePoint()
    {
        if (m_BattleManager == null || m_BattleManager.m_CurrentBattle == null || m_BattleManager.m_CurrentBattle.m_RaidPositions == null || m_BattleManager.m_CurrentBattle.m_RaidPositions.Length < 1)
        {
            return;
        }
        // Nothing happens unless a boss skill warning is active.
        if(!m_BattleManager.HasBossSkillWaring())
        {
            return;
        }
        foreach (TP_RaidBattle_RaidPos item in m_BattleManager.m_CurrentBattle.m_RaidPositions)
        {
            if(item != null)
            {
                item.RaidCmd("MoveToSavePoint");
            }
        }
        // Only one watcher runs at a time; repeated safe-point commands resend the move but start
        // no second coroutine.
        if(!m_WaitingForBossSkillEnd)
        {
            m_WaitingForBossSkillEnd = true;
            StartCoroutine(WaitForSkillEnd());
        }
    }
    /// <summary>
    /// 等待技能结束再回来，技能结束后等1.5秒
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForSkillEnd()
    {
        // Waits for the warning to clear, then waits 1.5 s, and repeats if a warning is active
        // again at that moment. For example, a second warning starting 1 s after the first ends
        // and still running at 1.5 s keeps the team away until 1.5 s after the second ends.
        while (true)
        {
            while (m_BattleManager.HasBossSkillWaring())
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);
            if (!m_BattleManager.HasBossSkillWaring())
            {
                break;
            }
        }
        
        // The flag is cleared before the return, so a later safe-point command can start a new
        // watcher.
        m_WaitingForBossSkillEnd = false;
        MoveBackToPos();
    }
    /// <summary>
    /// 回到原来位置
    /// </summary>
    void MoveBackToPos()
    {
        // Like the other commands, this returns early when the manager, battle or positions are
        // missing.
        if (m_BattleManager == null || m_BattleManager.m_CurrentBattle == null || m_BattleManager.m_CurrentBattle.m_RaidPositions == null || m_BattleManager.m_CurrentBattle.m_RaidPositions.Length < 1)
        {
            return;
        }
        foreach (TP_RaidBattle_RaidPos item in m_BattleManager.m_CurrentBattle.m_RaidPositions)
        {
            if (item != null)
            {
                item.RaidCmd("MoveBackToPos");
            }
        }
    }
    /// <summary>
    /// 停止所有人的攻击
    /// </summary>
    void StopAttack()
    {
        if (m_BattleManager == null || m_BattleManager.m_CurrentBattle == null || m_BattleManager.m_CurrentBattle.m_RaidPositions == null || m_BattleManager.m_CurrentBattle.m_RaidPositions.Length < 1)
        {
            return;
        }
        foreach (TP_RaidBattle_RaidPos item in m_BattleManager.m_CurrentBattle.m_RaidPositions)
        {
            if (item != null)
            {
                item.RaidCmd("StopAttack");
            }
        }
    }
    /// <summary>
    /// 继续所有人的攻击
    /// </summary>
    void ContinueAttack()
    {
        if (m_BattleManager == null || m_BattleManager.m_CurrentBattle == null || m_BattleManager.m_CurrentBattle.m_RaidPositions == null || m_BattleManager.m_CurrentBattle.m_RaidPositions.Length < 1)
        {
            return;
        }
        foreach (TP_RaidBattle_RaidPos item in m_BattleManager.m_CurrentBattle.m_RaidPositions)
        {
            if (item != null)
            {
                item.RaidCmd("ContinueAttack");
            }
        }
    }
    /// <summary>
    /// Out-of-range indexes, negatives included, are ignored.
    /// </summary>
    public void OnSkillMessage(int _Index)
    {
        if (_Index < 0 || _Index >= CtrlUnits.Length)
        {
            return;
        }
        if (CtrlUnits[_Index] != null)
        {
            CtrlUnits[_Index].UseSkill();
        }
    }
    /// <summary>
    /// Codes 0 to 3 map to the four commands, and other codes are ignored; code 0 acts only while a
    /// boss warning is active.
    /// </summary>
    public void OnRaidCommond(int _Code)
    {
        switch (_Code)
        {
            //逃离到安全点
            case 0:
                MoveToSafePoint();
                break;
            //回到原来位置
            case 1:
                MoveBackToPos();
                break;
            //停止所有人的攻击
            case 2:
                StopAttack();
                break;
            //继续所有人的攻击
            case 3:
                ContinueAttack();
                break;
        }
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Messages the base class rejects report unhandled; accepted ones return true whatever
        // their ID.
        if (!base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            return false;
        }
        switch (_MessageID)
        {
            //技能消息
            case 55001:
                OnSkillMessage(_L);
                break;
            //团队指令
            case 55002:
                OnRaidCommond(_L);
                break;
        }
        return true;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        _ListOfID.Add(55001);
        _ListOfID.Add(55002);
    }
}
