/*
 * Pressing A plays the configured clip as a special camera animation through the raid camera
 * controller, using scaled time.
 */
using UnityEngine;

public class TTest_RB_CameraControler : MonoBehaviour
{
	public float m_FadeTime = 1;
	public AnimationClip m_Clip;
	public int m_NextNormal;
	public Transform m_Root;
	
	void Update()
	{
		if( Input.GetKeyDown(KeyCode.A ) )
		{
			TP_RaidBattle_CameraControler.PlaySPAnim( m_Clip, m_NextNormal, m_FadeTime, m_Root, false );
		}
	}
}
