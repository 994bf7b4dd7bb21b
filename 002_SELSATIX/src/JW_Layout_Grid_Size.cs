/*
 * Resizes this RectTransform along one axis so that it fits the active children of its
 * GridLayoutGroup. Update_Show recounts the direct children whose activeSelf is true, and
 * Update_Size then writes the new length into sizeDelta. The card and shop windows call
 * Update_Show after they show or hide pooled entries, and Reset runs the same steps when the
 * component is added in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class JW_Layout_Grid_Size : MonoBehaviour {

	public GridLayoutGroup m_Layout_Grid;
	public RectTransform m_RectTransform;


	public int row_Number=1;
	public int child_Count;
	public Jw_Show_Type show_Type;

	void Reset()
	{
		m_Layout_Grid = GetComponent<GridLayoutGroup> ();
		m_RectTransform = GetComponent<RectTransform> ();
		child_Count=Get_Child_Count ();
		Update_Size ();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The cell count along the axis is child_Count divided by row_Number, rounded up. For example,
	/// 7 children in 2 rows give 3 plus 1, which is 4, so a horizontal grid becomes 4 cell widths
	/// plus 4 spacings wide. Only the axis picked by show_Type changes, and row_Number must not be
	/// zero.
	/// </summary>
	void Update_Size()
	{

		Vector2 m_Size=m_RectTransform.sizeDelta;
		Vector2 m_Node_Size=m_Layout_Grid.cellSize;
		Vector2 m_Space=m_Layout_Grid.spacing;

		int count_Width = child_Count;
		count_Width = count_Width / row_Number;
		if(child_Count%row_Number!=0)
		{
			count_Width++;
		}



		switch (show_Type) {
		case Jw_Show_Type.Horizontal:
			m_Size.x=m_Node_Size.x*count_Width+m_Space.x*count_Width;
			break;
		case Jw_Show_Type.Vertical:
			m_Size.y=m_Node_Size.y*count_Width+m_Space.y*count_Width;
			break;
		}

		m_RectTransform.sizeDelta = m_Size;
	}

	//获取子节点数
	public int Get_Child_Count()
	{
		// Inactive children are not counted, so hidden pooled entries take up no room.
		int i_Count=0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform m_InterChild=transform.GetChild(i);
			if(m_InterChild.gameObject.activeSelf)
			{
				i_Count++;
			}
		}
		return i_Count;
	}



	[ContextMenu("Update_Show")]
	public void Update_Show()
	{
		child_Count=Get_Child_Count ();
		Update_Size ();
	}

	[ContextMenu("Try_Print")]
	public void Try_Print()
	{
		Vector2 m_Space=m_Layout_Grid.spacing;
	}
}
