/*
 * Shows the team's total damage by passing it to a rolling number, if one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPI_SettlementTeamDamage : MonoBehaviour {

    public TPI_RollingNuber RollNumber;

    public void Init(float Number)
    {
        if(RollNumber != null)
        {
            RollNumber.SetNumber(Number);
        }
    }
}
