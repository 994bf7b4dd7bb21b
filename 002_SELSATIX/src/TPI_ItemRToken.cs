/*
 * One item slot in a resource-gathering window. InitItem stores the owning window, symbol and
 * count, then fills the name and icon from the static item table. It destroys the slot if the
 * symbol is unknown there. A click hands the slot to the window, choosing the direction from
 * CurTpye. When the window reports success, the count label is redrawn from m_Num.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SELSATIX.U3D.Utilities;


public class TPI_ItemRToken : MonoBehaviour {

	public Button Control;
	public Text Name;

	public Text ItemNum;
	public Image ItemIcon;

	public TPIWin_GetResourcesWindow Window;

	public int m_Num;
	public string m_ItemSymbol;
	/// <summary>
	/// Which side of the window the slot sits on. This decides where a click moves it.
	/// </summary>
	public enum ItemTpye
	{
		None,
		In_Resources,
		In_Packet,
	}
	
	public ItemTpye CurTpye;
	
	public NItemData m_Item;
	void Awake()
	{
		if(Control!=null)
		{
			// The click listener is wired once here, so Control must be assigned in the inspector.
			Control.onClick.AddListener(ItemPikeUp);
		}
		
	}

	// Use this for initialization
	public void InitItem (ItemTpye _Tpye, TPIWin_GetResourcesWindow _window, string _ItemSymbol, int _Num) {
		CurTpye = _Tpye;
		Window = _window;
		m_ItemSymbol = _ItemSymbol;
		m_Num = _Num;

		// A count of zero or less shows a blank label instead of a number.
		if(m_Num<=0)
		{
			if(ItemNum!=null)
			{
				ItemNum.text = string.Empty;
			}
		}
		else
		{
			ItemNum.text = m_Num.ToString();
		}
		
		if(NResourceManager.Instance!=null && NResourceManager.Instance.ItemStaticDic!=null)
		{
			if(NResourceManager.Instance.ItemStaticDic.ContainsKey(_ItemSymbol))
			{
				NItemData ItemData = NResourceManager.Instance.ItemStaticDic[_ItemSymbol];
				
				if(Name!=null)
				{
					Name.text = NLocalize.Text(ItemData.item_name);
				}
				
				if(ItemIcon!=null)
				{
					ItemIcon.sprite = NAtlasManager.Atlas[ItemData.icon];
				}
				m_Item = ItemData;
				
			}
			else
			{
				// An unknown symbol removes the slot. Unity finishes the destroy after the current
				// frame.
				Destroy(gameObject);
			}
		}
		
	}
	
	void Start () {
		
	}
	// Update is called once per frame
	void Update () 
	{
		
	}
	

	/// <summary>
	/// Only redraws m_Num; the count itself is not changed here.
	/// </summary>
	public void UpItemNum()
    {
        if (m_Num <= 0)
        {
            if (ItemNum != null)
            {
                ItemNum.text = string.Empty;
            }
        }
        else
        {
            ItemNum.text = m_Num.ToString();
        }
    }

	/// <summary>
	/// A slot of type None, or one with no window, ignores clicks.
	/// </summary>
	public void ItemPikeUp()
	{
		if(Window!=null)
		{
			switch(CurTpye)
			{
			case ItemTpye.In_Resources:
				
				if(Window.AddItemToRoleSpace(this))
				{
					UpItemNum();
				}
				
			break;

			case ItemTpye.In_Packet:
				if(Window.AddItemToResurcesSpace(this))
				{
					UpItemNum();
				}
			break;
			}
		}
	}

}
