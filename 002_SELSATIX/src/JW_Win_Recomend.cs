/*
 * Window that shows one recommended RMB offer in recomed_Card. show_Data is static, so the chosen
 * offer persists across enables and instances, and Set_Show_Data can preset it before the window
 * opens. On enable, if no offer is set, the window picks the first jw_ShopDataRMB entry that
 * passes both conditions and whose isroll equals isRoll. A buy click on the card reaches Pay_Item,
 * which stores pay_Data and opens a yes/no notice with Buy_Resoult as the callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class JW_Win_Recomend : JW_Windows {

	public TestUIManager testManager;
	public JW_Recomend_Card recomed_Card;
	public bool isStart;

	public static JW_Class.ShopDataRMB show_Data;

	public JW_Class.ShopDataRMB pay_Data;
	
	/// <summary>
	/// Only offers whose isroll equals this value are picked; the default is -1.
	/// </summary>
	public int isRoll=-1;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void But_Back_Click()
	{
		testManager.OpenWindow ("MainCity");
	}
	
	void OnEnable()
	{

		// Once an offer is set, later enables reuse it without rescanning. If no entry matches,
		// show_Data stays null and the card is left unfilled.
		if (show_Data == null) {
			Update_Show ();
		}
		
		if (show_Data != null) {
			recomed_Card.Set_Data (show_Data);
		}

	}

	void Update_Show()
	{
		List<JW_Class.ShopDataRMB> CanSelectList = NResourceManager.Instance.jw_ShopDataRMB;
		foreach (JW_Class.ShopDataRMB sdata in CanSelectList) 
		{
			
			// The show condition is checked with true and the hide condition with false, and an
			// entry must pass both.
			bool ShowCond = JW_ShowHideCond.CheckShowHideCond(new JW_ShowHideCond(sdata.showCond), true);
			bool HideCond = JW_ShowHideCond.CheckShowHideCond(new JW_ShowHideCond(sdata.hideCond), false);
			if(ShowCond && HideCond && sdata.isroll == isRoll)
			{
				show_Data = sdata;
				break;
			}
		}
	}

	//展示购买提示
	public void Pay_Item(JW_Class.ShopDataRMB State_Data)
	{
		pay_Data = State_Data;
		TPUI_NormalNotice_TypeB.ShowWindow ("购买物品", "你是否要购买" + SELSATIX.U3D.Utilities.NLocalize.Text (State_Data.typename), TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, Buy_Resoult);
	}

	//购买结果
	public void Buy_Resoult(bool State)
	{
		// Confirming only posts a tip message here.
		if (State) {
			TipBox.AddInfo ("金钱不足,无法购买");
		}
	}

	public static void Set_Show_Data(JW_Class.ShopDataRMB State_Data)
	{
		show_Data = State_Data;
	}
}
