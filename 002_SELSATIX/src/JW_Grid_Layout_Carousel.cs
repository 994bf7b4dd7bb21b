/*
 * Advances the sibling JW_Grid_Layout by one cell whenever m_Change_Time seconds pass without
 * input, and pauses while a pointer is held down. Releasing through exit or drop, and re-enabling
 * the component, restart the timer, so auto-advance waits a full interval after interaction.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JW_Grid_Layout_Carousel : MonoBehaviour ,IPointerDownHandler,IPointerExitHandler, IDropHandler{
	public JW_Grid_Layout m_Grid_Layout;
	public float m_Change_Time = 10f;
	public float m_Last_Input_Time;
	public bool isDown = false;

	void Reset () {
		if (m_Grid_Layout == null) {
			m_Grid_Layout = GetComponent<JW_Grid_Layout> ();
		}
	}

	void Start () {
	
	}

	void Update () {
		Check_Time ();
	}

	void OnEnable () {
		m_Last_Input_Time = Time.time;
	}

	private void Check_Time(){
		if (isDown) {
			return;
		}
		if (Time.time - m_Last_Input_Time > m_Change_Time) {
			m_Last_Input_Time = Time.time;
			if (m_Grid_Layout != null) {
				// Add_To_Indext clamps at the last cell, and the layout's border check then sends
				// it back to cell 1.
				m_Grid_Layout.Add_To_Indext ();
			}
		}
	}

	public void OnPointerDown (PointerEventData eventData) {
		print ("OnPointerDown");
		isDown = true;
	}
	public void OnPointerExit (PointerEventData eventData) {
		print ("OnPointerExit");
		m_Last_Input_Time = Time.time;
		isDown = false;
	}
	public void OnDrop(PointerEventData eventData){
		print ("OnDrop");
		m_Last_Input_Time = Time.time;
		isDown = false;
	}
}
