/*
 * A trigger sphere that removes units from the parent target selector when they leave it. Awake
 * puts the object on layer 15, freezes its rigidbody with gravity off, and makes the sphere
 * collider an enabled trigger, so it detects overlaps without pushing anything.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class NUnitAITargetForgeter : MonoBehaviour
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
	
	public void OnTriggerExit(Collider other)
	{
		// Only colliders whose own object holds a unit component count; a collider on a child of a
		// unit is ignored.
		NUnit unit = other.gameObject.GetComponent<NUnit>();
		if (Selector != null && unit != null)
			Selector.Forgot(unit);
	}
}
