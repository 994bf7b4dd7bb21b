/*
 * Runs a step-by-step tutorial over listed scene objects. Awake attaches a JW_Ojbect_Event to each
 * one, which reports enables and button or toggle clicks back through Check_Event with that
 * object's guide index. Check_Event looks the index up in the guide table. When the step's show
 * and hide conditions pass, it either opens the guide message window or points the finger at a
 * widget. Clicking that widget logs the step and hides the finger; after the step's wait time,
 * every open_List object is re-reported so the next step can be checked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class JW_Guide_All : MonoBehaviour {
	public List<JW_Guide_Struct> open_List = new List<JW_Guide_Struct>();
	public List<JW_Guide_Struct> but_List = new List<JW_Guide_Struct>();
	public string m_Click_Name;
	public JW_Guide_Data guide_Data_Show;

	void Reset () {
	
	}
	void Awake () {
		Awake_Add ();
	}

	void Start () {
	
	}
	private void Awake_Add(){
		foreach (JW_Guide_Struct n_Data in open_List) {
			JW_Ojbect_Event n_Event = n_Data.m_Object.AddComponent<JW_Ojbect_Event> ();
			n_Event.Set_Guide_All (this);
			n_Event.Set_Guide_Indext (n_Data.m_Guide_Indext);
		}
		// Only but_List entries also hook the first Button or Toggle found under the object.
		foreach (JW_Guide_Struct n_Data in but_List) {
			JW_Ojbect_Event n_Event = n_Data.m_Object.AddComponent<JW_Ojbect_Event> ();
			n_Event.Set_Guide_All (this);
			n_Event.Set_Guide_Indext (n_Data.m_Guide_Indext);
			n_Event.Search_But ();
		}
	}

	void Update () {
	
	}

	void OnEnable () {
	
	}

	public void Event_OnEnable(string ObjectName,int _Guide_Indext){
		Check_Event(ObjectName,_Guide_Indext);
	}
	public void Event_But_Click(string ObjectName,int _Guide_Indext){
		Check_Event(ObjectName,_Guide_Indext);
	}
	public void Check_Event(string ObjectName,int _Guide_Indext){
		// m_Click_Name holds the widget the finger currently points at, and a report from that
		// widget completes the step.
		if (ObjectName == m_Click_Name) {
			NGameDataCollector.AddLog ("HAVE_GUIDE", ""+_Guide_Indext, 1);
			m_Click_Name = "";
			JW_Win_Guide.instance.Set_Show_Position (null, -1);
			if (guide_Data_Show != null) {
				Update_Win (guide_Data_Show.wait_time);
			}
			return;
		}
		Dictionary<string, JW_Guide_Data> n_Guide_List = NResourceManager.Instance.jw_Guide_Data;
		JW_Guide_Data n_Guide_Data = null;
		// Guide entries are keyed by the index as a decimal string; a missing key leaves
		// n_Guide_Data null, and nothing is shown.
		n_Guide_List.TryGetValue ("" + _Guide_Indext, out n_Guide_Data);
		if (n_Guide_Data != null) {
			bool showCond = JW_ShowHideCond.CheckShowHideCond (new JW_ShowHideCond (n_Guide_Data.show_cond), true);
			bool hideCond = JW_ShowHideCond.CheckShowHideCond (new JW_ShowHideCond (n_Guide_Data.hide_cond), false);
			if (showCond && hideCond) {
				// When both flags are "1", the window comes first; the hand is shown afterwards
				// from But_Back, when the window's button is pressed.
				if (n_Guide_Data.have_guidewindow == "1") {
					guide_Data_Show = n_Guide_Data;
					string n_Message = SELSATIX.U3D.Utilities.NLocalize.Text (n_Guide_Data.guide_desc);
					string n_But_Name = SELSATIX.U3D.Utilities.NLocalize.Text (n_Guide_Data.guidebutton_desc);
					JW_Win_Guide.instance.Show_Message (n_Message,n_But_Name,But_Back);
				} else if (n_Guide_Data.have_guidehand == "1") {
					Show_Finger (n_Guide_Data);
				}
			}
		}
	}
	public void Show_Finger(JW_Guide_Data State){
		print ("Show_Finger   "+State.guide_id);
		GameObject n_GameObject = Get_Show_Object (State.widget);
		int finger_position = 0;
		// Unknown position strings fall back to 0, the same value as LEFTTOP.
		switch (State.finger_position) {
		case "LEFTTOP":
			finger_position = 0;
			break;
		case "RIGHTTOP":
			finger_position = 2;
			break;
		case "RIGHTBOTTOM":
			finger_position = 3;
			break;
		case "LEFTBOTTOM":
			finger_position = 1;
			break;
		}
		if (n_GameObject != null) {
			m_Click_Name = State.widget;
			JW_Win_Guide.instance.Set_Show_Position (n_GameObject, finger_position);
		}
	}

	/// <summary>
	/// Returns the first object with that name, searching open_List before but_List.
	/// </summary>
	public GameObject Get_Show_Object(string _ObjectName){
		for (int i = 0; i < open_List.Count; i++) {
			if (open_List [i].m_Object.name == _ObjectName) {
				return open_List [i].m_Object;
			}
		}
		for (int i = 0; i < but_List.Count; i++) {
			if (but_List [i].m_Object.name == _ObjectName) {
				return but_List [i].m_Object;
			}
		}
		return null;
	}

	public void But_Back(){
		print ("But_Back");
		if (guide_Data_Show != null) {
			if (guide_Data_Show.have_guidehand == "1") {
				Show_Finger (guide_Data_Show);
			} else {
				NGameDataCollector.AddLog ("HAVE_GUIDE", ""+guide_Data_Show.guide_id, 1);
				Update_Win (guide_Data_Show.wait_time);
			}
		}
	}
	public void Update_Win(float Wait_Time){
		StartCoroutine ("Yide_Time_Update_Win",Wait_Time);
	}
	private IEnumerator Yide_Time_Update_Win(float Wait_Time){
		yield return new WaitForSeconds (Wait_Time);
		// Only open_List objects are re-reported; but_List objects report again only when clicked.
		for (int i = 0; i < open_List.Count; i++) {
			JW_Ojbect_Event[] n_Event = open_List [i].m_Object.GetComponents<JW_Ojbect_Event> ();
			foreach (JW_Ojbect_Event object_Event in n_Event) {
				object_Event.Update_Win ();
			}
		}
	}
}

[System.Serializable]
public class JW_Guide_Struct{
	public GameObject m_Object;
	public int m_Guide_Indext;
}
