/*
 * Prepares an effect object as a hidden child of this object in Awake, and hides it again on
 * release when m_KeepShow is set.
 */
using UnityEngine;


public class TP_TouchEffect : MonoBehaviour {

	public Transform m_Effect = null;
	public Camera m_Camea;
	public float m_EffectLife = 1.5f;
	public bool m_KeepShow = false;
	private Vector3 m_ScreenSize	= Vector3.zero;
	bool m_IsPress = false;

	void Awake()
	{
		if(m_Effect != null)
		{
			m_Camea	= NI.Instance.UICamera;

			// The effect is parked far off-screen and activated. If it is still not active in the
			// hierarchy because an ancestor is inactive, a copy is instantiated and used instead.
			m_Effect.position = Vector3.one * 90000;
			m_Effect.gameObject.SetActive(true);
			if(!m_Effect.gameObject.activeInHierarchy)
			{
				GameObject GO = (GameObject)GameObject.Instantiate(m_Effect.gameObject);
				m_Effect = GO.transform;
			}
			// The effect ends up parented here with unit scale and no rotation, then stays hidden.
			m_Effect.SetParent(transform);
			m_Effect.localScale = Vector3.one;
			m_Effect.localRotation = Quaternion.identity;
			
			m_Effect.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if(!m_KeepShow)
			return;
	}

	public void OnPress()
	{
		if(!m_KeepShow)
			return;
	}

	public void OnRelease()
	{
		if(!m_KeepShow)
			return;

		m_IsPress = false;

		if(m_Effect != null)
		{
			m_Effect.gameObject.SetActive(false);
		}
	}
}
