/*
 * Fills one recommended-offer card from a ShopDataRMB: the localized title, the icon, both prices,
 * a strike line and a percentage. It also builds a pooled list of reward entries inside
 * layout_Grid. Set_Data parses the reward string into FmlItems and fetches each entry by index
 * through Get_Recomend_Item(int), which reuses list slots or instantiates item_Pre under the grid.
 * It then hides the surplus entries and resizes the grid. The buy button passes the stored
 * shop_Data to win_Recomend.Pay_Item, so Set_Data must run before a click.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class JW_Recomend_Card : MonoBehaviour {

	public Text text_Title;
	public Text text_Discount;
	public Text text_Time;
	public Text text_Price;
	public Text text_Line;
	public Text text_Cost;
	public Image image_Icon;
	public JW_Recomend_Item item_Pre;
	public JW_Layout_Grid_Size layout_Grid;
	public JW_Win_Recomend win_Recomend;
	public JW_Class.ShopDataRMB shop_Data;
	public List<JW_Recomend_Item> recomend_Item_List=new List<JW_Recomend_Item>();
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Set_Data(JW_Class.ShopDataRMB State_Data)
	{
		shop_Data = State_Data;
		text_Title.text = SELSATIX.U3D.Utilities.NLocalize.Text (State_Data.typename);
		image_Icon.sprite = NAtlasManager.Atlas [State_Data.icon];
		text_Price.text = "￥ " + State_Data.originalprice+"";
		text_Cost.text = "￥ " + State_Data.actualprice+"";

		// The strike line shows only when the two prices differ.
		if (State_Data.originalprice != State_Data.actualprice) {
			text_Line.enabled=true;
		}else{
			text_Line.enabled=false;
		}

		// The ratio is original over actual price, truncated by the int cast. For example, 120
		// over 60 gives 2.0, which becomes 200 and shows as "200%", and 90 over 60 shows "150%".
		float disCount = (float)State_Data.originalprice / (float)State_Data.actualprice;
		print ("disCount:"+disCount);
		disCount = disCount * 100;

		print ("disCount:"+disCount);
		int com = (int)(disCount);

		text_Discount.text = com.ToString ()+"%";
		List<FmlItem> State_FmlItem=new List<FmlItem>();
		JW_Class.SetFmlItemGroupData(State_Data.reward,ref State_FmlItem);
		// Items past the reward count are hidden, so a shorter reward list
		// leaves no earlier entries showing.
		for (int i = 0; i < State_FmlItem.Count; i++) {
			JW_Recomend_Item m_Item=Get_Recomend_Item(i);
			m_Item.gameObject.SetActive(true);
			m_Item.Set_Data(State_FmlItem[i]);
		}
		for (int i = State_FmlItem.Count; i < recomend_Item_List.Count; i++) {
			recomend_Item_List[i].gameObject.SetActive(false);
		}

		// Resizing runs after the hide loop, so only the entries left active are counted.
		layout_Grid.Update_Show ();
	}

	//获取到空闲的选择项
	public JW_Recomend_Item Get_Recomend_Item()
	{
		// Returns the first hidden entry, so hidden entries are reused before new ones are made.
		foreach (JW_Recomend_Item item in recomend_Item_List) {
			if (item.gameObject.activeSelf == false) {	//获取到隐藏的选项
				return item;
			}
		}

		//如果没有未隐藏的选项生成新的选项
		JW_Recomend_Item item_New = Instantiate (item_Pre) as JW_Recomend_Item;
		// Setting parent keeps world values, so the anchored position and scale are reset
		// afterwards to make the GridLayoutGroup place the clone at unit size.
		item_New.transform.parent = layout_Grid.transform;
		
		RectTransform rect_T = item_New.GetComponent<RectTransform> ();
		rect_T.anchoredPosition3D = new Vector3 (0, 0, 0);
		rect_T.localScale = new Vector3 (1, 1, 1);
		
		recomend_Item_List.Add (item_New);
		
		return item_New;
	}

	/// <summary>
	/// An index inside the list returns that entry even when it is hidden; Set_Data shows it again.
	/// </summary>
	public JW_Recomend_Item Get_Recomend_Item(int _Indext)
	{
		//如果索引在recomend_Item_List内
		if (_Indext < recomend_Item_List.Count) {
			// An index past the list falls back to the parameterless overload. In Set_Data's loop,
			// entries 0 to i-1 are already active at that point, so the fallback creates a new
			// entry appended at index i.
			return recomend_Item_List[_Indext];
		}
		
		//如果没有未隐藏的选项生成新的选项
		JW_Recomend_Item item_New = Get_Recomend_Item ();
		return item_New;
	}

	public void BuynowButton_Click()
	{
		win_Recomend.Pay_Item (shop_Data);
	}
}
