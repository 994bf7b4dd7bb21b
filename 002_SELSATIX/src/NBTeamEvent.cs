/*
 * Runs a team event as a step-by-step sequence. GetRunner returns a new enumerator that waits one
 * step and puts the target team in DoEvent. It then runs each token's DoToken to completion in
 * list order and finally sets the team to m_EndState. Subclasses replace the sequence by
 * overriding __Runner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NBTeamEventToken : MonoBehaviour 
{
	/// <summary>
	/// The default token finishes after one step.
	/// </summary>
	public virtual IEnumerator DoToken(NBTeamEvent _Event)
	{
		yield return null;
	}
}

public class NBTeamEvent : MonoBehaviour {

    public NBTeam m_TargetTeam;
    public NBTeamEventTriger m_Triger;
    public List<NBTeamEventToken> m_Tokens;
    public NBTeam.TeamState m_EndState = NBTeam.TeamState.Routing;

    public IEnumerator GetRunner()
    {
        return __Runner();
    }
    protected virtual IEnumerator __Runner()
    {
        yield return null;

        if (m_Tokens.Count > 0)
        {
            NBTeam.TeamState OldState = NBTeam.TeamState.End;
            if (m_TargetTeam != null)
            {
                OldState = m_TargetTeam.GetState();
            }

            m_TargetTeam.SetState(NBTeam.TeamState.DoEvent);

            foreach (var token in m_Tokens)
            {
                if (token != null)
                {
                    // Each step of a token costs one outer step; anything the token yields is
                    // dropped rather than passed up. Null tokens are skipped.
                    var _runner = token.DoToken(this);
                    while (_runner.MoveNext())
                    {
                        yield return null;
                    }
                }
            }
        }

        yield return null;
        if (m_TargetTeam != null)
        {
            m_TargetTeam.SetState(m_EndState);
        }
    }
}
