/*
 * Stages a boss fight behind a screen mask. The hero team is moved to the trigger's pose and
 * optional special positions are applied. The runner then waits for the members to return to idle
 * and for both teams to leave the None state. It links the two teams as each other's opponents,
 * hides the mask, runs the event tokens and finally sets both teams to m_EndState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

public class NBTeamEvent_BossBattle : NBTeamEvent {

    public NBTeam m_OpponentTeam;

    public Transform[] m_SpPositions;


    protected override IEnumerator __Runner()
    {
        NFrame.SceneManager.m_ScreenMask.ShowMask((NFSScreenMaskControler.VOIDMSG)null);
        if (m_TargetTeam != null)
        {
            m_TargetTeam.transform.position = m_Triger.transform.position;
            m_TargetTeam.transform.rotation = m_Triger.transform.rotation;
            // Needs at least two positions; a single entry or none leaves the member positions as
            // they are.
            if(m_SpPositions != null && m_SpPositions.Length > 1)
            {
                m_TargetTeam.SetSPPos(m_SpPositions);
                m_TargetTeam.UpdateMemberPos(true);
            }
            m_TargetTeam.SetState(NBTeam.TeamState.DoEvent);
        }
        // Waits until every member that has a unit plays the idle animation; members without a
        // unit are ignored, and the loop always yields at least once.
        bool HasMemberMoving = true;
        while(HasMemberMoving)
        {
            HasMemberMoving = false;
            foreach(var m_Member in m_TargetTeam.m_Members)
            {
                if (m_Member.m_Unit != null && !m_Member.m_Unit.AM.IsPlaying(NAType.atIdel))
                {
                    HasMemberMoving = true;
                    break;
                }
            }
            yield return null;
        }

        while(m_TargetTeam.GetState() == NBTeam.TeamState.None)
        {
            yield return null;
        }

        // With no opponent the runner yields a one-second WaitForSeconds instead of waiting on a
        // second team, and the target team's opponent is set to null.
        if(m_OpponentTeam == null)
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
        NFrame.SceneManager.m_ScreenMask.HideMask(null);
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
