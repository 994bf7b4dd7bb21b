using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Extends EventTrigger so that a plane raises separate UnityEvents for pointer down, the drag
/// phases, scroll and click. Every override runs the base trigger first. CurTpye records the last
/// event handled, so a click that follows a drag or scroll is dropped.
/// </summary>
public class UGUI_PlaneEventTriger : EventTrigger 
{
	private EventTriggerType CurTpye;

	public PlaneInputLisener OnPlanePointDown = new PlaneInputLisener();
	public PlaneInputLisener OnPlaneClick = new PlaneInputLisener();

	public PlaneInputLisener OnPlaneDragBegin = new PlaneInputLisener();
	public PlaneInputLisener OnPlaneDrag = new PlaneInputLisener();
	public PlaneInputLisener OnPlaneDragEnd = new PlaneInputLisener();
	public PlaneInputLisener OnPlaneScroll = new PlaneInputLisener();

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		CurTpye = EventTriggerType.BeginDrag;
		OnPlaneDragBegin.Invoke();
	}

	public override void OnScroll(PointerEventData eventData)
	{
		base.OnScroll(eventData);
		CurTpye = EventTriggerType.Scroll;
		OnPlaneScroll.Invoke();
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		CurTpye = EventTriggerType.EndDrag;
		OnPlaneDragEnd.Invoke();
	}

	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);
		CurTpye = EventTriggerType.Drag;
		OnPlaneDrag.Invoke();
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		// Middle-button presses raise nothing and leave CurTpye as it was.
		if(eventData.button == PointerEventData.InputButton.Middle)
			return;
		OnPlanePointDown.Invoke();
		CurTpye = EventTriggerType.PointerDown;
	}
	
	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		// After any drag or scroll phase, the up leaves CurTpye unchanged, so the following click
		// is ignored: down, begin drag, drag, end drag, up ends at EndDrag.
		if(CurTpye == EventTriggerType.Drag || 
		   CurTpye == EventTriggerType.Scroll || 
		   CurTpye == EventTriggerType.BeginDrag ||
		   CurTpye == EventTriggerType.EndDrag)
			return;
		CurTpye = EventTriggerType.PointerUp;
	}
	
	public override void OnPointerClick(PointerEventData eventData)
	{
		base.OnPointerClick(eventData);
		// Only a down then an up with no drag or scroll between them fires OnPlaneClick. Marking
		// the state PointerClick blocks a repeat until the next up.
		if(CurTpye != EventTriggerType.PointerUp)
			return;
		CurTpye = EventTriggerType.PointerClick;
		OnPlaneClick.Invoke();
	}

	[System.Serializable]
	public class PlaneInputLisener : UnityEvent
	{

	}
}
