/*
 * A debug helper: pressing A sets HP to 0 for every unit in the opponent team of m_Team, which
 * defaults to the hero team when none is set.
 */
using UnityEngine;

public class NTest_KillAllEnemies : MonoBehaviour {


    public NBTeam m_Team;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            if(m_Team == null)
            {
                m_Team = NBTeamManager.Instance.m_HeroTeam;
            }
            KillAll();
        }
    }
    public void KillAll()
    {
        if (m_Team != null)
        {
            NBTeam Opponent = m_Team.GetOpponentTeam();
            if (Opponent != null)
            {
                foreach (var member in Opponent.m_Members)
                {
                    if (member != null && member.m_Unit != null)
                    {
                        member.m_Unit.Attribute.NowHP = 0;
                    }
                }
            }
        }
    }
}
