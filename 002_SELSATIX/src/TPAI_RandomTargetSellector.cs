/*
 * Focus picker that chooses one of the current battle's available raid positions at random. It
 * makes that position's unit the controller's target and puts the focus point on the position.
 */
using UnityEngine;

public class TPAI_RandomTargetSellector : TPAI_BaseFocusSellector
{
    public override void Awake()
    {
        base.Awake();
        m_Sellector = TPAI_Focus.FocusSellector.RandomTarget;
    }

    public override TPAI_Focus GetFocus(TPAI_FocusSetting _Setting)
    {
        TPAI_Focus _Focus = base.GetFocus(_Setting);
        if (_Focus != null)
        {
            DoFocus(_Focus);
        }

        return _Focus;
    }

    private void DoFocus(TPAI_Focus _focus)
    {
        if (_focus == null || null == m_Controler.BattleManager || null == m_Controler.BattleManager.m_CurrentBattle)
            return;

		TP_RaidBattle_RaidPos[] _AvialibleRaidPos = m_Controler.BattleManager.m_CurrentBattle.GetAvailablePosition();
		// With no available positions, the target is unchanged and the centre stays zero.
		if(_AvialibleRaidPos != null && _AvialibleRaidPos.Length > 0)
		{
			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to Length - 1.
			TP_RaidBattle_RaidPos _RaidPos = _AvialibleRaidPos[(Random.Range(0, _AvialibleRaidPos.Length))];

			m_Controler.Target = _RaidPos.mUnit.gameObject;
			_focus.m_FocusCneter = _RaidPos.transform.position;
		}

    }
}
