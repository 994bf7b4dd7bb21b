/*
 * Diamond shop window. Each enable refreshes the gold and diamond texts, clamping negative values
 * to zero, and rebuilds the cards from JW_Data.Get_ShopVO().sdlist. Cards are reused or
 * instantiated in order for each entry that passes its conditions, the surplus cards are hidden
 * and card_Layout is resized. Purchases go from a card's click to Buy_Item, which opens a confirm
 * notice; confirming sends a "Buy" request and shows wait_Win. Resive_Mes applies the result, and
 * both reply handlers hide wait_Win. pay_Data links the click to the reply, so it holds the last
 * item chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using SELSATIX.U3D.Frame;

public class JW_Win_Shop : JW_Windows {

	public Text text_Gold;
	public Text text_Diamonds;
	public TestUIManager testManager;

	public JW_Show_Item_Card card_Pre;
	public JW_Layout_Grid_Size card_Layout;
	public bool isStart;
	/// <summary>
	/// Pooled cards, indexed in display order.
	/// </summary>
	public List<JW_Show_Item_Card> card_list = new List<JW_Show_Item_Card>();

	public JW_Class.ShopDataDiamond pay_Data;

	public GameObject wait_Win;

	void Reset()
	{
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable()
	{
		if (!isStart) {

			isStart=true;
		}
		// This runs on every enable, not only the first, so the balances and cards are current
		// each time the window opens.
		Update_Info ();
	}

	public void Update_Info()
	{

		int diamond = NNSaveDataSystem.SavingDataToJson.GetDiamond();

		if(diamond<0)
			diamond = 0;

		text_Diamonds.text = diamond+"";
		int gold = SELSATIX.U3D.Frame.NFrame.Account.Role.CheckDataInSave ("gold");
		if(gold<0)
			gold=0;
		
		text_Gold.text = gold+"";

		Updata_Card ();
	}

	//购买物品
	public void Buy_Item(JW_Class.ShopDataDiamond State_Data)
	{
		pay_Data = State_Data;

		TPUI_NormalNotice_TypeB.ShowWindow ("购买物品", "你是否要购买" + SELSATIX.U3D.Utilities.NLocalize.Text (State_Data.typename), TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, Buy_Resoult);
	}

	//选择购买结果
	public void Buy_Resoult(bool State)
	{
		if (State) {

			string Json = JsonMapper.ToJson (new JW_Class.Request_Shop_Pay (GlobalClass.GlobalUID, 1, pay_Data.id));
			NetWorkManager.getInstance ().SendRequestData ("Buy", Json, Resive_Mes, Resive_Mes_Error);
			// The wait window stays up until Resive_Mes or Resive_Mes_Error hides it.
			Set_Wait_Win (true);
		}
	}

	//收到购买消息返回
	public void Resive_Mes(string _Data)
	{
		print (_Data);

		JW_Class.BuyVO buyVO = JsonMapper.ToObject<JW_Class.BuyVO> (_Data);

		// msgId -1 means success, and -4 shows the not-enough-diamonds tip. Any other value shows
		// nothing, but the wait window still closes.
		switch (buyVO.msgId) {
		case -1:
			TipBox.AddInfo ("购买成功");
			// On success the rewards, the property changes and the log entry all come from
			// pay_Data. The diamond count from the reply is stored next, and Update_Info then
			// redraws the texts and cards.
			Reward_Item ();
			Change_Prop();
			Scuess_Update();
			SELSATIX.U3D.Frame.NFrame.Account.Role.SetSaveDataValue("diamond",buyVO.diamond);
			Update_Info();
			break;
		case -4:
			TipBox.AddInfo("钻石不足");
			break;
		}
		Set_Wait_Win (false);
	}

	//收到购买错误返回
	public void Resive_Mes_Error(string _Error)
	{
		Set_Wait_Win (false);
	}

	//购买成功后奖励物品
	public void Reward_Item()
	{
		List<FmlItem> State_FmlItem=new List<FmlItem>();
		// Each parsed reward is added to the save data and announced with a get-item message.
		JW_Class.SetFmlItemGroupData(pay_Data.reward,ref State_FmlItem);
		
		foreach (FmlItem fmlItem in State_FmlItem) {

			SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData(fmlItem.m_Symbol,fmlItem.m_Number);
            
            TipBox.ShowGetItemMSG(fmlItem.m_Symbol,fmlItem.m_Number,string.Empty);
        }
	}


	void Change_Prop()
	{
		List<FmlProp> props=new List<FmlProp>();
		JW_Class.SetFmlPropGroupData(pay_Data.changeProp,ref props);

		foreach (FmlProp prop in props) {
			
			SELSATIX.U3D.Frame.NFrame.Account.Role.RewardProperty(prop.m_Type,prop.m_Value);
		}
	}

	void Scuess_Update()
	{
		NGameDataCollector.AddLog("HAVE_ITEM", "" + pay_Data.type, 1);
	}

	//更新卡片
	private void Updata_Card ()
	{
		print (gameObject.name+"   Updata_Card");

		JW_Class.ShopVO shopVO = JW_Data.Get_ShopVO ();

		if (shopVO != null) {

			
			List<JW_Class.ShopDataDiamond> shopVO_sdlist = shopVO.sdlist;
			// ind counts only the entries shown, so cards are packed from index 0 with no gaps.
			int ind = 0;
			foreach (var sdata in shopVO_sdlist) 
			{
				bool ShowCond = JW_ShowHideCond.CheckShowHideCond(new JW_ShowHideCond(sdata.showCond), true);
				bool HideCond = JW_ShowHideCond.CheckShowHideCond(new JW_ShowHideCond(sdata.hideCond), false);


				if(ShowCond && HideCond)
				{
					// ind grows by one per shown entry, so an index past the pool appends a new
					// card at exactly that index.
					JW_Show_Item_Card show_Item_Card = GetCard (ind);
					if(show_Item_Card.gameObject.activeInHierarchy==false)
					{
						show_Item_Card.gameObject.SetActive(true);
					}

					show_Item_Card.Set_Data (sdata);
					show_Item_Card.Set_Win_Shop (this);
					ind++;
				}
			}

			// For example, with 5 pooled cards and 3 shown, cards 3 and 4 are hidden. If shopVO is
			// null, no card changes, but the layout is still resized.
			Update_Crad_Item (ind);
		}
		card_Layout.Update_Show ();
	}
	
	

	public JW_Show_Item_Card GetCard()
	{
		// Unlike the recommend card's pool, this always instantiates and never looks for a hidden
		// card. Reparenting keeps world values, so position and scale are reset afterwards.
		JW_Show_Item_Card item_New = Instantiate (card_Pre) as JW_Show_Item_Card;
		item_New.transform.parent = card_Layout.transform;
		
		RectTransform rect_T = item_New.GetComponent<RectTransform> ();
		rect_T.anchoredPosition3D = new Vector3 (0, 0, 0);
		rect_T.localScale = new Vector3 (1, 1, 1);
		
		card_list.Add (item_New);
		
		return item_New;
	}

	
	public JW_Show_Item_Card GetCard(int State_Indext)
	{
		
		if (State_Indext < card_list.Count) {
			return card_list[State_Indext];
		}
		
		JW_Show_Item_Card item_New = GetCard ();
		return item_New;
	}

	public void Update_Crad_Item(int State_Indext)
	{
		for (int i = State_Indext; i < card_list.Count; i++) {
			card_list[i].gameObject.SetActive(false);
		}
	}


	public void But_Back_Click()
	{
		testManager.OpenWindow ("MainCity");
	}
	
	
	public void But_Diamonds_Click()
	{
		testManager.OpenWindow ("UI_DiamondShop_Window");
	}
	public void Shop_Item_Card_Click()
	{
		print ("Shop_Item_Card_Click");
	}

	//设置等待框
	public void Set_Wait_Win(bool State)
	{
		// A missing wait window is skipped, so purchases still work without one.
		if (wait_Win != null) {
			wait_Win.SetActive(State);
		}
	}
}
