/*
 * Starts its event only for the hero team: it records itself as the event's trigger, whose
 * transform the battle events use, and hands the event to NBTeamManager.
 */
using UnityEngine;

public class NBTeamEventTriger : MonoBehaviour 
{
    public NBTeamEvent m_TeamEvent;

    public virtual void OnTrigerEvent(NBTeam _Team)
    {
        if(_Team == null)
        {
            return;
        }
        if(_Team != NBTeamManager.Instance.m_HeroTeam)
        {
            return;
        }
        m_TeamEvent.m_Triger = this;
        NBTeamManager.Instance.OnTeamEvent(m_TeamEvent);
    }

    
}
