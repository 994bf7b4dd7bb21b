using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Row of a U_UIPopupList. Selecting it reports its text and index to the list, and hovering moves
/// the shared highlight onto it and flags the list as focused.
/// </summary>
public class U_UIPopupSelectItem : Selectable
{
	public U_UIPopupList m_PopupList;
	public RectTransform HeightLightPos;
	public int CurrentItemIndex = 0;
	public Text CurrenUseText;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public override void OnSelect(BaseEventData eventData)
	{
		base.OnSelect(eventData);
		this.m_PopupList.OnValueChanged(CurrenUseText.text,CurrentItemIndex);
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		if(HeightLightPos != null)
			HeightLightPos.position = this.transform.position;
		m_PopupList.DownListIsFouces = true;
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		m_PopupList.DownListIsFouces = false;
	}
}
