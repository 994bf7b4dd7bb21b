/*
 * Runs a quantity picker for buying one formula several times. Show stores the formula and a
 * result callback, resets the count to 1 and fills the labels. OnAddCount steps the count, and
 * UpdateCost rechecks affordability and redraws the count and total. The callback is held until
 * the window closes: OnOK passes the chosen count and OnCancle passes 0. A new Show first passes
 * null and 0 to any callback still pending, so each caller hears back before it is replaced.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyMulitItemsWindow : MonoBehaviour {
	NFormula			m_Formula;

	public delegate void	ResMSG	( NFormula _Formula , int _Count );
	ResMSG					m_OnSetNumber;

	public Text				m_Title;
	public Image			m_Icon;
	public Image			m_BackPanle;
	public Text				m_CostInfo;
	public Text				m_CountNumber;
	public Text				m_AllCost;


	int						m_SettingCount;
	bool					m_CostEnough;

	void Start()
	{
		// Hides a window left active in the scene until Show supplies a formula; Show sets
		// m_Formula before activating, so a window first activated by Show stays visible.
		if ( m_Formula == null )
		{
			gameObject.SetActive( false );
		}
	}
	
	public void Show(  NFormula _Formula  , ResMSG _CallBack  )
	{
		if ( m_OnSetNumber != null )
		{
			m_OnSetNumber( null , 0 );
		}
		m_OnSetNumber	= _CallBack;
		m_Formula		= _Formula;
		// Each opening starts from one unit, whatever count the last purchase used.
		m_SettingCount	= 1;
		SetInfo();
		gameObject.SetActive( true );		
	}

	void SetInfo()
	{
		if ( m_Title != null )
		{
			m_Title.text	= SELSATIX.U3D.Utilities.NLocalize.Text( m_Formula.m_FormulaName );	
		}

		if ( m_Icon != null )
		{
			m_Icon.sprite	= NAtlasManager.Atlas[ m_Formula.m_Icon ] as Sprite;
		}

		if ( m_BackPanle != null )
		{
			m_BackPanle.color = NItemDataBase.GetQulityColor( m_Formula.m_Quality );
		}

		if ( m_CostInfo != null )
		{
			string CostInfo = string.Empty;
			// Only the first cost entry is shown, as its item name, two spaces and xN.
			if ( m_Formula.m_Cost != null && m_Formula.m_Cost.Count > 0 )
			{
				CostInfo	= NItemDataBase.GetItemName( m_Formula.m_Cost[ 0 ].m_Symbol );
				CostInfo	+= "  x" + m_Formula.m_Cost[ 0 ].m_Number.ToString();
			}
			m_CostInfo.text = CostInfo;
		}
		UpdateCost();
	}

	void UpdateCost()
	{
		m_CostEnough = NFormulaFactory.CheckFormulasCost( m_Formula , 
									m_SettingCount * 1);

		if ( m_CountNumber != null )
		{
			if ( m_CostEnough == false  )
			{
				m_CountNumber.text = "<color=#F03232>" + m_SettingCount.ToString( ) + "</color>";
			}
			else
			{
				m_CountNumber.text = m_SettingCount.ToString();
			}
		}

		if ( m_AllCost != null )
		{
			string Info = string.Empty;
			string TotalText = string.Empty;
			if ( m_Formula.m_Cost != null && m_Formula.m_Cost.Count > 0 )
			{
				Info = NItemDataBase.GetItemName( m_Formula.m_Cost[ 0 ].m_Symbol );
				// The total is the per-unit number times the count, for example 50 per unit at
				// count 3 gives 150.
				TotalText = ( m_Formula.m_Cost[ 0 ].m_Number * m_SettingCount ).ToString( );
			}

			if ( m_CostEnough	== true	)
			{
				// The total comes from the first cost entry, and is empty for a formula with no
				// cost entries.
				m_AllCost.text = Info + " " + TotalText;
			}
			else
			{
				m_AllCost.text	= "<color=#F03232>" + Info + " " + TotalText + "</color>";
			}
		}
	}

	public void OnAddCount( int _Count )
	{
		m_SettingCount +=  _Count;
		// The delta may be negative, and the count is floored at 0, so count 1 plus -5 gives 0.
		if ( m_SettingCount < 0 )
		{
			m_SettingCount	= 0;
		}
		UpdateCost();
	}

	public void OnOK()
	{
		if ( m_CostEnough == false )
		{
			string UnenoughItem	= string.Empty;
			// The window stays open when the cost is short; the out value names the missing item,
			// and a tip appears only when that name is non-empty.
			NFormulaFactory.CheckFormulaShort( m_Formula , SELSATIX.U3D.Frame.NFrame.Account.Role , m_SettingCount , out UnenoughItem );
			if ( !string.IsNullOrEmpty( UnenoughItem ) )
			{
				string TipText = "你没有足够的" + NItemDataBase.GetItemName( UnenoughItem );
				TipBox.AddInfo( TipText );
			}
			return;
		}

		if ( m_OnSetNumber != null )
		{
			m_OnSetNumber( m_Formula , m_SettingCount );
			// Cleared after use so a later Show does not send null and 0 to a caller that already
			// has its answer.
			m_OnSetNumber = null;
		}
		gameObject.SetActive( false );
	}

	public void OnCancle()
	{
		m_SettingCount = 0;
		if ( m_OnSetNumber != null )
		{
			m_OnSetNumber( m_Formula , m_SettingCount );
			m_OnSetNumber = null;
		}
		gameObject.SetActive( false );
	}
}
