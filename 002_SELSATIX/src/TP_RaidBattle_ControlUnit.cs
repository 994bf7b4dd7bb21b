/*
 * Serializable pair of a raid position and an action type; UseSkill plays that action on the
 * position's unit when one exists.
 */
using System;
using UnityEngine;
[Serializable]
public class TP_RaidBattle_ControlUnit
{
    public TP_RaidBattle_RaidPos m_UnitPos;
    public NAType m_Skill;

    public void UseSkill()
    {
        if (m_UnitPos != null && m_UnitPos.mUnit != null)
        {
            m_UnitPos.mUnit.AM.Play(m_Skill);
        }
    }
}
