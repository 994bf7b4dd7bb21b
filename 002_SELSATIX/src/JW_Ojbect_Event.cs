/*
 * Relays an object's enable events and button or toggle clicks to a JW_Guide_All, together with
 * its guide index. Events that arrive before the guide is assigned are queued in event_List and
 * replayed once in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class JW_Ojbect_Event : MonoBehaviour {
	public List<string> event_List = new List<string>();

	public JW_Guide_All guide_All;
	public int m_Guide_Indext;
	public void Awake () {
	}
	/// <summary>
	/// JW_Guide_All adds this component from its Awake, and AddComponent on an active object runs
	/// OnEnable at once, before Set_Guide_All. Start replays that queued enable after the reference
	/// is set.
	/// </summary>
	public void Start () {
		Ex_Event ();
	}
	public void Ex_Event () {
		for (int i = 0; i < event_List.Count; i++) {
			switch (event_List [i]) {
			case "OnEnable":
				if (guide_All != null) {
					guide_All.Event_OnEnable (gameObject.name,m_Guide_Indext);
				}
				break;		
			case "But_Click":
				if (guide_All != null) {
					guide_All.Event_But_Click (gameObject.name,m_Guide_Indext);
				}
				break;		
			}
		}
	}
	public void Set_Guide_Indext(int State){
		m_Guide_Indext = State;
	}
	public void OnEnable () {
		if (guide_All != null) {
			guide_All.Event_OnEnable (gameObject.name,m_Guide_Indext);
		} else {
			event_List.Add ("OnEnable");
		}
	}
	public void Update_Win () {
		if (guide_All != null) {
			guide_All.Event_OnEnable (gameObject.name,m_Guide_Indext);
		} 
	}

	public void But_Click () {
		if (guide_All != null) {
			guide_All.Event_But_Click (gameObject.name,m_Guide_Indext);
		} else {
			event_List.Add ("But_Click");
		}
	}
	/// <summary>
	/// The toggle state is ignored, so turning the toggle on or off both count as a click.
	/// </summary>
	public void Toggle_Click (bool State) {
		if (guide_All != null) {
			guide_All.Event_But_Click (gameObject.name,m_Guide_Indext);
		} else {
			event_List.Add ("But_Click");
		}
	}

	public void Set_Guide_All(JW_Guide_All State){
		guide_All = State;
	}
	/// <summary>
	/// Prefers a Button; a Toggle is hooked only when no Button exists on this object or its
	/// children.
	/// </summary>
	public void Search_But(){
		Button n_Find_But = Find_But (transform);
		if (n_Find_But != null) {
			n_Find_But.onClick.AddListener (But_Click);
		} else {
			Toggle n_Find_Toggle = Find_Toggle (transform);
			if (n_Find_Toggle != null) {
				n_Find_Toggle.onValueChanged.AddListener (Toggle_Click);
			}
		}
	}
	/// <summary>
	/// Depth-first search that checks the node itself before its children and returns the first
	/// match.
	/// </summary>
	public Button Find_But(Transform State){
		Button n_Button = State.GetComponent<Button> ();
		if (n_Button != null) {
			return n_Button;
		}
		for (int i = 0; i < State.childCount; i++) {
			Transform n_Transform = State.GetChild (i);
			Button n_Find_Button = Find_But (n_Transform);
			if (n_Find_Button != null) {
				return n_Find_Button;
			}
		}
		return null;
	}
	public Toggle Find_Toggle(Transform State){
		Toggle n_Button = State.GetComponent<Toggle> ();
		if (n_Button != null) {
			return n_Button;
		}
		for (int i = 0; i < State.childCount; i++) {
			Transform n_Transform = State.GetChild (i);
			Toggle n_Find_Button = Find_Toggle (n_Transform);
			if (n_Find_Button != null) {
				return n_Find_Button;
			}
		}
		return null;
	}
}
