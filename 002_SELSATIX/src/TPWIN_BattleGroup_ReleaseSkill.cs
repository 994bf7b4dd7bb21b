/*
 * Shows the owner's skill icon on either the left or right group panel, then destroys itself four
 * seconds after Awake. Positions other than left or right show nothing.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class TPWIN_BattleGroup_ReleaseSkill : MonoBehaviour
{
    public TPI_TeamSKillTipsMessage groupL;
    public TPI_TeamSKillTipsMessage groupR;
    NUnit Owner;
    private GameObject releaseSkill;
    void Awake()
    {
        // The method is invoked by its name as a string, so it must match DestoryObj exactly.
        Invoke("DestoryObj",4.0f);
    }

    public void DestoryObj()
    {
        Destroy(this.gameObject);

    }

    public void Init(Control_Pos cp, NAType _SkillTpye, NUnit _owner)
    {
        if (cp == Control_Pos.POS_LEFT)
        {
            groupL.gameObject.SetActive(true);
            // The sprite comes from the owner's action of the given type, so that action and its
            // info must exist.
            groupL.Icon.sprite =  _owner.AM.GetActionByType(_SkillTpye).m_ActoinInfo.ActionIcon;
        }
        else if (cp == Control_Pos.POS_RIGHT)
        {
            groupR.gameObject.SetActive(true);
            groupR.Icon.sprite = _owner.AM.GetActionByType(_SkillTpye).m_ActoinInfo.ActionIcon;
        }
    }
}
