/*
 * Qualifies a behaviour while the distance from its unit to that unit's target is at least
 * m_MinDistance and below m_MaxDistance.
 */
using UnityEngine;

public class NUnitAIBehaviourRequire_TargetDistance : NUnitAIBehaviourRequire
{
	public float m_MinDistance;
	public float m_MaxDistance = 99999f;

	public override bool CheckRequire()
	{
		if (m_Owner == null || m_Owner.m_Manager == null || 
			m_Owner.m_Manager.m_Owner == null)
			return false;
		Transform nowTF = m_Owner.m_Manager.m_Owner.transform;
		GameObject target = m_Owner.m_Manager.m_Owner.Target;
		if (target == null)
			return false;
		
		// This is straight-line distance in world space, height included; with no target the check
		// has already failed.
		float _D = Vector3.Magnitude(nowTF.position - target.transform.position);
		if (_D >= m_MinDistance && _D < m_MaxDistance)
		{
			return true;
		}
		else
			return false;
	}

}
