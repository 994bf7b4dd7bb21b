/*
 * Runs the same sequence as the boss battle event, without a screen mask. It places the team at
 * the trigger's pose and applies special positions when more than one is given. It then waits for
 * idle members and a non-None state on both teams, links the teams as mutual opponents, runs the
 * tokens and sets both teams to m_EndState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NBTeamEvent_NormalBattle : NBTeamEvent {

    public NBTeam m_OpponentTeam;

    public Transform[] m_SpPositions;

    protected override IEnumerator __Runner()
    {
        if (m_TargetTeam != null)
        {
            m_TargetTeam.transform.position = m_Triger.transform.position;
            m_TargetTeam.transform.rotation = m_Triger.transform.rotation;
            // With fewer than two positions the team keeps its current member layout.
            if (m_SpPositions != null && m_SpPositions.Length > 1)
            {
                m_TargetTeam.SetSPPos(m_SpPositions);
                m_TargetTeam.UpdateMemberPos(true);
            }
            m_TargetTeam.SetState(NBTeam.TeamState.DoEvent);
        }
        bool HasMemberMoving = true;
        while (HasMemberMoving)
        {
            HasMemberMoving = false;
            foreach (var m_Member in m_TargetTeam.m_Members)
            {
                if (m_Member.m_Unit != null && !m_Member.m_Unit.AM.IsPlaying(NAType.atIdel))
                {
                    HasMemberMoving = true;
                    break;
                }
            }
            yield return null;
        }

        // Waits with no time limit while the team reports None.
        while (m_TargetTeam.GetState() == NBTeam.TeamState.None)
        {
            yield return null;
        }

        // With no opponent, a one-second WaitForSeconds is yielded and SetOpponentTeam receives
        // null.
        if (m_OpponentTeam == null)
        {
            yield return new WaitForSeconds(1.0f);
        }
        if (m_OpponentTeam != null)
        {
            while (m_OpponentTeam.GetState() == NBTeam.TeamState.None)
            {
                yield return null;
            }
        }
        m_TargetTeam.SetOpponentTeam(m_OpponentTeam);
        if (m_OpponentTeam != null)
        {
            m_OpponentTeam.SetOpponentTeam(m_TargetTeam);
        }

        yield return null;

        if (m_Tokens.Count > 0)
        {

            m_TargetTeam.SetState(NBTeam.TeamState.DoEvent);

            foreach (var token in m_Tokens)
            {
                if (token != null)
                {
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
        if (m_OpponentTeam != null)
        {
            m_OpponentTeam.SetState(m_EndState);
        }
    }
}
