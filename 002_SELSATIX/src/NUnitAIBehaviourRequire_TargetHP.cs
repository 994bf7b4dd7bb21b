/*
 * Qualifies a behaviour while the target's current HP is at least m_MinHP and below m_MaxHP. A
 * target without a unit component fails the check.
 */
using UnityEngine;

public class NUnitAIBehaviourRequire_TargetHP : NUnitAIBehaviourRequire
{
	public float m_MinHP;
	public float m_MaxHP = 99999f;

	public override bool CheckRequire()
	{
		if (m_Owner == null || m_Owner.m_Manager == null || 
			m_Owner.m_Manager.m_Owner == null)
			return false;
		GameObject target = m_Owner.m_Manager.m_Owner.Target;
		if (target == null)
			return false;
		NUnit unit = target.GetComponent<NUnit>();
		if (unit == null)
			return false;
		
		float _HP = unit.Attribute.NowHP;
		// Unlike the action version, a negative m_MaxHP here rejects every HP value.
		if (_HP >= m_MinHP && _HP < m_MaxHP)
		{
			return true;
		}
		else
			return false;
	}
}
