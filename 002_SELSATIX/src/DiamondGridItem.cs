/*
 * Shows one store formula as a clickable card: the reward's name and count, and a cost line
 * listing each cost item as "name xN", colored by whether it can be paid. SetFormualInfo fills the
 * card, and OnEnable rebuilds the cost line each time the card is shown again. A click passes the
 * formula to the store's BuyStack.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Text;

public class DiamondGridItem : GridItem, IPointerClickHandler
{
    private Text Text_Name;
    private Text Text_Count;
    private Text Text_Cost;

    private TP_Store m_Store;
    private NFormula m_Formula;
    
    void Awake()
    {
        base.Awake();

        transform.Find("NewMark").gameObject.SetActive(false);
        transform.Find("DoneMark").gameObject.SetActive(false);

        Text_Name = transform.Find("Text_Name").GetComponent<Text>();
        Text_Count = transform.Find("Text_Count").GetComponent<Text>();
        Text_Cost = transform.Find("Cost/Text_Cost").GetComponent<Text>();

        Text_Count.text = "0";

        m_Store = TPMainCityModural_Root.Instance.m_Store;
    }

    void OnEnable()
    {
        // Until SetFormualInfo has run there is no formula, so there is nothing to draw.
        if (m_Formula == null)
            return;

        var item = m_Formula;

        var bSer = NFormulaFactory.CheckFormulasCost(m_Formula);

        var sb = new StringBuilder();
        foreach (var c in item.m_Cost)
        {
            var text = NItemDataBase.GetItemName(c.m_Symbol) + " x" + c.m_Number;
            // When the whole formula is affordable, every entry is wrapped in white. Otherwise
            // only entries that fail CheckSingleCost turn red and the rest keep the default color.
            // Entries are joined with no separator.
            if (!bSer)
            {
                if (!NFormulaFactory.CheckSingleCost(c))
                    text = "<color=#F03232>" + text + "</color>";
            }
            else
            {
                text = "<color=#FFFFFF>" + text + "</color>";
            }

            sb.Append(text);
        }

        Text_Cost.text = sb.ToString();
    }

    public void SetFormualInfo(NFormula _Item)
    {
        this.m_Formula = _Item;

        var bSer = NFormulaFactory.CheckFormulasCost(m_Formula);

        // When there are several rewards, the name and count show the last one.
        foreach (var c in _Item.m_Reward)
        {
            Text_Name.text = NItemDataBase.GetItemName(c.m_Symbol);
            Text_Count.text = c.m_Number.ToString();
        }

        var sb = new StringBuilder();
        foreach (var c in _Item.m_Cost)
        {
            var text = NItemDataBase.GetItemName(c.m_Symbol) + " x" + c.m_Number;
            if (!bSer)
            {
                if (!NFormulaFactory.CheckSingleCost(c))
                    text = "<color=#F03232>" + text + "</color>";
            }
            else
            {
                text = "<color=#FFFFFF>" + text + "</color>";
            }

            sb.Append(text);
        }

        Text_Cost.text = sb.ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        m_Store.BuyStack(m_Formula);
    }
}
