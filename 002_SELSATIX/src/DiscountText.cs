/*
 * Builds rich text with the number at its own font size, e.g. size 40, number 8 and content " off"
 * give "<size=40>8</size> off".
 */
using UnityEngine;
using UnityEngine.UI;

public class DiscountText : MonoBehaviour
{
    public int discountNum;
    public int discountNumFontSize;
    public string content;

    public Text text;

    public void UpdateCard()
    {
        text.text = "<size="+discountNumFontSize+">" + discountNum +"</size>"+ content;

    }
    void Start()
    {
        
    }
}
