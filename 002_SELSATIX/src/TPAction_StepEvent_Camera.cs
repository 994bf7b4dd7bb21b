/*
 * Action step event that plays a special camera animation. When m_HideUserInfo is set and
 * m_HideDuration is positive, it also hides the world UI for that many seconds.
 */
using UnityEngine;

public class TPAction_StepEvent_Camera : NAStepEvent
{
	public AnimationClip m_Clip;
	public int          m_NextNormal;
	public Transform    m_Root;
	public bool			m_IgnoreTimeScale;
    public float m_HideDuration;
    public float m_FadeTime = 1;
    public bool m_HideUserInfo = true;
	public override void Do()
	{
		TP_RaidBattle_CameraControler.PlaySPAnim(m_Clip, m_NextNormal, m_FadeTime, m_Root,m_IgnoreTimeScale);
        if(m_HideUserInfo && m_HideDuration > 0)
            WorldUIRoot.Hide(m_HideDuration);
	}
}
