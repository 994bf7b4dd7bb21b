/*
 * Drives a horizontally sliding, paged strip laid out by a GridLayoutGroup. A press arms a snap
 * check and records the start position. On pointer exit or drop, Check_To_Indext picks a target
 * cell from the current x offset and the drag distance, and Move_To_Center lerps there each frame.
 * After arriving, Check_Border jumps from the first or last cell to an inner one, and Set_Indext
 * informs the toggle group.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JW_Grid_Layout : MonoBehaviour ,IPointerDownHandler,IPointerExitHandler, IDropHandler{
	public float move_Speed = 1f;
	public JW_Toggle_Goroup toggle_Goroup;

	public GridLayoutGroup m_Layout_Group;
	public RectTransform m_RectTransform;

	public EventTrigger m_EventTrigger;
	public bool check_To_Indext = false;
	public float to_Number;
	public float to_Number_Indext;
	public float to_Number_Remainder;
	public float to_Indext = 0;
	public bool move_To_Center;
	public Vector3 start_Position;
	public float start_Time;
	public Vector3 drag_Start;
	public Vector3 drag_End;

	void Reset () {
		Get_Base ();
	}
	[ContextMenu ("Get_Base")]
	void Get_Base(){
		m_RectTransform = GetComponent<RectTransform> ();
		m_Layout_Group = GetComponent<GridLayoutGroup> ();
		Update_Show ();
	}

	void Start () {
		// Starts on cell 1, a position that Check_Border does not redirect.
		Set_Indext (1);
	}

	void Update () {
		// Any left mouse press, not only one on this object, arms the snap check and records where
		// the drag began.
		if (Input.GetMouseButtonDown(0)) {
			check_To_Indext = true;
			drag_Start = m_RectTransform.anchoredPosition3D;
		}
		Move_To_Center ();
	}

	public void OnPointerDown (PointerEventData eventData) {
		print ("OnPointerDown");
		check_To_Indext = true;
		move_To_Center = false;
		drag_Start = m_RectTransform.anchoredPosition3D;
	}
	public void OnPointerExit (PointerEventData eventData) {
		print ("OnPointerExit");
		drag_End = m_RectTransform.anchoredPosition3D;
		Check_To_Indext ();
	}
	public void OnDrop(PointerEventData eventData){
		print ("OnDrop");
		drag_End = m_RectTransform.anchoredPosition3D;
		Check_To_Indext ();
	}

	private void Check_To_Indext(){
		if (!check_To_Indext) {
			return;
		}
		print ("Check_To_Indext");
		int show_Count = Get_Show_Count ();
		check_To_Indext = false;
		float n_to_Indext = 0;//目标
		Vector2 n_Cell_Size = m_Layout_Group.cellSize;//每格大小
		Vector3 n_Position = m_RectTransform.anchoredPosition3D;//当前位置		
		// Example with a cell width of 200: x = -530 gives -2.65, whole cell 2 and remainder -130.
		// Since 130 exceeds half a cell (100), the target becomes 3. At x = -430 the remainder of
		// -30 keeps it at 2.
		to_Number = n_Position.x / n_Cell_Size.x;
		to_Number_Indext = Mathf.Abs ((int)to_Number);//整数格
		to_Number_Remainder = n_Position.x % n_Cell_Size.x;//剩余数
		n_to_Indext = to_Number_Indext;//整数格
		if (Mathf.Abs (to_Number_Remainder) > n_Cell_Size.x * 0.5f) {//剩余的一半
			n_to_Indext += 1;
		}
		// If rounding lands on the current cell, a drag of more than 50 units still moves one
		// cell. A rightward drag (end x greater than start x) goes back one cell, and a leftward
		// drag goes forward one.
		if (n_to_Indext == to_Indext) {
			Vector3 n_Offset = drag_Start - drag_End;
			if (Mathf.Abs (n_Offset.x) > 50) {
				if (n_Offset.x < 0) {
					n_to_Indext -= 1;
				} else {
					n_to_Indext += 1;
				}
			}
		}
		to_Indext = n_to_Indext;
		if (to_Indext >= show_Count) {
			to_Indext = show_Count - 1;
		}
		To_Center ();
	}
	private void To_Center(){
		start_Position = m_RectTransform.anchoredPosition3D;
		start_Time = Time.time;
		move_To_Center = true;
	}

	private void Move_To_Center(){
		if (!move_To_Center) {
			return;
		}
		Vector2 n_Cell_Size = m_Layout_Group.cellSize;//每格大小
		Vector3 n_To_Position = m_RectTransform.anchoredPosition3D;//现在位置
		n_To_Position.x = -to_Indext*n_Cell_Size.x;
		// Lerp clamps its factor to 1, so with move_Speed 1 the strip reaches the target exactly
		// one second after To_Center, and the equality check can end the motion.
		m_RectTransform.anchoredPosition3D = Vector3.Lerp (start_Position,n_To_Position,(Time.time - start_Time) * move_Speed);
		if (m_RectTransform.anchoredPosition3D == n_To_Position) {
			move_To_Center = false;
			Check_Border ();
		}
	}
	public void Check_Border(){//防止越界 和 独立
		int show_Count = Get_Show_Count ();
		if (show_Count < 2) {
			return;
		}
		// With 5 active cells, arriving at 0 jumps to 3 and arriving at 4 jumps to 1; with fewer
		// than 2 cells the jump is skipped.
		if (to_Indext == 0) {
			to_Indext = show_Count - 2;//到达最末位
		} else if (to_Indext == show_Count - 1) {
			to_Indext = 1;//回到第一位
		}
		Set_Indext(to_Indext);
	}
	public void Set_Indext(float  State_Indext){
		to_Indext = State_Indext;
		Vector2 n_Cell_Size = m_Layout_Group.cellSize;//每格大小
		Vector3 n_To_Position = m_RectTransform.anchoredPosition3D;//现在位置
		n_To_Position.x = -to_Indext*n_Cell_Size.x;
		m_RectTransform.anchoredPosition3D = n_To_Position;
		Update_Toggle (to_Indext);
	}
	private void Update_Toggle(float Indext){
		if (toggle_Goroup != null) {
			// Toggle indices are one less than cell indices, so cell 1 lights toggle 0.
			toggle_Goroup.Set_Show_Indext ((int)Indext - 1);
		}
	}
	public void Add_Item(GameObject State){
		
	}
	/// <summary>
	/// Sizes the rect by the active child count along the start axis. Horizontal sets the height to
	/// cell height times count; Vertical sets the width to cell width times count.
	/// </summary>
	private void Update_Show(){//计算图片格子
		int show_Count = 0;
		for (int i = 0; i < transform.childCount; i++) {
			GameObject n_GameObject = transform.GetChild (i).gameObject;
			if (n_GameObject.activeInHierarchy) {
				show_Count += 1;
			}
		}
		print (show_Count);
		Vector2 n_Size = m_RectTransform.sizeDelta;
		switch(m_Layout_Group.startAxis){
		case GridLayoutGroup.Axis.Horizontal:
			n_Size.y = m_Layout_Group.cellSize.y*show_Count;
			break;
		case GridLayoutGroup.Axis.Vertical:
			n_Size.x = m_Layout_Group.cellSize.x*show_Count;
			break;
		}
		m_RectTransform.sizeDelta = n_Size;
	}
	public int Get_Show_Count(){
		int show_Count = 0;
		for (int i = 0; i < transform.childCount; i++) {
			GameObject n_GameObject = transform.GetChild (i).gameObject;
			if (n_GameObject.activeInHierarchy) {
				show_Count += 1;
			}
		}
		return show_Count;
	}
	public void Try_Drag(){
		print ("Try_Drag");
	}

	public void Update_Size(){//计算大小
		int show_Count = Get_Show_Count ();
		// Only more than 3 cells update the toggle group, which receives the count minus the two
		// end cells.
		if (show_Count > 3 && toggle_Goroup != null) {
			toggle_Goroup.Set_Group_Number (show_Count-2);
		}
	}
	public void Add_To_Indext(){
		print ("Add_To_Indext    "+to_Indext);
		to_Indext += 1;
		int show_Count = Get_Show_Count ();
		if (to_Indext >= show_Count) {
			to_Indext = show_Count - 1;
		}
		To_Center ();
	}
}
