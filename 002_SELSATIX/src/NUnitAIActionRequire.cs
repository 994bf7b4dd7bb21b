/*
 * Base condition for an AI action; it always passes unless a subclass overrides CheckRequire.
 */
using UnityEngine;

public class NUnitAIActionRequire : MonoBehaviour 
{

    [HideInInspector]
    public NUnitAIAction m_OwnerAction;
    public virtual bool CheckRequire()
    {
      return  true;
    }
}
