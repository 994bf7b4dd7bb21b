/*
 * Keeps the team's members in formation by turning local slot offsets into world targets and
 * checking whether members have reached them. Offsets come from child NTPosNode transforms in
 * Awake. RunerLocal picks the routing or fighting offsets from Team.State, converts each one
 * against the team transform, sends it to NTMemberControl.CallMemberMove and records it in
 * TPosRouting or TPosFighting. Check compares members' ground positions with those recorded
 * targets, and FixedUpdate re-sends the targets every m_DelayTime seconds. Team is only set in
 * Start, so RunerLocal and Check depend on Start having run.
 */
using UnityEngine;

public class NTFormation : NBTeamSub
{
    public NTeam Team;

    public NTPostion m_Defualt = NTPostion.Default123;

    private NTPostion m_DefualtFighting = NTPostion.Default123;

    public NTPostion TPosRouting;
    private NTPostion TPosFighting;

    public float FightRechDis;
    public float RoutingRechDis;

    private NTeamState CurState;

    private float m_NextExecuteTime = 2f;

    public float m_DelayTime = 2f;

    /// <summary>
    /// 阵型是否于路点同步
    /// </summary>
    private bool mIsSync = true;

    protected override void Awake()
    {
        base.Awake();

        // Inactive nodes are included; NTPosNode objects switch themselves off in their own Awake.
        // With no nodes the array is empty, so both formations end up with zero slots.
        NTPosNode[] Rs = GetComponentsInChildren<NTPosNode>(true);
        
        if(Rs != null)
        {
            // Each call builds a separate instance, so SetPosFighting later changes only the
            // fighting offsets.
            m_Defualt = NTPostion.GetDefaultForTrans(Rs);
            m_DefualtFighting = NTPostion.GetDefaultForTrans(Rs);
        }
    }

    void Start()
    {
        // The first periodic re-send happens one delay after Start.
        m_NextExecuteTime = m_DelayTime;
        Team = GetComponentInParent<NBattle_Old>().CurrentTeam;
        Init();
    }

    private void Init()
    {
        // The tracked target sets are sized from the routing formation. NotifyMemberMoveTo can
        // only record slots that exist here, since SetPosByIndex never adds keys.
        Vector3[] Pos = new Vector3[m_Defualt.Count];

        for(int i = 0 ; i < Pos.Length;++i)
        {
            Pos[i] = Vector3.zero;
        }
        // Both sets are built from the same array, but each NTPostion copies it into its own
        // dictionary, so they change independently.
        TPosRouting = new NTPostion(Pos);
        TPosFighting = new NTPostion(Pos);
    }

    public bool IsSync
    {
        get
        {
            // Recomputed on every read.
            mIsSync = Check();
            return mIsSync;
        }
    }

    public void SetPosFighting(Vector3[] _FightingDefaultPoses)
    {
        // SetPos clears the offsets and re-keys them 0..n-1. The new targets are then sent at once
        // rather than waiting for the timer.
        m_DefualtFighting.SetPos(_FightingDefaultPoses);
        RunerLocal();
        Check();
    }

    public void OpenOrCloseFormation(bool _FigtingNow)
    {
        if (_FigtingNow)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// 检查阵型是否可用
    /// </summary>
    public bool Aviliable
    {
        get
        {
            return true;
        }
    }

    public override void Open()
    {
        base.Open();
        // Disabling the component stops FixedUpdate, so the periodic re-send runs only while the
        // formation is open.
        this.enabled = true;
    }

    public override void Close()
    {
        base.Close();
        this.enabled = false;
    }

    public override void Runer()
    {
        
    }

    public void RunerLocal()
    {
        // tsFightReady, tsNone and tsOver send no moves.
        switch (Team.State)
        {
            case NTeamState.tsIniting:
                NotifyMemberMoveTo(m_Defualt, TPosRouting);
                CurState = NTeamState.tsIniting;
                break;
            case NTeamState.tsRouting:
                NotifyMemberMoveTo(m_Defualt, TPosRouting);
                break;
            case NTeamState.tsFighting:
                NotifyMemberMoveTo(m_DefualtFighting, TPosFighting);
                break;
        }
    }

    /// <summary>
    /// 检查阵型是否同步
    /// </summary>
    /// <returns>是否同步</returns>
    private bool Check()
    {
        NTPostion FormationPos = null;
        float FormationDis = 0.5f;//默认0.5m的精度

        // tsFightReady measures against the routing targets, the same as routing does.
        switch (Team.State)
        {
            case NTeamState.tsIniting:
            case NTeamState.tsRouting:
                FormationPos = this.TPosRouting;
                FormationDis = RoutingRechDis;
                break;
            case NTeamState.tsFighting:
                FormationPos = this.TPosFighting;
                FormationDis = FightRechDis;
                break;
            case NTeamState.tsFightReady:
                FormationPos = this.TPosRouting;
                FormationDis = RoutingRechDis;
                break;
        }

        int ReachCount = 0;
        int TotalCount = 0;

        // Member index i is paired with target slot i. A slot absent from FormationPos reads as
        // Vector3.zero.
        NTMemberControl.MemberShip[] Ships = Team.MemberInfomation.Members;
        for (int i = 0; i < Ships.Length; i++)
        {
            if (Ships[i].Member != null)
            {
                // Height is dropped from both points so only ground distance counts: a member at
                // (1,5,0) with target (1,0,0.3) is 0.3 away.
                Vector3 CurrentPos = new Vector3(Ships[i].Member.transform.position.x, 0, Ships[i].Member.transform.position.z);
                Vector3 TagetPos = new Vector3(FormationPos[i].x, 0, FormationPos[i].z);
                float CurrentDis = Vector3.Distance(CurrentPos, TagetPos);



                // The test is strictly less than, so a member exactly at the threshold is not
                // counted as reached.
                if (CurrentDis < FormationDis)
                {
                    ReachCount++;
                }
                else
                {
                }
                TotalCount++;
            }
        }
        // Empty member slots are skipped in both counts, so a team with no registered units
        // reports in sync.
        return ReachCount == TotalCount ? true : false;
    }

    void FixedUpdate()
    {
        // Countdown: with m_DelayTime 2 the targets are re-sent about every 2 seconds while this
        // component is enabled.
        m_NextExecuteTime -= Time.deltaTime;
        if (m_NextExecuteTime < 0f)
        {
            RunerLocal();
            m_NextExecuteTime = m_DelayTime;
        }
    }

    /// <summary>
    /// 通知阵型中的每个角色寻路
    /// </summary>
    /// <param name="_DefalutPosition">队形</param>
    /// <param name="_ntPosition">记录目标位置</param>

    private void NotifyMemberMoveTo(NTPostion _DefalutPosition, NTPostion _ntPosition)
    {
        for (int i = 0; i < _DefalutPosition.Count; i++)
        {
            // TransformDirection applies only the team's rotation, not its scale. A team at
            // (10,0,0) turned 90° about Y maps offset (0,0,1) to (1,0,0), giving target (11,0,0).
            Vector3 LocalVectorToWorld = Team.transform.TransformDirection(_DefalutPosition[i]);
            Vector3 TargetPos = Team.transform.position + LocalVectorToWorld;
            // Slot index i doubles as the member index in NTMemberControl.
            Team.MemberInfomation.CallMemberMove(i, TargetPos);
            _ntPosition.SetPosByIndex(i, TargetPos);
        }

        
    }
    public void OnDrawGizmos()
    {
        if (TPosRouting != null)
        {
            if(TPosRouting.Poses != null)
            {
                // White spheres mark routing targets and green spheres mark fighting targets, each
                // with radius 0.5.
                foreach (Vector3 Pos in TPosRouting.Poses.Values)
                {
                    Gizmos.color = Color.white;
                    Gizmos.DrawSphere(Pos, 0.5f);
                }
            }
            
        }
        if (TPosFighting != null)
        {
            if (TPosRouting.Poses != null)
            {
                foreach (Vector3 Pos in TPosFighting.Poses.Values)
                {
                    Gizmos.color = Color.green;
                    Gizmos.DrawSphere(Pos, 0.5f);
                }
            }
        }
    }
}
