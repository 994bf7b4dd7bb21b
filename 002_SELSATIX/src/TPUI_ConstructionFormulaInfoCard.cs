/*
 * Construction-screen formula card that adds no members to TPUI_BaseFormulaInfoCard.
 */
using UnityEngine;

public class TPUI_ConstructionFormulaInfoCard : TPUI_BaseFormulaInfoCard {
    

}
