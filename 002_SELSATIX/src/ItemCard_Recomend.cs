/*
 * UpdateCardInfo copies the stored sprite, name and original cost into their UI elements, hands
 * the discount number, font size and text to discountText, then has it redraw.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 推荐物品的卡片信息类
/// </summary>
public class ItemCard_Recomend : MonoBehaviour {

    public Sprite ItemCardSprite;
    public string ItemName_Str;
    public string OriginCost_Str;
    public int DiscountNum;
    public int DiscountFontSize;
    public string DiscountContent;

    public Image Image;
    public Text ItemName;
    public Text OriginCost;
    public DiscountText discountText;
	
	
    void Start()
    {
	
	}

    public void UpdateCardInfo()
    {
        Image.sprite = ItemCardSprite;
        ItemName.text = ItemName_Str;
        OriginCost.text = OriginCost_Str;

        discountText.discountNum = DiscountNum;
        discountText.discountNumFontSize = DiscountFontSize;
        discountText.content = DiscountContent;
        discountText.UpdateCard();
    }
}
