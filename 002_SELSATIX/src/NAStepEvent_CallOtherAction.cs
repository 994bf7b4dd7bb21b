/*
 * Step event that plays another action type on the step's action manager, with a chance given in
 * percent.
 */
using UnityEngine;

public class NAStepEvent_CallOtherAction : NAStepEvent
{
    public NAType m_ActionType;
    public float m_CallRate = 100f;
    public override void Do()
    {
        base.Do();
        if (m_CallRate < 0.001f || m_ActionType == NAType.atNone)
        {
            return;
        }
        // The random value from 0 to 100 must fall below m_CallRate, so a rate of 25 fires about
        // one call in four.
        if (UnityEngine.Random.Range(0f, 100f) < m_CallRate)
        {
            Step.Action.Manager.Play(m_ActionType);
        }
    }
}
