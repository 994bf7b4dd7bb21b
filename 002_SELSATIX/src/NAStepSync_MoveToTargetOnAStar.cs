/*
 * Step sync that chases the owner unit's current target with an NFPathDriver. On jsDoing it reads
 * the target and stops at once if the target is within reach on the horizontal plane; otherwise it
 * asks the driver for a path. Each update then moves the path end when the target has moved, runs
 * one driver update, and stops the step when the driver reports ReachNode. jsDone falls back to
 * the base stop, which restores m_Speed.
 */
using UnityEngine;

public class NAStepSync_MoveToTargetOnAStar : NAStepSync_Trans
{
    public float m_ReachDistance;
    public NFPathDriver m_Driver;

    protected NUnit m_OwnerUnit;
    protected Transform m_Target;
    protected Vector3 m_LastTargetPos;
    public override void Init(NAStep _Owner)
    {
        base.Init(_Owner);
        if ( m_OwnerTranser != null)
        {
            m_OwnerUnit = m_OwnerTranser.gameObject.GetComponent<NUnit>();
        }

        if (m_Driver==null)
        {
            m_Driver = m_Owner.Action.Manager.Owner.GetComponent<NFPathDriver>();
        }

        // Reach is raised to at least 0.05 and then squared, so 0.05 becomes 0.0025 and 2 becomes
        // 4.
        if (m_ReachDistance<0.05f)
        {
            m_ReachDistance = 0.05f;
        }
        m_ReachDistance *= m_ReachDistance;
    }

    public override void SyncUpdate(float _Percent)
    {
        // Past progress 0.1, a lost target stops the whole action manager rather than only this
        // step.
        if (_Percent > 0.1f)
        {
            if ( m_Target == null)
            {
                m_Manager.Stop();
            }
        }

        if (m_Target != null&&m_Driver!=null)
        {
            if (Vector3.Distance(m_LastTargetPos , m_Target.position) > m_ReachDistance)
            {
                // Recording the position limits path-end updates to moves of the target beyond the
                // threshold, instead of every frame.
                m_LastTargetPos = m_Target.position;
                m_Driver.UpdateCurrentWayEnd(m_Target.position);
            }
            m_Driver.PathDriverUpdate();
            if (m_Driver.driverState == NFPathDriver.DriverState.ReachNode)
            {
                m_Owner.Stop();
            }
        }
    }

    public override void OnStepStateChange(SELSATIX.U3D.NLDoingState _State)
    {
        if (_State == SELSATIX.U3D.NLDoingState.jsDoing)
        {
            m_OwnerTranser.UpdateSpeed(m_Speed);
            GameObject _target = m_OwnerUnit.Target;
            if (_target == null)
            {
                m_Target = null;
                return;
            }
            m_Target = _target.transform;
            // Vector3.Scale with (1,0,1) drops height, so reach is judged by ground distance
            // alone.
            if (Vector3.Scale(m_OwnerTranser.transform.position - m_Target.position, new Vector3(1f, 0f, 1f)).sqrMagnitude < m_ReachDistance)
            {
                m_Owner.Stop();
                return;
            }
            if (m_Driver != null)
            {
                m_LastTargetPos = m_Target.position;
                m_Driver.MoveTo(m_Target.position);
            }
            
        }
        else if (_State == SELSATIX.U3D.NLDoingState.jsDone)
        {
            base.OnStepStateChange(_State);
        }
    }
} 
