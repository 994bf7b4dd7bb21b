/*
 * Shows the store's stack list as a pooled set of formula cards and routes card clicks to
 * purchases. Each refresh reinitializes the store, hides every pooled card, then reactivates cards
 * in list order, cloning the template only when the pool runs out. Single items are bought at
 * once. Batch items open the quantity window, whose callback buys the chosen count and refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GarrisionSubWin_Store : GarrisionSubWin 
{
	public TPUI_StoreFormulaInfoCard		m_FirstCard;		//First Card ,only for copy; don't show it in scene
	
	public TP_Store						m_Store;

	public NIGridLayoutManager				m_CardsRoot;
	List<TPUI_StoreFormulaInfoCard>			m_Cards = new List<TPUI_StoreFormulaInfoCard>( );

	public BuyMulitItemsWindow				m_MulitItemWin;

	protected override void Init(object _Data)
	{
		if ( m_Store == null )
		{
			m_Store = TPMainCityModural_Root.Instance.m_Store;
		}
		UpdateCards( );		
	}

	void UpdateCards( )
	{
		if ( m_Store != null )
		{
			m_Store.Init( );
		}
		
		int NowCount	= 0;
		int CardsCount	= m_Cards.Count;
		//Disable all cards
		foreach ( TPUI_StoreFormulaInfoCard card in m_Cards )
		{
			if ( card != null )
			{
				card.gameObject.SetActive( false );
			}
		}
		//Create new
		foreach ( NFormula _Formula in m_Store.GetStackList( ) )
		{
			if ( _Formula != null )
			{
				TPUI_StoreFormulaInfoCard NewCard = null;
				if ( NowCount >= CardsCount )
				{
					NewCard	= Instantiate( m_FirstCard ) as TPUI_StoreFormulaInfoCard;
					m_CardsRoot.AddLayoutElement( NewCard.transform );
					NewCard.m_ParentWindow	= this.gameObject;
					m_Cards.Add( NewCard );
				}
				else
				{
					NewCard	= m_Cards[ NowCount ];
				}

				NewCard.gameObject.SetActive( true );
				NowCount ++;

				NewCard.SetFormualInfo( _Formula );
			}
		}
	}

	public void OnClickCard( TPUI_StoreFormulaInfoCard _Card )
	{
		if ( _Card == null || _Card.m_Formula == null )
		{
			return;
		}

		if ( _Card.m_Formula.m_IsBatch == false )
		{
			m_Store.BuyStack( _Card.m_Formula );
			UpdateCards( );
		}
		else
		{
			if ( m_MulitItemWin != null )
			{
				m_MulitItemWin.Show( _Card.m_Formula  , OnBuyMulityItems  );
			}
		}
	}

	void OnBuyMulityItems( NFormula _Formula , int _Count )
	{
		// The quantity window reports 0 on cancel, and null with 0 when a new request replaces an
		// unanswered one; both are dropped here.
		if ( _Count < 1 )
		{
			return;
		}
		m_Store.BuyStack( _Formula , _Count );
		UpdateCards();
	}

	public void CheckNewSign( )
	{
		UpdateCards();
	}

}
