/*
 * Message-driven command hub for a single battle, filled at runtime. AddUnit wraps each unit with
 * the shared super-skill type. Init then waits until each added unit's action manager is enabled
 * and broadcasts message 11001 with itself as the payload. Message 55001 plays the super skill of
 * the unit at the given index. Message 55002, or pressing key 1 or 2, sends a team command that
 * each wrapper forwards to its unit as a string.
 */
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;

public class TP_SingleBattle_CmdSystem : NMessageObject
{
    public NAType m_SuperSkillType;
    
    public List<TP_TeamBattle_ControlUnit> CtrlUnits;
    protected override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// The list is created on first use; each wrapper copies m_SuperSkillType as it is at the time
    /// of adding.
    /// </summary>
    public void AddUnit(NUnit _Unit)
    {
        if(CtrlUnits == null)
        {
            CtrlUnits = new List<TP_TeamBattle_ControlUnit>();
        }
        TP_TeamBattle_ControlUnit _ctrl = new TP_TeamBattle_ControlUnit();
        _ctrl.m_Unit = _Unit;
        _ctrl.m_Skill = m_SuperSkillType;
        CtrlUnits.Add(_ctrl);
    }
    /// <summary>
    /// Call after the units are added, since the readiness loop walks CtrlUnits.
    /// </summary>
    public void Init()
    {
        StartCoroutine(WaitForUnitReady());
    }
    /// <summary>
    /// 等待所有队员的autoAI被启用
    /// </summary>
    IEnumerator WaitForUnitReady()
    {
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            bool AllReady = true;
            foreach (TP_TeamBattle_ControlUnit unit in CtrlUnits)
            {
                // Null wrappers and wrappers without a unit are skipped and never block readiness.
                if (unit != null && unit.m_Unit != null)
                {
                    if (unit.m_Unit.AM.enabled == false)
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
    /// 某单位开始自动使用技能
    /// </summary>
    /// <param name="_Index"></param>
    public void OnSkillMessage(int _Index)
    {
        if (_Index < 0 || _Index >= CtrlUnits.Count)
        {
            return;
        }
        if (CtrlUnits[_Index] != null)
        {
            CtrlUnits[_Index].UseSkill();
        }
    }
    /// <summary>
    /// Code 0 stops attacks, 1 focuses weak targets, 2 is accepted with no effect, and other codes
    /// are ignored.
    /// </summary>
    public void OnTeamCommond(int _Code)
    {
        switch (_Code)
        {
            //停止攻击
            case 0:
                StopAttack();
                break;
            //针对低防高攻召唤师优先攻击
            case 1:
                FocusWeakTarget();
                break;
            case 2:
                break;
        }
    }
    /// <summary>
    /// 停止攻击
    /// </summary>
    void StopAttack()
    {
        if (CtrlUnits == null || CtrlUnits.Count < 1)
        {
            return;
        }
        foreach (TP_TeamBattle_ControlUnit unit in CtrlUnits)
        {
            if (unit != null)
            {
                unit.RaidCmd("StopAttack");
            }
        }
    }
    /// <summary>
    /// 针对低防高攻召唤师优先攻击
    /// </summary>
    void FocusWeakTarget()
    {
        if (CtrlUnits == null || CtrlUnits.Count < 1)
        {
            return;
        }
        foreach (TP_TeamBattle_ControlUnit unit in CtrlUnits)
        {
            if (unit != null)
            {
                unit.RaidCmd("FocusWeakTarget");
            }
        }
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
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
                OnTeamCommond(_L);
                break;
        }
        return true;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        _ListOfID.Add(55001);
        _ListOfID.Add(55002);
    }
    /// <summary>
    /// Polled each frame: key 1 sends code 0 and key 2 sends code 1.
    /// </summary>
    public void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            OnTeamCommond(0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            OnTeamCommond(1);
        }
    }
}
