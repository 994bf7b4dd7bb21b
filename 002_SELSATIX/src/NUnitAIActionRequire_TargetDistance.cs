/*
 * Passes when the straight-line distance from the owner to its Target lies in [m_MinDistance,
 * m_MaxDistance). A missing target fails the check, and a negative maximum removes the upper
 * bound.
 */
using UnityEngine;

public class NUnitAIActionRequire_TargetDistance : NUnitAIActionRequire 
{
    public float m_MinDistance;
    public float m_MaxDistance = 99999f;
    
    public override bool CheckRequire()
    {
        if (m_OwnerAction == null || m_OwnerAction.m_Collection == null || m_OwnerAction.m_Collection.m_Manager == null || m_OwnerAction.m_Collection.m_Manager.m_Owner == null)
        {
            return false;
        }
        Transform Self = m_OwnerAction.m_Collection.m_Manager.m_Owner.transform;

        GameObject Target = m_OwnerAction.m_Collection.m_Manager.m_Owner.Target;
        if (Target == null)
        {
            return false;
        }
        float Distance = Vector3.Magnitude(Self.position - Target.transform.position);
        // For example, with a minimum of 2 and a maximum of 10, a distance of 10 fails and 3
        // passes; with a maximum of -1 any distance of 2 or more passes.
        if (Distance >= m_MinDistance)
        {
            if (m_MaxDistance < 0 || Distance < m_MaxDistance)
            {
                return true;
            }
        }
        return false;
    }
}
