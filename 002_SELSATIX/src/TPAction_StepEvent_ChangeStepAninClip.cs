/*
 * Step event that puts m_AnimClip into another step and resets that step; it does nothing unless
 * both are set.
 */
using UnityEngine;
public class TPAction_StepEvent_ChangeStepAninClip : NAStepEvent
{
    public NAStep m_Step;
    public AnimationClip m_AnimClip;
    public override void Do()
    {
        base.Do();
        if (m_Step != null && m_AnimClip != null)
        {
            m_Step.AnimClip = m_AnimClip;
            m_Step.Reset();
        }
    }
}
