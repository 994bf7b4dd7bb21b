/*
 * Step event that starts an NFX. When a step was found and the FX has no owner yet, the action
 * manager's owner is assigned as the owner first.
 */
using UnityEngine;
using SELSATIX.U3D;

public class NAStepEvent_FX : NAStepEvent
{
    public NFX m_FX;

    protected override void Start()
    {
        base.Start();
    }

    public override void Do()
    {
        base.Do();
        if (m_FX != null)
        {
            if(this.Step!=null&&m_FX!=null&&m_FX.m_FXOwner==null)
            {
                m_FX.m_FXOwner = Step.Action.Manager.Owner;
            }
            m_FX.BeginFX();
        }
    }
}
