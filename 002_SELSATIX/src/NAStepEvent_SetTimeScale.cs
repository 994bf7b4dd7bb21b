/*
 * Step event that, when the camera controller singleton exists, asks it to apply m_TimeScale for
 * m_Duration.
 */
using UnityEngine;

public class NAStepEvent_SetTimeScale : NAStepEvent
{
    public float m_Duration;
    public float m_TimeScale = 1f;

    public override void Do()
    {
        base.Do();
        if (TP_RaidBattle_CameraControler.sInstance != null)
            TP_RaidBattle_CameraControler.sInstance.SetTimeScale(m_TimeScale, m_Duration);
    }
}
