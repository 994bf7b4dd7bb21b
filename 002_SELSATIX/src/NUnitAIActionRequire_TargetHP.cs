/*
 * Lets an action run only while the owner's current target has HP of at least m_MinHP and below
 * m_MaxHP. The check fails if the owner links are missing or the target has no unit component.
 */
using UnityEngine;

public class NUnitAIActionRequire_TargetHP : NUnitAIActionRequire
{
	public float m_MinHP;
	public float m_MaxHP = 99999f;

	public override bool CheckRequire()
	{
		if (m_OwnerAction == null || m_OwnerAction.m_Collection == null || 
			m_OwnerAction.m_Collection.m_Manager == null || 
			m_OwnerAction.m_Collection.m_Manager.m_Owner == null)
			return false;
		GameObject target = m_OwnerAction.m_Collection.m_Manager.m_Owner.Target;
		if (target == null)
			return false;
		NUnit unit = target.GetComponent<NUnit>();
		if (unit == null)
			return false;
		
		float _HP = unit.Attribute.NowHP;
		if (_HP >= m_MinHP)
		{
			// A negative m_MaxHP removes the upper bound; for example, min 0 and max -1 accepts
			// any HP of zero or more.
			if (m_MaxHP < 0 || _HP < m_MaxHP)
			{
				return true;
			}
		}
		return false;
	}
}
