/*
 * One diamond-shop card. Set_Data stores the ShopDataDiamond and shows its localized title, price
 * and icon, and Set_Win_Shop links the owning shop; both must run before a click, because
 * Shop_Item_Card_Click forwards the stored data to win_Shop.Buy_Item. The GetBase context menu
 * records the object's name in startName, and Start writes it back, so instantiated copies take
 * the recorded name.
 */
using UnityEngine;
using UnityEngine.UI;

public class JW_Show_Item_Card : MonoBehaviour {

	public Text item_Title;
	public Text item_Cost;
	public Image item_Cost_Image;
	public Image item_Reward_Image;

	public JW_Class.ShopDataDiamond diamond_Data;

	public JW_Win_Shop win_Shop;

	public string startName;

	[ContextMenu("GetBase")]
	void GetBase()
	{
		startName = name;
	}
	// Use this for initialization
	void Start () {
		name = startName;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Set_Data(JW_Class.ShopDataDiamond State_Data)
	{
		diamond_Data = State_Data;
		item_Title.text = SELSATIX.U3D.Utilities.NLocalize.Text (State_Data.typename);
		item_Cost.text = State_Data.actualprice+"";
		item_Reward_Image.sprite = NAtlasManager.Atlas [State_Data.icon];
	}

	public void Set_Win_Shop(JW_Win_Shop State_Shop)
	{
		win_Shop = State_Shop;
	}

	public void Shop_Item_Card_Click()
	{
		win_Shop.Buy_Item (diamond_Data);
	}
}
