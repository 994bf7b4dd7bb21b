/*
 * Focus picker that puts the point one battle radius away from the current battle's position,
 * along the battle's forward direction turned 90 degrees about the up axis.
 */
using UnityEngine;

public class TPAI_Sellector_Forward : TPAI_BaseFocusSellector
{
    public override void Awake()
    {
        base.Awake();
        m_Sellector = TPAI_Focus.FocusSellector.Forward;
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


        // A 90 degree turn about Vector3.up maps forward (0,0,1) to (1,0,0), so the point lies on
        // the battle's right-hand side.
        Vector3 _Dir = Quaternion.AngleAxis(90, Vector3.up) * m_Controler.BattleManager.m_CurrentBattle.transform.forward;

        float _BattleFieldRadius = m_Controler.BattleManager.m_CurrentBattle.m_Radius;


        _focus.m_FocusCneter = m_Controler.BattleManager.m_CurrentBattle.transform.position + _Dir.normalized * _BattleFieldRadius;
    }
}
