/*
 * Curve movement toward a fixed world position. The target becomes the world goal and its offset
 * in the owner's local space becomes the move vector, so the curve scales the distance to the
 * target.
 */
using UnityEngine;

public class NAStepSync_MoveTo : NAStepSync_Movement
{
    public Vector3 m_TargetPos;

    public override void Init(NAStep _Owner)
    {
        base.Init(_Owner);
        UpdateTargetPos(m_TargetPos);
    }

    public override void OnStepStateChange(SELSATIX.U3D.NLDoingState _State)
    {
        base.OnStepStateChange(_State);
        if (_State==SELSATIX.U3D.NLDoingState.jsDone)
        {
            // On jsDone the owner is placed exactly on the target, covering whatever distance the
            // curve left.
            m_OwnerTranser.transform.position = m_TargetPos;
        }
    }

    public void UpdateTargetPos(Vector3 _Target)
    {
        m_TargetPos = _Target;
        m_WorldMoveVector = _Target;
        if (m_OwnerTranser != null)
        {
            m_LocalMoveVector = m_OwnerTranser.transform.InverseTransformPoint(_Target);
        }
    }
} 
