/*
 * A trigger sphere that reports units entering it to the parent target selector, which scores them
 * by camp. Awake sets layer 15, freezes the rigidbody with gravity off and makes the sphere
 * collider an enabled trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
public class NUnitAITargetWarner : MonoBehaviour
{
	protected NUnitAITargetSelector Selector;
	protected SphereCollider m_Collider;
	private void Awake()
	{
		gameObject.layer = 15;
		Selector = GetComponentInParent<NUnitAITargetSelector>();
		Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			rigidbody.useGravity = false;
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}
		m_Collider = gameObject.GetComponent<SphereCollider>();
		if (m_Collider != null)
		{
			m_Collider.isTrigger = true;
			m_Collider.enabled = true;
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// A unit that is already known gets another 10 added or subtracted on each entry, because
		// Waring adds to the score rather than setting it.
		NUnit unit = other.gameObject.GetComponent<NUnit>();
		if (Selector != null && unit != null)
			Selector.Waring(unit);
	}
}
