/*
 * A building formula card that treats a formula already present in the role's save as owned. Owned
 * cards ignore and hide their cost. Only unowned cards react to a click, by playing an effect and
 * sending OnClickCard to the parent window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TPUI_BuildingFormulaInfoCard : TPUI_BaseFormulaInfoCard
{
    public GameObject[] m_HasSigns;

    public bool m_HasSign
    {
        set 
        {
            if (m_HasSigns != null)
            {
                foreach (var s in m_HasSigns)
                {
                    if (s != null)
                        s.SetActive(value);
                }
            }
        }
    }

    protected override void UpdateCard()
    {
        if (m_Formula == null)
        {
            gameObject.SetActive(false);
            return;
        }

        var m_RoleData = SELSATIX.U3D.Frame.NFrame.Account.Role;
        var bHas = m_RoleData.CheckDataInSave(m_Formula.m_Symbol.Original) > 0;

        // Set before base.UpdateCard so the base drawing sees it; the cost visibility below is
        // applied afterwards, so it overrides any change the base makes.
        m_IgnoreCost = bHas;

        base.UpdateCard();
        m_CostCompont.SetActive(!bHas);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        OnCardClick = true;
        var m_RoleData = SELSATIX.U3D.Frame.NFrame.Account.Role;
        var bHas = m_RoleData.CheckDataInSave(m_Formula.m_Symbol.Original) > 0;

        Debug.Log(m_Formula.m_Symbol.Original);
        if (m_ParentWindow != null && !bHas)
        {
            OnClickCardEff();
            m_ParentWindow.SendMessage("OnClickCard", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
