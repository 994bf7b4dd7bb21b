/*
 * Battle AI manager that holds the current battle state and a targeting mode, and picks a target
 * for each AI action. When an action is chosen, DoSelectTarget asks the owner to focus using the
 * selector from the action's TPAI_ActionSelector component. When the action carries no
 * TPAI_ActionSelector, it falls back to the nearest enemy instead. The unit found is cached in
 * CurrentTarget. TPAI_AIBehaviourRequire_BattleState reads the battle state to gate behaviours,
 * and TP_SingleBattle_Behaviour writes m_TargetMode.
 */
using UnityEngine;

public class TPAI_BattleAIManager : NUnitAIManager
{
    public enum BattleState
    {
        m_Peace,
        m_BattleReady,
        m_Battle,
        m_BattleFinish,
        m_Win,
        m_Failed,
	    m_LinkBattle,
    }
    //仇恨控制模式
    public enum BattleTargetMode
    {
        m_Normal,//普通仇恨
        m_FocuseWeak,//集火残血高防范围内的优先目标
        m_Stop,//停止攻击
    }
    /// <summary>
    /// Serialized so the state shows in the Inspector; it starts at peace.
    /// </summary>
    [SerializeField]
    protected BattleState m_BattleState = BattleState.m_Peace;
    public BattleTargetMode m_TargetMode = BattleTargetMode.m_Normal;
    public BattleState CurBattleState
    {
        get
        {
            return m_BattleState;
        }
        set
        {
            m_BattleState = value;
        }
    }
    [SerializeField]
    NUnit CurrentTarget=null; 

    public override void Start()
    {
        base.Start();
    }
    protected override void DoActoin()
    {
        base.DoActoin();
    }
    /// <summary>
    /// A null action is ignored, so CurrentTarget keeps its previous value.
    /// </summary>
    protected override void DoSelectTarget(NUnitAIAction _AIAction)
    {
        if(_AIAction == null)
        {
            return;
        }
        DoNormalSellectTarget(_AIAction);
    }
    void DoNormalSellectTarget(NUnitAIAction _AIAction)
    {
        TPAI_ActionSelector Selector = _AIAction.GetComponent<TPAI_ActionSelector>();
        if(m_Owner!= null && Selector!= null)
        {
            TPAI_FocusSetting FocusSetting = new TPAI_FocusSetting();
            FocusSetting.m_Sellector = Selector.m_Selector;
            m_Owner.DoFocus(FocusSetting, NAType.atNone);
            // Focusing may find no target; CurrentTarget then keeps the previous unit rather than
            // being cleared.
            if(m_Owner.Target != null)
            {
                CurrentTarget = m_Owner.Target.GetComponent<NUnit>();
            }
        }
        else
        {
            SelectDefaultTarget();
        }
    }
    /// <summary>
    /// Focuses the owner on the team's weakest enemy and caches that unit as CurrentTarget.
    /// </summary>
    void DoTargetMostWeak(NUnitAIAction _AIAction)
    {
        TPAI_FocusSetting FocusSetting = new TPAI_FocusSetting();
        FocusSetting.m_Sellector = TPAI_Focus.FocusSellector.Team_WeakestEmeny;
        m_Owner.DoFocus(FocusSetting, NAType.atNone);
        CurrentTarget = m_Owner.Target.GetComponent<NUnit>();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
    /// <summary>
    /// Fallback target is the nearest enemy, with the same rule of keeping the previous unit when
    /// nothing is found.
    /// </summary>
    void SelectDefaultTarget()
    {
        TPAI_FocusSetting FocusSetting = new TPAI_FocusSetting();
        FocusSetting.m_Sellector = TPAI_Focus.FocusSellector.Team_NearestEmeny;
        m_Owner.DoFocus(FocusSetting, NAType.atNone);
        if(m_Owner.Target != null)
        {
            CurrentTarget = m_Owner.Target.GetComponent<NUnit>();
        }
    }
}
