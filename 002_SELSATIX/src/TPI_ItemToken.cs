/*
 * A shop entry in the map shop window. InitItem stores the window, symbol and stock count, looks
 * up the static item, and lists its recipe cost from the formula system. A click asks the window
 * to Buy this entry. On success it lowers the local stock and updates the label. checkCostIsFull
 * rebuilds the cost list and tints each ingredient red when the role's saved amount is below what
 * is needed. It runs at the end of InitItem and after every click, so the colours follow the
 * balance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SELSATIX.U3D.Utilities;

public class TPI_ItemToken : MonoBehaviour {
	
	public Button ItemControl;
	public Text Name;
	public Text Cost;
	public Text ItemNum;
	
	public Image ItemIcon;
	
	private TPIWin_MapShopWindow Window;
	
	public string m_CurItemSymbol;
	
	public NItemData m_Item;
	
	private int Num;
	
	
	void Awake()
	{
		if(ItemControl==null)
		{
			// Falls back to the first Button found on this object or its children.
			ItemControl = this.GetComponentInChildren<Button>();
		}
		
		ItemControl.onClick.AddListener(OnItemClick);
	}
	// Use this for initialization
	public void InitItem (string _Symbol,TPIWin_MapShopWindow _Window, int _Num) {
		Window = _Window;
		
		m_CurItemSymbol = _Symbol;
		
		Num = _Num;
		
		if(Num<=0)
		{
			if(ItemNum!=null)
			{
				ItemNum.text = string.Empty;
			}
		}
		else
		{
			ItemNum.text = Num.ToString();
		}
		
		
		if(NResourceManager.Instance!=null && NResourceManager.Instance.ItemStaticDic!=null)
		{
			if(NResourceManager.Instance.ItemStaticDic.ContainsKey(_Symbol))
			{
				NItemData ItemData = NResourceManager.Instance.ItemStaticDic[_Symbol];

				if(NFormulaSystem.Instance!=null)
				{
					// Looks up the recipe for this item, passing -1.
					NFormula formula =NFormulaSystem.Instance.FindFormula(ItemData.item_symbol,-1);
					
					// This cost text is rebuilt by checkCostIsFull at the end of InitItem. Name
					// and icon are set only when the formula system exists.
					Cost.text = string.Empty;
					if(formula!=null && formula.m_Cost!=null)
					{
						
						foreach(FmlItem item in formula.m_Cost)
						{
							if(Cost!=null)
							{
								
								NItemData data = NResourceManager.Instance.ItemStaticDic[item.m_Symbol];
								
                                string name = data.item_name;
								
								Cost.text = Cost.text + NLocalize.Text(name) + " X " + item.m_Number + "\n";
								
							}
						}
					}
					
					
					
					if(Name!=null)
					{
                        Name.text = NLocalize.Text(ItemData.item_name);
					}
					
					if(ItemIcon!=null)
					{
						ItemIcon.sprite = NAtlasManager.Atlas[ItemData.icon];
					}
				}
				
				
				
				m_Item = ItemData;
				
				
			}
			else
			{
				Destroy(this.gameObject);
			}
			
			// On a first call with an unknown symbol, m_Item is still null, so the check returns
			// at once.
			checkCostIsFull();
		}
	}
	
	
	public void OnItemClick()
	{

		if(Window!=null)
		{
			if(Window.Buy(this))
			{
				// Stock drops by one per successful purchase. At zero the label goes blank, but
				// later clicks still reach Buy.
				Num--;
				
				if(Num<=0)
				{
					if(ItemNum!=null)
					{
						ItemNum.text = string.Empty;
					}
				}
				else
				{
					ItemNum.text = Num.ToString();
				}
				
				
			}
			checkCostIsFull();
		}

	}

	/// <summary>
	/// Each ingredient line reads "name X count".
	/// </summary>
	public void checkCostIsFull()
    {
		if (m_Item == null)
		{
			return;
		}

        NFormula formula = NFormulaSystem.Instance.FindFormula(m_Item.item_symbol, -1);

        Cost.text = string.Empty;
        if (formula != null && formula.m_Cost != null)
        {
            foreach (FmlItem item in formula.m_Cost)
            {
                if (Cost != null)
                {
                    NItemData data = NResourceManager.Instance.ItemStaticDic[item.m_Symbol];
                    string name = data.item_name;
                    // Compares the role's saved amount of the ingredient with the recipe need.
                    // Needing 5 and holding 3 wraps the line in a #F03232 rich-text colour tag.
                    if (SELSATIX.U3D.Frame.NFrame.Account.Role.CheckDataInSave(item.m_Symbol) >= item.m_Number)
                    {
                        Cost.text = Cost.text + NLocalize.Text(name) + " X " + item.m_Number + "\n";
                    }
                    else
                    {
                        Cost.text = Cost.text + "<color=#F03232>" + NLocalize.Text(name) + " X " + item.m_Number + "</color>\n";
                    }
                }
            }
        }
    }
	
}
