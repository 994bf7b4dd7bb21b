/*
 * Manages a squad of NBTeamMember wrappers. AddMembers wraps each spawned GameObject in a new
 * child member, gives it the default position with the same index, and then refreshes enemies on
 * this team and its opponent. Default and special position lists are kept as child Transforms
 * under roots created on first use; they are reused by index and extended when more are given.
 * SetState runs entry actions before storing the state: Fighting starts each member's fight,
 * Routing opens the router and sends members to their positions, and End disables the component.
 * While Fighting, FixedUpdate checks whether the opponent still has a living member; when none
 * remain, the team enters End and reports to NBTeamManager after a delay.
 */
using SELSATIX.U3D.Frame;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 小队类。用于管理和控制多个队员
/// </summary>
public class NBTeam : MonoBehaviour {

    /// <summary>
    /// Refreshed through UpdateEnemies when it changes, and cleared in OnEnd before the manager is
    /// told.
    /// </summary>
    [SerializeField] protected NBTeam m_OpponentTeam;//对手队伍

    public List<NBTeamMember> m_Members;                            // 部队内地成员
    public NBTeamManager m_Manager;                                 // Team管理器
    public NTRouter m_Router;                                       // 寻路器
    /// <summary>
    /// AddMembers indexes this list by the member's position in the given array.
    /// </summary>
    public List<Transform> m_DefaultPosition;                       // 默认的出现位置
    protected Transform m_DefaultPosRoot;                           // 默认出现位置的父节点
    public List<Transform> m_SpPosition;                            // 特殊的出现位置，当使用特殊出现位置时此属性会覆盖默认属性
    protected Transform m_SpPosRoot;                                // 特殊出现位置的父节点


// Team Member Management
    /// <summary>
    /// 初始化团队.
    /// 若当前团队下无寻路器，则尝试加载一个，并初始化
    /// </summary>
    /// <param name="_Info">为寻路器指定初始化寻路点列表</param>
    public void Init(string _Info)
    {
        // The router is looked up among children only when none is assigned. It is then reloaded
        // under the name _Info on every Init.
        if (m_Router == null)
            m_Router = GetComponentInChildren<NTRouter>();

        if (m_Router != null)
        {
            m_Router.RouterName = _Info;
            m_Router.Load();
        }
    }

    /// <summary>
    /// 设置默认的移动预定位置.
    /// </summary>
    /// <param name="_Pos">传入的位置列表</param>
    public void SetDefaultPos(Transform[] _Pos)
    {
        // A null or empty input leaves the existing positions untouched.
        if (_Pos == null || _Pos.Length < 1)
            return;

        if (m_DefaultPosition == null)
            m_DefaultPosition = new List<Transform>();

        if (m_DefaultPosRoot == null)
        {
            GameObject PosRoot = new GameObject("DefaultPosRoot");
            m_DefaultPosRoot = PosRoot.transform;
            // The root sits under the team with an identity local transform, so it follows the
            // team's movement.
            m_DefaultPosRoot.SetParent(transform);
            m_DefaultPosRoot.localPosition = Vector3.zero;
            m_DefaultPosRoot.localScale = Vector3.one;
            m_DefaultPosRoot.localRotation = Quaternion.identity;
        }

        // Existing entries are moved and missing ones created. Example: 2 existing and 3 given
        // moves the first two and creates "HeroPos_2". Entries beyond the input length keep their
        // old places.
        int DPCount = m_DefaultPosition.Count;
        for (int i = 0, imax = _Pos.Length; i < imax; i++)
        {
            if (i < DPCount)
                m_DefaultPosition[i].position = _Pos[i].position;
            else
            {
                GameObject NewPos = new GameObject("HeroPos_" + i);
                NewPos.transform.SetParent(m_DefaultPosRoot);
                NewPos.transform.position = _Pos[i].position;
                m_DefaultPosition.Add(NewPos.transform);
            }
        }
    }

    /// <summary>
    /// 设置默认的移动预定位置.
    /// </summary>
    /// <param name="_Pos">传入的位置列表</param>
    public void SetDefaultPos(Vector3[] _Pos)
    {
        // Same reuse-or-extend logic as the Transform overload, taking raw world positions.
        if (_Pos == null || _Pos.Length < 1)
            return;

        if (m_DefaultPosition == null)
            m_DefaultPosition = new List<Transform>();

        if (m_DefaultPosRoot == null)
        {
            GameObject PosRoot = new GameObject("DefaultPosRoot");
            m_DefaultPosRoot = PosRoot.transform;
            m_DefaultPosRoot.SetParent(transform);
            m_DefaultPosRoot.localPosition = Vector3.zero;
            m_DefaultPosRoot.localScale = Vector3.one;
            m_DefaultPosRoot.localRotation = Quaternion.identity;
        }

        int DPCount = m_DefaultPosition.Count;
        for (int i = 0, imax = _Pos.Length; i < imax; i++)
        {
            if (i < DPCount)
                m_DefaultPosition[i].position = _Pos[i];
            else
            {
                GameObject NewPos = new GameObject("HeroPos_" + i);
                NewPos.transform.SetParent(m_DefaultPosRoot);
                NewPos.transform.position = _Pos[i];
                m_DefaultPosition.Add(NewPos.transform);
            }
        }
    }

    /// <summary>
    /// 设置特殊的移动预定位置.
    /// </summary>
    /// <param name="_Pos">传入的位置列表</param>
    public void SetSPPos(Transform[] _Pos)
    {
        // Same logic as SetDefaultPos, applied to the special list under its own root.
        if (_Pos == null || _Pos.Length < 1)
            return;

        if (m_SpPosition == null)
            m_SpPosition = new List<Transform>();

        if (m_SpPosRoot == null)
        {
            GameObject PosRoot = new GameObject("SpPosRoot");
            m_SpPosRoot = PosRoot.transform;
            m_SpPosRoot.SetParent(transform);
            m_SpPosRoot.localPosition = Vector3.zero;
            m_SpPosRoot.localScale = Vector3.one;
            m_SpPosRoot.localRotation = Quaternion.identity;
        }

        int DPCount = m_SpPosition.Count;
        for (int i = 0, imax = _Pos.Length; i < imax; i++)
        {
            if (i < DPCount)
                m_SpPosition[i].position = _Pos[i].position;
            else
            {
                GameObject NewPos = new GameObject("HeroPos_" + i);
                NewPos.transform.SetParent(m_SpPosRoot);
                NewPos.transform.position = _Pos[i].position;
                m_SpPosition.Add(NewPos.transform);
            }
        }
    }

    /// <summary>
    /// 设置特殊的移动预定位置.
    /// </summary>
    /// <param name="_Pos">传入的位置列表</param>
    public void SetSPPos(Vector3[] _Pos)
    {
        // Vector3 form of SetSPPos, with the same reuse-or-extend rule.
        if (_Pos == null || _Pos.Length < 1)
            return;

        if (m_SpPosition == null)
            m_SpPosition = new List<Transform>();

        if (m_SpPosRoot == null)
        {
            GameObject PosRoot = new GameObject("SpPosRoot");
            m_SpPosRoot = PosRoot.transform;
            m_SpPosRoot.SetParent(transform);
            m_SpPosRoot.localPosition = Vector3.zero;
            m_SpPosRoot.localScale = Vector3.one;
            m_SpPosRoot.localRotation = Quaternion.identity;
        }

        int DPCount = m_SpPosition.Count;
        for (int i = 0, imax = _Pos.Length; i < imax; i++)
        {
            if (i < DPCount)
                m_SpPosition[i].position = _Pos[i];
            else
            {
                GameObject NewPos = new GameObject("HeroPos_" + i);
                NewPos.transform.SetParent(m_SpPosRoot);
                NewPos.transform.position = _Pos[i];
                m_SpPosition.Add(NewPos.transform);
            }
        }
    }

    /// <summary>
    /// 添加小队成员
    /// </summary>
    /// <param name="_Members">要添加的成员集合</param>
    public void AddMembers(GameObject[] _Members)
    {
        if (m_Members == null)
            m_Members = new List<NBTeamMember>();
        for (int i = 0, imax = _Members.Length; i < imax; i++)
        {
            GameObject gobj = _Members[i];
            if (gobj != null)
            {
                NBTeamMember ntm = null;
                // Each unit gets a new child wrapper object under the team rather than a component
                // on the unit itself.
                GameObject GameO = new GameObject("TeamMember");
                GameO.transform.SetParent(transform);
                ntm = GameO.AddComponent<NBTeamMember>();
                // Indexed by the unit's place in _Members; null entries skip a wrapper but still
                // consume an index. m_DefaultPosition therefore needs an entry for every index up
                // to the last non-null unit.
                ntm.m_DefaultPos = m_DefaultPosition[i];
                // Wrappers take the team's layer.
                ntm.gameObject.layer = gameObject.layer;
                ntm.m_Team = this;
                ntm.SetMemberObject(gobj);
                m_Members.Add(ntm);
            }
        }
        // Both sides refresh because the members on one side have just changed.
        UpdateEnemies();
        if (m_OpponentTeam != null)
        {
            m_OpponentTeam.UpdateEnemies();
        }
    }

    /// <summary>
    /// 为下一次副本开始重置队伍
    /// </summary>
    public void ResetTeam()
    {
        // Sets Ready directly without SetState's entry actions. m_Members must be non-null.
        m_State = TeamState.Ready;
        foreach (NBTeamMember item in this.m_Members)
        {
            if (item != null)
            {
				item.Reset();
            }
        }
    }


    /// <summary>
    /// 清空整个队伍
    /// </summary>
    public void Clear()
    {
        m_State = TeamState.Init;
        if (m_Members != null && m_Members.Count > 0)
        {
            // Successive non-null members receive 0, 1, 2 and so on as their Clear argument.
            float DestroyTime = 0;
            foreach (NBTeamMember item in this.m_Members)
            {
                if (item != null)
                {
                    item.Clear(DestroyTime);
                    DestroyTime++;
                }
            }
        }
    }



// Team State 
    /// <summary>
    /// 表示整个小队出现在地图中
    /// </summary>
    public void OnTeamReady()
    {
        // A ready team goes straight to Fighting.
        SetState(TeamState.Fighting);
    }

    public enum TeamState
    {
        Init = 0,                       // 小队初始化状态，未完成初始化，不参与逻辑
        /// <summary>
        /// None is an alias of Init; both are 0.
        /// </summary>
        None = Init,
        Ready = 1,                      // 小队中所有Member都已定位到出生点并且可以进行后续逻辑
        Routing = 2,                    // 小队中所有Member都朝向各自的目标点前进
        DoEvent = 3,                    // 小队正在执行战斗或特殊事件
        Fighting = 4,                   // 小队中所有Member都在进行战斗
        End = 5                         // 小队完成指定事件
    }

    public TeamState m_State;           // 小队状态  
    public TeamState GetState()
    {
        return m_State;
    }

    public void SetState(TeamState _State)
    {
        // The component is re-enabled for every state so FixedUpdate runs again. The End case
        // turns it off again.
        enabled = true;
        switch (_State)
        {
            case TeamState.DoEvent:
                break;
            case TeamState.Fighting:
                OnFighting();
                break;
            case TeamState.Routing:
                OnRounting();
                break;
            case TeamState.End:
                enabled = false;
                break;
            default:
                break;
        }
        // The state is stored after the entry action, so handlers still see the previous state.
        m_State = _State;
    }


// Toward State
    public NUCamp.CAMPTYPE GetCamp()
    {
        // With no usable first member the camp defaults to NPC; otherwise only the first member's
        // camp counts.
        if (m_Members == null || m_Members.Count < 1 ||  m_Members[0]== null)
            return NUCamp.CAMPTYPE.ciNPC;

        return m_Members[0].GetCamp();
    }

    public void SetOpponentTeam(NBTeam _Team)
    {
        if (_Team == null)
            return;

        // Assigning the same team again does not trigger a refresh.
        if (m_OpponentTeam != _Team)
        {
            m_OpponentTeam = _Team;
            UpdateEnemies();
        }
    }

    /// <summary>
    /// 获得当前敌对队伍信息
    /// </summary>
    /// <returns></returns>
    public NBTeam GetOpponentTeam()
    {
        return m_OpponentTeam;
    }

    public void UpdateEnemies()
    {
        // m_Members must be non-null here.
        foreach (NBTeamMember ntm in m_Members)
        {
            if (ntm != null)
                ntm.UpdateEnemy();
        }
    }

// State Update
    protected virtual void OnRounting()
    {
        if (m_Router != null)
            m_Router.Open();
       // Routing always uses the default positions, never the special ones.
       UpdateMemberPos(false);
    }

    /// <summary>
    /// 更新小队成员位置信息.
    /// </summary>
    /// <param name="_UseSpPos">True表示将使用特殊的预定位置.</param>
    public virtual void UpdateMemberPos(bool _UseSpPos)
    {
        int PosCount = 0;
        if (_UseSpPos)//是否是特殊消息确定小队成员的位置
            PosCount = m_SpPosition.Count;
        else
            PosCount = m_DefaultPosition.Count;

        for (int i = 0, imax = m_Members.Count; i < imax; i++)
        {
            if (m_Members[i] == null)
                continue;

            // Stops at the first member without a position. Example: 4 members and 3 positions
            // sends members 0 to 2 on their route, and member 3 keeps its old position without
            // routing. Null members are skipped but still use up an index.
            if (i >= PosCount)
                return;

            if (_UseSpPos)
                m_Members[i].m_DefaultPos = m_SpPosition[i];
            else
                m_Members[i].m_DefaultPos = m_DefaultPosition[i];

            m_Members[i].OnRoute();
        }
    }

    protected virtual void OnFighting()
    {
        foreach (NBTeamMember ntm in m_Members)
        {
            if (ntm != null)
                ntm.OnFight();
        }
    }

//--------------------------------------------------------------

    void FixedUpdate()
    {
        Runer();
    }

    protected void Runer()
    {
        // Only Fighting does per-step work.
        switch (m_State)
        {
            case TeamState.End:
                break;
            case TeamState.Routing:
                break;
            case TeamState.Fighting:
                RunFighting();
                break;
        }
    }

    protected virtual void RunRouting()
    {
        // Assumes a router is assigned.
        m_Router.Runer();

        foreach (NBTeamMember ntm in m_Members)
        {
            if (ntm != null)
                ntm.Routing();
        }
    }

    protected virtual void RunFighting()
    {
        // The fight ends when the opponent is gone or has no living member. CheckMember also moves
        // the opponent to End.
        if (m_OpponentTeam == null || !m_OpponentTeam.CheckMember())
        {
            OnFightEnd();
        }
    }

    protected virtual void OnFightEnd()
    {
        // Entering End disables the component, so RunFighting does not run again.
        SetState(TeamState.End);
        if (m_Manager != null)
        {
            // The hero team waits for the largest mDelayTimeByBattleEnd among enemy members, never
            // less than 1.5 s; for example, delays of 0.8 and 2.3 give 2.3 s. Other teams wait 1.5
            // s. Without a manager, OnEnd is never scheduled.
            if (this == m_Manager.m_HeroTeam)
            {
                // 纠正最大战斗延时,更加动态
                float maxDelayTime = 1.5f; // 默认最大延时
                List<NBTeamMember> enemyMembers = this.m_OpponentTeam != null ? this.m_OpponentTeam.m_Members : null;

                if (enemyMembers != null)
                {
                    foreach (NBTeamMember teamMember in enemyMembers)
                    {
                        // Each enemy member is expected to be non-null and to hold a unit.
                        NUnit member = teamMember.m_Unit;
                        if (maxDelayTime < member.mDelayTimeByBattleEnd)
                            maxDelayTime = member.mDelayTimeByBattleEnd;
                    }
                }

                Invoke("OnEnd", maxDelayTime);
            }
            else
            {
                Invoke("OnEnd", 1.5f);
            }
        }
    }

    public void OnEnd()
    {
        // The opponent is cleared before the manager is told and is passed along as the loser.
        NBTeam tmpTeam = m_OpponentTeam;
        m_OpponentTeam = null;
        m_Manager.OnTeamFinishFight(this, tmpTeam);
    }

    /// <summary>
    /// 检查本小队所剩成员
    /// </summary>
    /// <returns></returns>
    public bool CheckMember()
    {
        // A team with no members counts as beaten and moves to End.
        if (m_Members == null || m_Members.Count < 1)
        {
            SetState(TeamState.End);
            return false;
        }

        bool _state = false;
        foreach (NBTeamMember item in m_Members)
        {
            // One member whose MemberState is true is enough to keep the team alive.
            if (item != null && item.MemberState())
            {
                _state = true;
                break;
            }
        }

        // Otherwise the team moves to End as a side effect of this check.
        if (!_state)
        {
            SetState(TeamState.End);
        }

        return _state;
    }

    /// <summary>
    /// 查询战斗死亡队伍成员
    /// </summary>
    /// <returns></returns>
    public List<NBTeamMember> FindTeamMembersOfDead()
    {
        // Members whose MemberState is false are collected; null entries are skipped.
        List<NBTeamMember> deadTmList = new List<NBTeamMember>();
        foreach (NBTeamMember item in this.m_Members)
        {
            if (item != null && !item.MemberState())
            {
                deadTmList.Add(item);
            }
        }

        return deadTmList;
    }

    /// <summary>
    /// 清理战斗死亡队伍成员
    /// </summary>
    public void ClearDeadTeamMembers()
    {
        // The dead members are copied into an array first, so the list can change while they are
        // cleared.
        NBTeamMember[] deadTeamMembers = this.FindTeamMembersOfDead().ToArray();

        // The account records the removal only when an account and role exist. The members are
        // cleared in either case.
        if (NFrame.Account != null && NFrame.Account.Role != null)
        {
            foreach (NBTeamMember deadTeamMember in deadTeamMembers) // remove hero from expedition
			{
				if (deadTeamMember != null)
				{
                    NUnit nunit = deadTeamMember.m_Unit;
                    NBAliving aliving = nunit.transform.GetComponent<NBAliving>();
                    if (aliving != null)
                    {
                        // Removes one entry for the unit's symbol, and only for units that carry
                        // an NBAliving.
                        NFrame.Account.Role.RoleExpeditionTeamPacket.RemoveDeadHero(aliving.UnitSymbol, 1);
                    }
				}
            }
        }

        foreach (NBTeamMember deadTeamMember in deadTeamMembers)
        {
            deadTeamMember.Clear();
        }
    }

    public NUnit[] GetNUnitList()
    {
        // Returns the units of dead members only, that is, those whose MemberState is false.
        List<NBTeamMember> deadTmList = this.FindTeamMembersOfDead();
        List<NUnit> units = new List<NUnit>();
        foreach (NBTeamMember deadTm in deadTmList)
        {
            if (deadTm == null)
                continue;

            units.Add(deadTm.m_Unit);
        }

        return units.ToArray();
    }
}
