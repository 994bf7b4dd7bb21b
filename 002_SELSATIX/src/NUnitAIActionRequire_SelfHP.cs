/*
 * Passes when the owner's current HP lies in [m_MinHP, m_MaxHP); a negative m_MaxHP removes the
 * upper bound.
 */
using UnityEngine;

public class NUnitAIActionRequire_SelfHP : NUnitAIActionRequire 
{
    public float m_MinHP;
    public float m_MaxHP = 99999f;

    public override bool CheckRequire()
    {
        if (m_OwnerAction == null || m_OwnerAction.m_Collection == null || m_OwnerAction.m_Collection.m_Manager == null || m_OwnerAction.m_Collection.m_Manager.m_Owner == null)
        {
            return false;
        }
        float HP = m_OwnerAction.m_Collection.m_Manager.m_Owner.Attribute.NowHP;
        // For example, with a minimum of 0 and a maximum of 100, HP 100 fails and HP 99.5 passes.
        if (HP >= m_MinHP)
        {
            if (m_MaxHP < 0 || HP < m_MaxHP)
            {
                return true;
            }
        }
        return false;
    }

}
