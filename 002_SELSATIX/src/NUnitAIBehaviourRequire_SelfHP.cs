/*
 * Qualifies a behaviour while its own unit's current HP is at least m_MinHP and below m_MaxHP.
 */
using UnityEngine;

public class NUnitAIBehaviourRequire_SelfHP : NUnitAIBehaviourRequire
{
	public float m_MinHP;
	public float m_MaxHP = 99999f;

	public override bool CheckRequire()
	{
		if (m_Owner == null || m_Owner.m_Manager == null || 
			m_Owner.m_Manager.m_Owner == null)
			return false;

		float _HP = m_Owner.m_Manager.m_Owner.Attribute.NowHP;
		// The range is half-open: min 0 and max 50 accepts HP from 0 up to just under 50 but
		// rejects 50.
		if (_HP >= m_MinHP && _HP < m_MaxHP)
		{
			return true;
		}
		else
			return false;
	}
}
