/*
 * Per-frame helpers attached to an action step. Init receives the owning NAStep, SyncUpdate
 * receives the step's progress value, and OnStepStateChange receives jsDoing and jsDone
 * transitions. Most subclasses drive the owner's NPTranser, in one of four ways: along a curve
 * toward a point, in a fixed direction, to a position, or after the owner unit's target. Another
 * subclass switches a weapon-mount NCEdge on during a progress window. Init has to run before the
 * other calls, because most subclasses read the step's action manager there.
 */
using UnityEngine;
using SELSATIX.U3D;

public abstract class NAStepSyncCompont : MonoBehaviour
{
    protected NAStep m_Owner; 
    public virtual void Init(NAStep _Owner)
    {
        m_Owner = _Owner;
    }
    public virtual void SyncUpdate(float _Percent)
    {
    }
    public virtual void OnStepStateChange(NLDoingState _State)
    {
    }
}

/// <summary>
/// Moves the owner by the change in curve value on each update, so the distance covered follows
/// m_MovementCurve scaled by the length of m_LocalMoveVector.
/// </summary>
public class NAStepSync_Movement : NAStepSyncCompont
{
    public NPTranser m_OwnerTranser;
    public Vector3 m_LocalMoveVector=Vector3.zero;
    public bool m_SyncDir=false;
    public float m_TuenToDirTime=0.2f;
    public AnimationCurve m_MovementCurve;

    private Vector3 m_TargetDir = Vector3.zero;
    /// <summary>
    /// Curve distance reached at the previous update. The difference from the new value is how far
    /// to move now; it is reset to 0 on jsDone.
    /// </summary>
    private float m_LastMoveValue;
    /// <summary>
    /// World-space goal point, produced by transforming the local vector from the owner's space
    /// when the direction is set.
    /// </summary>
    protected Vector3 m_WorldMoveVector = Vector3.zero;

    public override void Init(NAStep _Owner)
    {
        base.Init(_Owner);
        var _OwnerObj = m_Owner.Action.Manager.Owner;
        if (_OwnerObj != null)
        {
            m_OwnerTranser = _OwnerObj.GetComponent<NPTranser>();
        }

        // Runs after the transer lookup, because UpdateLocalDirection only fills the world point
        // once m_OwnerTranser exists.
        UpdateLocalDirection(m_LocalMoveVector);
    }

    public override void SyncUpdate(float _Percent)
    {
        if (!enabled)
        {
            return;
        }
        if (m_MovementCurve == null||m_OwnerTranser==null)
        {
            return;
        }
		var _faceDir = m_WorldMoveVector - m_OwnerTranser.transform.position;
		// With m_SyncDir set, the owner first turns toward the goal and does not move on those
		// frames. m_LastMoveValue is not advanced while turning, so the skipped distance is
		// covered on the first frame after facing.
		if(m_SyncDir&&!m_OwnerTranser.IsFaceToDirection(_faceDir))
		{
			m_OwnerTranser.TurnToDirSmoothUpdate(_faceDir, m_TuenToDirTime);
            return;
		}
        // Example: a curve value of 0.5 and a vector of length 4 give a target of 2; if the last
        // value was 1.5, the owner moves 0.5 toward the goal.
        float _targetValue =m_MovementCurve.Evaluate(_Percent)*m_LocalMoveVector.magnitude;
        float _translateValue =_targetValue-m_LastMoveValue;
        m_LastMoveValue = _targetValue;
   
        // Direction is recomputed from the current position each frame, so the owner heads for the
        // goal point rather than along the original vector.
        var _distance = m_WorldMoveVector - m_OwnerTranser.transform.position;

        m_OwnerTranser.SimpleMove(_distance.normalized * _translateValue);
    }

    public override void OnStepStateChange(NLDoingState _State)
    {
        // Resetting here makes the next run of the step start its curve distance from zero.
        if (_State == NLDoingState.jsDone)
        {
            m_LastMoveValue = 0;
            enabled = true;
        }
        else if (_State == NLDoingState.jsDoing)
        {
            enabled = true;
        }
    }

    public void UpdateLocalDirection(Vector3 _Dir)
    {
        m_LocalMoveVector = _Dir;
        if (m_OwnerTranser != null)
        {
            m_WorldMoveVector=m_OwnerTranser.transform.TransformPoint(_Dir);
        }
    }
}
/// <summary>
/// Switches an NCEdge on the configured mount on while progress lies strictly between
/// m_StartPercent and m_EndPercent. It switches the edge off once progress passes the end, or when
/// the step is done.
/// </summary>
public class NAStepSync_SetMountEdge : NAStepSyncCompont {
    public NMountType m_Mount = NMountType.mtRightWeapon;
    public ObteTia.TPAttacky m_TPAttack;
    public float m_StartPercent;
    public float m_EndPercent;

    protected NUnit m_OwnerUnit;
    protected NCEdge m_Edge;
    protected float m_KeepDuration = 0.1f;
    private bool m_EdgeState = false;
    public override void OnStepStateChange(NLDoingState _State) {
        if (_State==NLDoingState.jsDoing) {
            // The lookup runs only while no edge has been found; the owner unit is assigned to the
            // edge it finds.
            if (m_Edge==null&&m_Owner!=null&&m_Owner.Action!=null&&m_Owner.Action.Manager!=null&&m_Owner.Action.Manager.Owner!=null) {
                    m_OwnerUnit = m_Owner.Action.Manager.Owner.GetComponent<NUnit>();
                    var _Mount = m_OwnerUnit.GetMount(m_Mount.ToString());
                    if (_Mount!=null) {
                        m_Edge = _Mount.GetComponent<NCEdge>();
                        if (m_Edge!=null) {
                            m_Edge.Owner = m_OwnerUnit;
                        }
                    }
                    // Edge duration is the step length times the window width clamped to 0..1.
                    // Example: length 2 with a window from 0.2 to 0.5 gives 0.6.
                    m_KeepDuration = m_Owner.StepLength * Mathf.Clamp01(m_EndPercent - m_StartPercent);
            }
        } else if (_State == NLDoingState.jsDone) {
            m_EdgeState = false;
            if (m_Edge!=null) {
                m_Edge.StopEdge();
            }
        }
    }
    public override void SyncUpdate(float _Percent) {
        // m_EdgeState makes the edge trigger once per pass through the window rather than on every
        // frame inside it.
        if (!m_EdgeState&&_Percent>m_StartPercent&&_Percent<m_EndPercent) {
            m_EdgeState = true;
            if (m_Edge!=null) {
                m_Edge.TrigerEdge(m_TPAttack, m_KeepDuration);
            }
        } else if (m_EdgeState&& _Percent>m_EndPercent){
            m_EdgeState = false;
            if (m_Edge!=null) {
                m_Edge.StopEdge();
            }
        }
    }
}
/// <summary>
/// Moves the owner along m_Dir on each update, at a speed equal to m_Dir's length. On jsDone the
/// speed is set back to m_Speed and movement stops.
/// </summary>
public class NAStepSync_Trans : NAStepSyncCompont
{
    protected NActionManager m_Manager;

    public NPTranser m_OwnerTranser;

    public Vector3 m_Dir;
    public float m_Speed;

    public override void Init(NAStep _Owner)
    {
        base.Init(_Owner);
        m_Manager = m_Owner.Action.Manager;
        var _OwnerObj = m_Owner.Action.Manager.Owner;
        if (_OwnerObj!=null)
        {
            m_OwnerTranser = _OwnerObj.GetComponent<NPTranser>();
        }
    }

    public override void SyncUpdate(float _Percent)
    { 
        // Speed and direction are both re-sent on every update, so editing m_Dir at runtime takes
        // effect on the next frame.
        m_OwnerTranser.UpdateSpeed(m_Dir.magnitude);
        m_OwnerTranser.Move(m_Dir.normalized);
    }

    public override void OnStepStateChange(NLDoingState _State)
    {
        if (_State==NLDoingState.jsDone)
        {
            m_OwnerTranser.UpdateSpeed(m_Speed);
            m_OwnerTranser.StopMove();
        }
    }
}

//移动至目的点
public class NAStepSync_TransTo : NAStepSync_Trans
{
    public Vector3 m_TargetPos;
   
    /// <summary>
    /// Progress is ignored. The move itself is issued on jsDoing, and this update only checks
    /// whether to finish.
    /// </summary>
    public override void SyncUpdate(float _Percent)
    {
        // The step stops as soon as the transer reports reaching the target or being blocked.
        if (m_OwnerTranser.IsReachTarget||m_OwnerTranser.IsBlocked())
        {
            m_Owner.Stop();
            m_OwnerTranser.StopMove();
        }
    }

    public override void OnStepStateChange(NLDoingState _State)
    {
        if (_State==NLDoingState.jsDoing)
        {
            m_OwnerTranser.UpdateSpeed(m_Speed);
            m_OwnerTranser.MoveTo(m_TargetPos, true);
        }else if (_State == NLDoingState.jsDone)
        {
            m_OwnerTranser.StopMove();
        }
    }

    public void UpdateTargetPos(Vector3 _Pos,float _Speed)
    {
        m_TargetPos = _Pos;
        m_Speed = _Speed;
        // Re-applies the current state, so a step that is already running restarts its move toward
        // the new position at the new speed.
        OnStepStateChange(m_Owner.mState);
    }
}

//移动至目标点
public class NAStepSync_TransToTarget : NAStepSync_Trans
{
    protected NUnit m_OwnerUnit;
    public NUnit m_Target;
    public float m_ReachDistance;

    public override void Init(NAStep _Owner)
    {
        base.Init(_Owner);
        if (m_OwnerTranser!=null)
        {
            m_OwnerUnit = m_OwnerTranser.gameObject.GetComponent<NUnit>();
        }
        // Squared once here so it can be compared with SqrMagnitude. Init must therefore run only
        // once, or the value is squared a second time.
        m_ReachDistance *= m_ReachDistance;
    }

    public override void SyncUpdate(float _Percent)
    {
        // Past progress 0.1, a missing or dead target stops the whole action manager, not just
        // this step.
        if (_Percent>0.1f)
        {
            if (m_Target==null|| m_Target.UnitLifeState()== NCLifeState.lsDead)
            {
                m_Manager.Stop();
            }
        }
     
        if (m_Target!=null)
        {
            // The destination is re-issued on every update so the owner follows a moving target.
            m_OwnerTranser.MoveTo(m_Target.transform.position, true);
            if (m_OwnerTranser.IsReachTarget||
                Vector3.SqrMagnitude(m_OwnerTranser.transform.position- m_Target.transform.position)< m_ReachDistance)
            {
                m_Owner.Stop();
                m_OwnerTranser.StopMove();
            }
        }
    }

    public override void OnStepStateChange(NLDoingState _State)
    {
        if (_State == NLDoingState.jsDoing)
        {
            m_OwnerTranser.UpdateSpeed(m_Speed);
            // The target is taken from the owner unit's current target on jsDoing. If the owner is
            // already within reach, the step stops at once.
            GameObject _target = m_OwnerUnit.Target;
            m_Target = null;
            if (_target!=null)
            {
                m_Target = _target.GetComponent<NUnit>();
            }
            if (m_Target!=null&&
                Vector3.SqrMagnitude(m_OwnerTranser.transform.position - m_Target.transform.position)< m_ReachDistance)
            {
                m_Owner.Stop();
            }
        }
        else if (_State == NLDoingState.jsDone)
        {
            base.OnStepStateChange(_State);
        }
    }
}
