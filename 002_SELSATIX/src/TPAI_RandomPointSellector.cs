/*
 * Focus picker that puts the point at a random spot in the current battle zone. The direction is
 * random within the zone angle around the battle's forward direction, and the distance is random
 * from 2 up to m_Radius.
 */
using UnityEngine;

public class TPAI_RandomPointSellector : TPAI_BaseFocusSellector
{
    public override void Awake()
    {
        base.Awake();
        m_Sellector = TPAI_Focus.FocusSellector.RandomPoint;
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


    private void DoFocus(TPAI_Focus _Focus)
    {
        // Without a battle manager or a current battle, the focus keeps the zero centre set by the
        // base GetFocus.
        if (_Focus == null || m_Controler.BattleManager == null || m_Controler.BattleManager.m_CurrentBattle == null)
            return;

        float _BattleFieldAngle = m_Controler.BattleManager.m_CurrentBattle.m_ZoneAngle;

        _BattleFieldAngle = Random.Range(-_BattleFieldAngle / 2, _BattleFieldAngle / 2);
        Vector3 _Dir = Quaternion.AngleAxis(_BattleFieldAngle, Vector3.up) * m_Controler.BattleManager.m_CurrentBattle.transform.forward;

        float _BattleFieldRadius = m_Controler.BattleManager.m_CurrentBattle.m_Radius;

		// Example: a radius of 10 gives a distance between 2 and 10.
		_BattleFieldRadius = Random.Range(2.0f, _BattleFieldRadius);
        _Focus.m_FocusCneter = m_Controler.BattleManager.m_CurrentBattle.transform.position + _Dir.normalized * _BattleFieldRadius;
    }
}
