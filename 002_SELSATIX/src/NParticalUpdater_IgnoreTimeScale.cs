/*
 * Advances the attached particle system, children included and without restarting, by the real
 * time elapsed since the last frame, so it plays at normal speed whatever Time.timeScale is.
 */
using UnityEngine;

public class NParticalUpdater_IgnoreTimeScale : MonoBehaviour
{
	private float m_StartTime;
	private float m_LastTime;

	void Start ()
	{
		m_StartTime = Time.realtimeSinceStartup;
		m_LastTime = m_StartTime;
	}

	void Update ()
	{
		if(particleSystem != null)
		{
			particleSystem.Simulate(Time.realtimeSinceStartup - m_LastTime, true, false);
		}
		m_LastTime = Time.realtimeSinceStartup;
	}
}
