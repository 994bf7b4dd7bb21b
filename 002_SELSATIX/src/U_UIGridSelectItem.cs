using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Selectable grid item that enters the Select state on a left click and reports itself through
/// OnStateChanged and then OnItemSelected. isValintaSelect decides whether losing selection clears
/// the state, or whether only ResetItemState does.
/// </summary>
public class U_UIGridSelectItem : Selectable,IPointerClickHandler
{
	public enum GridSelectItemTpye
	{
		None = 0,
		Select = 3
	}

	protected GridSelectItemTpye Tpye = GridSelectItemTpye.None;
	private Vector3 CurPressDownPos;

	public bool isValintaSelect;
	
	public SelectItemListEvent OnStateChanged = new SelectItemListEvent();
	
	protected virtual void Press()
	{
		// A click while the item is already selected does nothing, so the event fires once per
		// selection.
		if(Tpye == GridSelectItemTpye.None)
		{
			GirdSelectData InData = new GirdSelectData();
			Tpye = GridSelectItemTpye.Select;
			InData.who = this.gameObject;
			InData.CurTpye = GridSelectItemTpye.Select;
			OnStateChanged.Invoke(InData);
			OnItemSelected();
		}
	}
	
	public override void OnDeselect(BaseEventData eventData)
	{
		base.OnDeselect(eventData);
		// Items with isValintaSelect set keep Select after losing focus, until ResetItemState is
		// called.
		if(!isValintaSelect)
		{
			Tpye = GridSelectItemTpye.None;
			OnItemDisSelected();
		}
	}

	public void ResetItemState()
	{
		// Only flagged items are reset here; OnDeselect clears the others instead.
		if(isValintaSelect)
		{
			Tpye = GridSelectItemTpye.None;
			OnItemDisSelected();
		}
	}

	public virtual void OnItemSelected()
	{

	}

	public virtual void OnItemDisSelected()
	{
		
	}
	
	
	public virtual void OnPointerClick(PointerEventData eventData)
	{
		if (eventData.button != PointerEventData.InputButton.Left)
			return;
		Press();
	}
	
	[System.Serializable]
	public class GirdSelectData
	{
		public GameObject who;
		public GridSelectItemTpye CurTpye;
	}
	
	[System.Serializable]
	public class SelectItemListEvent : UnityEvent<GirdSelectData>
	{
		
	}
}
