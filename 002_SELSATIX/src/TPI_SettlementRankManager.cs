/*
 * Fills the ranking rows found among its children, including inactive ones, from matching sprite
 * and DPS arrays. Each bar is scaled against the first entry's DPS, and rows beyond the supplied
 * entries are hidden.
 */
using UnityEngine;

public class TPI_SettlementRankManager : MonoBehaviour {

    public TPI_SettlementRoleRankController[] RoleRank;

    public void Init(Sprite [] UnitArray,float [] DPS)
    {
        RoleRank = GetComponentsInChildren<TPI_SettlementRoleRankController>(true);
        for (int i = 0; i < RoleRank.Length; i++)
        {
            if (i < UnitArray.Length)
            {
                // DPS[0] serves as the maximum, so the first entry gets a full-width bar.
                RoleRank[i].init(DPS[i], UnitArray[i], DPS[0]);
            }
            else
            {
                RoleRank[i].gameObject.SetActive(false);
            }
        }
    }
}
