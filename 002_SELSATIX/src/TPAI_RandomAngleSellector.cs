/*
 * Focus picker that puts the point on the outer edge of the current battle zone. Its angle is
 * random, within half of m_ZoneAngle on either side of the battle's forward direction.
 */
using UnityEngine;

public class TPAI_RandomAngleSellector : TPAI_BaseFocusSellector
{
    public override void Awake()
    {
        base.Awake();
        m_Sellector = TPAI_Focus.FocusSellector.RandomAngle;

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
        // Without a battle manager or a current battle, the focus keeps the zero centre from the
        // base GetFocus.
        if (_focus == null || m_Controler.BattleManager == null || m_Controler.BattleManager.m_CurrentBattle == null)
            return;

        float _BattleFieldAngle = m_Controler.BattleManager.m_CurrentBattle.m_ZoneAngle;

        // Example: a zone angle of 90 gives an angle between -45 and 45 degrees. With radius 10
        // the point lies 10 units from the battle's position, because rotating the unit forward
        // vector keeps its length.
        _BattleFieldAngle = Random.Range(-_BattleFieldAngle / 2, _BattleFieldAngle / 2);
        Vector3 _Dir = Quaternion.AngleAxis(_BattleFieldAngle, Vector3.up) * m_Controler.BattleManager.m_CurrentBattle.transform.forward;

        float _BattleFieldRadius = m_Controler.BattleManager.m_CurrentBattle.m_Radius;


        _focus.m_FocusCneter = m_Controler.BattleManager.m_CurrentBattle.transform.position + _Dir * _BattleFieldRadius;
    }
}
