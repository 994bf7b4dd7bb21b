/*
 * Destroys its GameObject shortly after m_Life seconds have passed since Start or since the last
 * SetLife call, which restarts the timer.
 */
using UnityEngine;

public class TP_TouchSprite : MonoBehaviour {
	float m_StartTime = 0f;
	float m_Life = 1;

	void Start()
	{
		m_StartTime = Time.time;
	}

	void FixedUpdate () 
	{
		if(Time.time - m_StartTime > m_Life)
		{
			Destroy(gameObject,	0.02f);
		}
	}

	public void SetLife(float _Life)
	{
		m_Life		= _Life;
		m_StartTime = Time.time;
	}
}
