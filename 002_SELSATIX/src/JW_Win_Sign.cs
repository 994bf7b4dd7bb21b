/*
 * Sign-in calendar window that owns the day slots in item_List. The first enable links every slot
 * back to this window, with isStart guarding it. Each enable pulls the SignGetVO from JW_Data and
 * passes it to every slot. A slot click reaches Item_Click, which refuses if today is already
 * signed and otherwise sends a "Sign" request with the wait window shown. On msgId -1, Resive_Mes
 * marks the stored record signed and grants m_SignData's rewards, and then always refreshes the
 * slots and hides the wait window. Set_Data, Sign_Day and Updae_Sign_Day form a second path driven
 * by PlayerPrefs and the calendar day.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class JW_Win_Sign : MonoBehaviour {

	public int sign_Day;
	public int pre_Day;
	public bool isStart;
	public List<JW_Sign_Item> item_List=new List<JW_Sign_Item>();

	public bool isTry;
	public int try_Sign;
	public int try_Day;
	/// <summary>
	/// Holds the clicked slot's data between Item_Click and the reply; a second click before the
	/// reply replaces it.
	/// </summary>
	public JW_Class.SignData m_SignData;

	public GameObject wait_Win;

	// Use this for initialization
	void Start () {
		print("Start");
	}

	void Get_Day()
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		print ("OnEnable");
		if (!isStart) {
			Start_Set();
			isStart=true;
		}

		Update_Data ();
	}

	void Start_Set()
	{
		for (int i = 0; i < item_List.Count; i++) {
			item_List[i].Set_Win_Sign(this);
		}
	}

	public void Set_Data()
	{
		List<JW_Class.SignData> signDatas = NResourceManager.Instance.jw_Sign_Data;
		for (int i = 0; i < item_List.Count; i++) {
			// Slots beyond the number of data entries are left untouched.
			if( i < signDatas.Count)
			item_List[i].Set_Data(signDatas[i]);
		}
	}

	public void Update_Data()
	{
		JW_Class.SignGetVO signVo = JW_Data.Get_SignGetVO ();

		// isTry overrides the fetched record with day 1, unsigned, before the slots are filled.
		if (isTry) {
			signVo.days = 1;
			signVo.isSign = 0;
		}

		if (signVo != null) {
			for (int i = 0; i < item_List.Count; i++) {
				item_List[i].Set_Data(signVo);
			}
		}
	}

	public void Updae_Sign_Day()
	{
		int time = System.DateTime.Now.Day;

		for (int i = 0; i < item_List.Count; i++) {
			// A slot is highlighted when today's day of month equals pre_Day plus 1 and sign_Day
			// equals i minus 1, or when sign_Day is -1 for slot 0. For example, with pre_Day 14,
			// today 15 and sign_Day 2, slot 3 is highlighted.
			if(((time==(pre_Day+1))&&(sign_Day==(i-1))) ||(sign_Day==-1 && i==0))
			{
				item_List[i].Updata_Sign_Day(sign_Day,true);
			}else{
				item_List[i].Updata_Sign_Day(sign_Day,false);
			}

		}
	}

	public void Item_Click(int State_Indext,JW_Class.SignData State_Data)
	{
		m_SignData = State_Data;
		JW_Class.SignGetVO signVo = JW_Data.Get_SignGetVO ();

		// The check uses the locally held record, so no request is sent once today is marked
		// signed.
		if (signVo.isSign!=0) {
			
			TipBox.AddInfo("今天已签到,明天再来");
			
			return ;
		}

		Set_Wait (true);

		string Json = JsonMapper.ToJson (new JW_Class.JW_Uid(GlobalClass.GlobalUID));
		NetWorkManager.getInstance().SendRequestData("Sign", Json, Resive_Mes, Resive_Error);
	}

	public void Resive_Mes(string _Data)
	{
		JW_Class.IsOkVO isOkVO = JsonMapper.ToObject<JW_Class.IsOkVO> (_Data);

		switch (isOkVO.msgId) {
		case -1:
			JW_Class.SignGetVO signVo = JW_Data.Get_SignGetVO ();
			// The record is marked signed locally and stored back, so Update_Data shows today's
			// slot as signed and the next click is refused.
			signVo.isSign=1;
			JW_Data.Set_SignGetVO(signVo);

			TipBox.AddInfo("签到成功");
			Reward_Item(m_SignData);
			break;
		}
		// This refresh runs for every reply, even a failed one.
		Update_Data ();
		Set_Wait (false);
	}

	public void Resive_Error(string _Error)
	{
		Set_Wait (false);
	}

	public void Sign_Day(int State_Day)
	{
		sign_Day = State_Day;

		// Both values persist in PlayerPrefs, and pre_Day takes today's day of month.
		PlayerPrefs.SetInt ("Sign_Day", sign_Day);

		pre_Day = System.DateTime.Now.Day;
		PlayerPrefs.SetInt ("Pre_Day", pre_Day);

		Updae_Sign_Day();
	}


	//签到成功后奖励物品
	public void Reward_Item(JW_Class.SignData State_Data)
	{
		List<FmlItem> State_FmlItem=new List<FmlItem>();
		JW_Class.SetFmlItemGroupData(State_Data.signreward,ref State_FmlItem);
		foreach (FmlItem fmlItem in State_FmlItem) {
			
			SELSATIX.U3D.Frame.NFrame.Account.Role.AddSaveData(fmlItem.m_Symbol,fmlItem.m_Number);
            
            TipBox.ShowGetItemMSG(fmlItem.m_Symbol,fmlItem.m_Number,string.Empty);
        }
	}


	//设置等待框
	public void Set_Wait(bool State)
	{
		if (wait_Win != null) {
			wait_Win.SetActive(State);
		}
	}
	
	public void Btn_Back_Click()
	{
	}
}
