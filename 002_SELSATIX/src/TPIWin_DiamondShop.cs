/*
 * Shows diamond-shop formulas as cards ordered by weight and buys one when its card is clicked.
 * Every enable, card click or CheckNewSign call runs UpdateCards. UpdateCards re-initializes the
 * store, hides all cached cards, and collects the formulas whose conditions pass, sorted by
 * descending m_Weight. It then shows each formula on a reused card or on a new clone of
 * m_FirstCard.
 */
using SELSATIX.U3D.Frame;
using System.Collections.Generic;
using UnityEngine;

public class TPIWin_DiamondShop : TPUIWindow {
	public TPUI_StoreFormulaInfoCard m_FirstCard;

	public TP_Store m_Store;
	public NIGridLayoutManager m_CardsRoot;
	List<TPUI_StoreFormulaInfoCard> m_Cards = new List<TPUI_StoreFormulaInfoCard>();

	/// <summary>
	/// Falls back to the main city store when none was assigned in the scene.
	/// </summary>
	private void Awake()
	{
		if(m_Store == null)
		{
			m_Store = TPMainCityModural_Root.Instance.m_Store;
		}
	}

	void OnEnable()
	{
		UpdateCards ();
	}

	void UpdateCards()
	{
		if (m_Store != null) {
			m_Store.Init ();
		}

		int CurrentCount = 0;
		int cardCount = m_Cards.Count;
		foreach(TPUI_StoreFormulaInfoCard _card in m_Cards) {
			if(_card != null) {
				_card.gameObject.SetActive( false );
			}
		}
		NFormula[] Fs = NFormulaSystem.Instance.FindFormulas (string.Empty,-1,"ALL","diamondshoplist");
		List<NFormula> fsLs = new List<NFormula>();
		foreach (var F in Fs)
		{
			if(F!=null && NFormulaFactory.CheckFormulaCond(F))
			{
				if(fsLs.Count<1)
				{
					fsLs.Add(F);
				}else
				{
					// Inserts F before the first lighter entry. Equal weights keep their arrival
					// order, so weights 5, 9, 5 become 9, 5, 5, with the first 5 still ahead.
					bool isInsert = false;
					for(int i =0,max = fsLs.Count;i<max;i++)
					{
						if(fsLs[i].m_Weight < F.m_Weight)
						{
							isInsert = true;
							fsLs.Insert(i,F);
							break;
						}
					}
					if(!isInsert)
					{
						fsLs.Add(F);
					}
				}
			}
		}
		foreach (var F in fsLs)
		{
			if(F==null)
				continue;
			TPUI_StoreFormulaInfoCard _Card = null;
			// Cards are pooled: new clones are made only past the cached count, and extra cached
			// cards stay hidden.
			if(CurrentCount >= cardCount)
			{
				_Card = GameObject.Instantiate (m_FirstCard) as TPUI_StoreFormulaInfoCard;
				m_CardsRoot.AddLayoutElement (_Card.transform);
				_Card.m_ParentWindow = this.gameObject;
				m_Cards.Add(_Card);
			}
			else 
			{
				_Card = m_Cards[CurrentCount];
			}
			
			_Card.gameObject.SetActive( true );
			CurrentCount++;
			_Card.SetFormualInfo_Diamond (F);
		}
	}

	//格子被点击
	public void OnClickCard(TPUI_StoreFormulaInfoCard _Card)
	{
		if(_Card == null || _Card.m_Formula == null)
			return;

		// Refreshes after buying so that formulas whose conditions changed appear or disappear.
		m_Store.BuyStack(_Card.m_Formula);

		UpdateCards ();
	}

	//检测新商品
	public void CheckNewSign()
	{
		UpdateCards ();
	}

	#region 界面回调
	//关闭界面
	private void OnBtn_CloseClick(NIButton Button)
	{
		// Close and Back both reopen the garrison window.
		UIManager.OpenWindow ("UI_Garrison_Window");
	}

	//返回
	private void OnBtn_BackClick(NIButton Button)
	{
		UIManager.OpenWindow ("UI_Garrison_Window");
	}
	#endregion
}
