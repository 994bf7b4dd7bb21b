/*
 * Holds five strings for a recommended item: its name, discount, remaining time, original cost and
 * current cost. UpdateCard copies each string into its matching Text label, so the strings must be
 * set before calling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainRecomentItem : MonoBehaviour {

    public Text ItemName;
    public Text ItemDiscountPercent;
    public Text ItemTimeRemain;
    public Text OriginCost;
    public Text NowCost;

    public string ItemName_Str;
    public string ItemDiscountPercent_Str;
    public string ItemTimeRemain_Str;
    public string OriginCost_Str;
    public string NowCost_Str;

    public void UpdateCard()
    {
        ItemName.text = ItemName_Str;
        ItemDiscountPercent.text = ItemDiscountPercent_Str;
        ItemTimeRemain.text = ItemTimeRemain_Str;
        OriginCost.text = OriginCost_Str;
        NowCost.text = NowCost_Str;

    }
}
