/*
 * Creates a named team through NBTeamManager and hands it to a round egg, taken from the field or
 * found on this object or its children, which builds the units. IsFinish reports true once that
 * egg is done, or at once when there is none.
 */
using UnityEngine;

public class NBTeamCreater : MonoBehaviour
{
    public NBRoundEgg m_Egg;//队伍生成的Config
    public string m_TeamInfo;//队伍的信息，用来告诉BattleTeamManager这个是谁的队
    [Multiline]
    public string m_TeamConfig;//队伍的Config

    protected NBTeam m_Team;
    public NBTeam Team { get { return m_Team; } }
    public void Init()
    {
        m_Team = NBTeamManager.Instance.CraeteTeam(m_TeamInfo);

        if (m_Egg == null) { m_Egg = GetComponentInChildren<NBRoundEgg>(); }
        if (m_Egg != null)
        {
            if (!string.IsNullOrEmpty(m_TeamConfig))//如果设置了该队伍的Config
            { m_Egg.m_TeamMessage = m_TeamConfig; }
            m_Egg.CurrenCreatTeam = m_Team; 
            m_Egg.Begin();
        }
    }

    public bool IsFinish()
    {
        if (m_Egg == null || m_Egg.mState == SELSATIX.U3D.NLDoingState.jsDone) { return true; }
        return false;
    }
}
