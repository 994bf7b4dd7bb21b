/*
 * Base behaviour requirement that always passes; subclasses override CheckRequire with a real
 * test.
 */
using UnityEngine;

public class NUnitAIBehaviourRequire : MonoBehaviour
{
	[HideInInspector]
	public NUnitAIBehaviour m_Owner = null;

	public virtual bool CheckRequire()
	{
		return true;
	}

}
