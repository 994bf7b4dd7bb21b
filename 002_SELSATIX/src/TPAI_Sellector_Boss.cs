/*
 * Focus picker that makes the current battle's boss position both the controller's target and the
 * focus point. When the focus kind is Target, Foucs then keeps the centre on it.
 */
using UnityEngine;

public class TPAI_Sellector_Boss : TPAI_BaseFocusSellector
{
    public override void Awake()
    {
        base.Awake();
        m_Sellector = TPAI_Focus.FocusSellector.Boss;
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


        m_Controler.Target = m_Controler.BattleManager.m_CurrentBattle.m_BossPos.gameObject;
        _focus.m_FocusCneter = m_Controler.BattleManager.m_CurrentBattle.m_BossPos.transform.position;

    }
}
