/*
 * Behaviour requirement that passes only while the owner's battle manager is in m_RequireState.
 * The manager is found from the owner on first use and then cached.
 */
using UnityEngine;

public class TPAI_AIBehaviourRequire_BattleState : NUnitAIBehaviourRequire
{
    public TPAI_BattleAIManager.BattleState m_RequireState;
    private TPAI_BattleAIManager m_TeamLeader ;
    public override bool CheckRequire()
    {
	    if(m_TeamLeader == null)
        {
            if(m_Owner== null)
            {
                return false;
            }
            // A failed cast is not cached, so the lookup is tried again on the next check.
            m_TeamLeader = m_Owner.m_Manager as TPAI_BattleAIManager;
            if(m_TeamLeader== null)
            {
                return false;
            }
        }
	    return m_TeamLeader.CurBattleState==m_RequireState;
    }
}
