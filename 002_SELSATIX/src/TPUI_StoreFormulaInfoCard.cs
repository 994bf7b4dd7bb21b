/*
 * Store card that refreshes itself each time it is enabled; the diamond variant also shows a
 * reward count on its front face.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPUI_StoreFormulaInfoCard :  TPUI_BaseFormulaInfoCard ,UnityEngine.EventSystems.IPointerClickHandler
{
	void OnEnable( )
	{
		UpdateCard( );
	}

	public void SetFormualInfo_Diamond( NFormula _Formula )
	{
		SetFormualInfo( _Formula );
		var Count =  m_FrountNode.transform.Find( "Text_Count" );
		if ( Count != null )
		{
			Count.gameObject.SetActive( true );
			Text Txt_Count	= Count.GetComponent<Text>( );
			if ( _Formula.m_Reward != null && _Formula.m_Reward.Count > 0 )
			{
				Txt_Count.enabled	= true;
				// Each reward overwrites the title and count, so with several rewards the last one
				// is shown.
				foreach ( FmlItem _Item in _Formula.m_Reward )
				{
					m_Title			= NItemDataBase.GetItemName( _Item.m_Symbol );
					Txt_Count.text	= _Item.m_Number.ToString( );
				}
			}
			else
			{
				Txt_Count.enabled = false;
			}
		}
	}
}
