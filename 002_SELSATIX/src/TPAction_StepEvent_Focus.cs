/*
 * Step event that turns the owning unit to face something over m_TurnDuration seconds; what it
 * faces depends on the focus setting.
 */
using System;
using UnityEngine;
public class TPAction_StepEvent_Focus : NAStepEvent
{
    public TPAI_FocusSetting m_Setting;
    public float m_TurnDuration = 0.5f;
    public override void Do()
    {
        GameObject Owner = Step.Action.Manager.Owner;
        if (Owner == null)
        {
            return;
        }
        NUnit _unit = Owner.GetComponent<NUnit>();
        NPTranser _pt = Owner.GetComponent<NPTranser>();
        // With a unit-type setting and the Unit selector, the unit turns toward its current target
        // without refocusing.
        if (m_Setting.m_Type == TPAI_Focus.FocusType.Unit &&
            m_Setting.m_Sellector == TPAI_Focus.FocusSellector.Unit)
        {
            if (_pt != null && _unit != null && _unit.Target != null)
            {
                _pt.TurnToDirSmooth(_unit.Target.transform, m_TurnDuration);
            }
        }
        else if (m_Setting.m_Sellector < TPAI_Focus.FocusSellector.Team)
        {
            if (_unit != null)
            {
                _unit.DoFocus(m_Setting, Step.Action.Type);
                if (_pt != null)
                {
                    Vector3 Dir = _unit.FocusPoint - _unit.transform.position;
                    _pt.TurnToDirSmooth(Dir, m_TurnDuration);
                }
            }
        }
        else
        {
            if (_pt != null && _unit != null && _unit.Target != null)
            {
                _pt.TurnToDirSmooth(_unit.Target.transform, m_TurnDuration);
            }
        }
    }
}
