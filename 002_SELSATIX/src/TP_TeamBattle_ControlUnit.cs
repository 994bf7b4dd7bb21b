/*
 * Serializable wrapper of a unit and an action type. UseSkill plays the action on the unit, and
 * RaidCmd sends a command string to the OnSingleCmd handlers on the unit's object, such as
 * TP_SingleBattle_Behaviour.
 */
using System;
using UnityEngine;
[Serializable]
public class TP_TeamBattle_ControlUnit
{
    public NUnit m_Unit;
    public NAType m_Skill;

    public void UseSkill()
    {
        if (m_Unit != null)
        {
            m_Unit.AM.Play(m_Skill);
        }
    }
    /// <summary>
    /// 给单位小兵发布指令
    /// </summary>
    /// <param name="_cmd"></param>
    public void RaidCmd(string _cmd)
    {
        if (m_Unit == null)
        {
            return;
        }
        // DontRequireReceiver makes a unit with no handler ignore the command instead of logging
        // an error.
        m_Unit.SendMessage("OnSingleCmd", _cmd, SendMessageOptions.DontRequireReceiver);
    }
}
