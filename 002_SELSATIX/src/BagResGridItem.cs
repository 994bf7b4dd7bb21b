/*
 * Does for resources what BagHeroGridItem does for heroes: one bag card per item symbol, counting
 * that item in the role's expedition packet. AddItem adds as many as the packet accepts and a
 * click removes one. Both paths save, then refresh the linked ResGridItem card in the parent
 * window's resource list, creating that card if needed, and send UpdateResNum.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SELSATIX.U3D.Frame;

public class BagResGridItem : GridItem, IPointerClickHandler
{
	private ResGridItem resGridItem;
	private Text Text_Name;
	private Text Text_Num;
	ExpeditionBagList Owner;

	protected override void Awake()
	{
		base.Awake();
	}
	
	public void InitData(string symbol, ExpeditionBagList _Owner)
	{
		Text_Name = transform.Find("Text_Name").GetComponent<Text>();
		Text_Num = transform.Find("Text_Num").GetComponent<Text>();

		Text_Num.text = "0";

		// Owner is resolved here rather than in Awake, so every method that reads Owner needs
		// InitData to have run first.
		Owner = transform.GetComponentInParent<ExpeditionBagList>();

		resGridItem = GetLinkResGridItem(symbol);

		m_Symbol = symbol;

		if(NResourceManager.Instance.ItemStaticDic.ContainsKey	     (m_Symbol))
		{
			string name = NResourceManager.Instance.ItemStaticDic[m_Symbol].item_name;
			Text_Name.text = SELSATIX.U3D.Utilities.NLocalize.Text(name);

			m_Weight = NResourceManager.Instance.ItemStaticDic[m_Symbol].weight;
		}
		else{
			Debug.LogWarning("item_symbol: " + m_Symbol + " not exists in table ItemInfo.");
		}
	}

	public void LoadItem()
	{
		var _Role = NFrame.Account.Role;

		NExpeditionPacket expeditionPacket = _Role.RoleExpeditionTeamPacket;
		int num = expeditionPacket.m_Items[m_Symbol].m_Count;

		Text_Num.text = num.ToString();
	}
	
	public void AddItem(int num)
	{
        var _Role = NFrame.Account.Role;

		NExpeditionPacket expeditionPacket = _Role.RoleExpeditionTeamPacket;
		
		// TryAddItemEX gives the amount the packet will take; below 1, nothing is added, saved or
		// redrawn.
		int addNum = expeditionPacket.TryAddItemEX(m_Symbol, num);

		if (addNum < 1)
			return;
		
		expeditionPacket.AddItemEX(m_Symbol, addNum);
		
		NSavingManager.Instance.Save();

		UpdateResCnt();

		int n = expeditionPacket.m_Items[m_Symbol].m_Count;

		Text_Num.text = n.ToString();
	}
	
	/// <summary>
	/// 点击减少数目.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerClick(PointerEventData eventData)
	{
		RemoveItem();
	}
	
	void RemoveItem()
	{
        var _Role = NFrame.Account.Role;

		NExpeditionPacket expeditionPacket = _Role.RoleExpeditionTeamPacket;

		NBaseItem item = null;

		// Only an entry that exists with a positive count is decremented; a missing or empty entry
		// falls through to the check below and destroys the card.
		if (expeditionPacket.m_Items.TryGetValue(m_Symbol, out item) && item.m_Count > 0)
		{
			expeditionPacket.RemoveItemEX(m_Symbol, 1);
			
			NSavingManager.Instance.Save();

			FromBagToRes();
		}

		item = null;
		int num = 0;
		if (expeditionPacket.m_Items.TryGetValue(m_Symbol, out item))
		{
			num = item.m_Count;
		}
		
		if(num <= 0)
		{
			Destroy(this.gameObject);
		}
		else
		{
			Text_Num.text = num.ToString();
		}
	}

	ResGridItem GetLinkResGridItem(string symbol)
	{
		if(Owner != null && Owner.Owner != null && Owner.Owner.m_ResList != null)
		{
			ResGridItem[] reses = Owner.Owner.m_ResList.Children;
			
			foreach(var res in reses)
			{
				if(res.m_Symbol.Equals(symbol))
					return res;
			}
		}

		return null;
	}

	void UpdateResCnt()
	{
		FromBagToRes();
	}
	
	void FromBagToRes()
	{
		if(!Owner.Owner.m_ResList.gameObject.activeSelf)
			return;

		if(resGridItem == null)
		{
			// When the resource list has no card for this symbol, one is added with a count of 1
			// and then looked up again, so RefreshCnt below runs on it.
			NSaveInfoData _Data = new NSaveInfoData();
			_Data.SaveID = m_Symbol;
			_Data.Num = 1;

			Owner.Owner.m_ResList.AddItem(_Data);

			resGridItem = GetLinkResGridItem(m_Symbol);	
		}
		
		resGridItem.RefreshCnt();
		
		Owner.Owner.SendMessage("UpdateResNum", SendMessageOptions.DontRequireReceiver);
    }
}
