/*
 * One day slot of the sign-in calendar, identified by the zero-based item_Indext, which Start
 * shows as a one-based number. Set_Data(SignGetVO) picks this slot's SignData by index, shows the
 * first reward, then marks the slot as signed or unsigned and highlights it only on the current
 * unsigned day. A click forwards the index and the stored SignData to win_Sign.Item_Click.
 * Updata_Sign_Day is a second marking rule used by JW_Win_Sign.Updae_Sign_Day.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class JW_Sign_Item : MonoBehaviour {

	public int item_Indext;
	public Text text_Indext;
	public Text text_Title;
	public Text text_Direction;
	public Text text_Number;
	public Image image_Icon;
	public Image image_Select;
	public Image image_Title;
	public GameObject show_State;

	public JW_Class.SignGetVO m_Sign_VO;
	public JW_Class.SignData m_sign_Data;
	public JW_Win_Sign win_Sign;

	public Sprite[] image_Titles;

	// Use this for initialization
	void Start () {
		text_Indext.text = (item_Indext + 1) + "";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Set_Data(JW_Class.SignData State_Data)
	{
		m_sign_Data = State_Data;
		List<FmlItem> ITEM_LIST=new List<FmlItem>();
		JW_Class.SetFmlItemGroupData(State_Data.signreward,ref ITEM_LIST);
		// Only the first parsed reward is displayed, and an empty reward list leaves the previous
		// texts and icon.
		if(ITEM_LIST.Count>0)
		{
			string NName = NItemDataBase.GetItemName (ITEM_LIST [0].m_Symbol);
			if (NName != string.Empty) {

				text_Title.text = NItemDataBase.GetItemName (ITEM_LIST [0].m_Symbol);
				
				text_Number.text = "x " + ITEM_LIST [0].m_Number+"";
				
				image_Icon.sprite = NAtlasManager.Atlas [NItemDataBase.GetItemIcon (ITEM_LIST [0].m_Symbol)];
			}else{
				
				NHeroData heros = NResourceManager.Instance.HeroStaticDic[ITEM_LIST [0].m_Symbol];
				string name = heros.hero_name;
				
				text_Title.text = SELSATIX.U3D.Utilities.NLocalize.Text (name);
				// Hero rewards always show a count of one, whatever m_Number holds.
				text_Number.text = "x " + 1;
				
				string icon = heros.icon;
				image_Icon.sprite = NAtlasManager.Atlas [icon];
			}
		}
	}

	public void Set_Data(JW_Class.SignGetVO State_Data)
	{

		m_Sign_VO = State_Data;
		// item_Indext must be a valid index into State_Data.list.
		JW_Class.SignData m_Data=State_Data.list[item_Indext];

		if (m_Data != null) {
			Set_Data(m_Data);
		}
		Update_Sign_Day(State_Data.days,State_Data.isSign);
	}

	public void Sign_Item_Click()
	{
		print ("But_Item_Click"); 
		if (win_Sign != null) {
			win_Sign.Item_Click(item_Indext,m_sign_Data);
		}
	}
	
	public void Set_Win_Sign(JW_Win_Sign State_Sign)
	{
		win_Sign = State_Sign;
	}

	public void Updata_Sign_Day(int _Sign_Data,bool _Can_Sign)
	{
		// For example, a _Sign_Data of 2 marks slots 0 and 1 as done and every later slot as
		// pending.
		if (item_Indext > _Sign_Data-1) {
			show_State.SetActive(false);
			// image_Titles needs at least two sprites: index 0 for a signed slot and index 1 for a
			// pending one.
			image_Title.sprite = image_Titles[1];
		}else{
			show_State.SetActive(true);

			image_Title.sprite = image_Titles[0];

			text_Title.enabled= false;
			text_Number.enabled= false;
		}

		image_Select.enabled = _Can_Sign;
	}


	public void Update_Sign_Day(int _Days,int _IsSign)
	{
		// For example, with _Days 3 and _IsSign 0, slots 0 and 1 are signed and slot 2 is pending.
		// With _IsSign nonzero, slot 2 counts as signed as well.
		if (_Days-1 > item_Indext || (_Days-1 == item_Indext && _IsSign != 0)) {	//已签到
			show_State.SetActive(true);
			image_Title.sprite = image_Titles[0];
			text_Title.enabled= false;
			text_Number.enabled= false;
		}else{											//未签到
			// This branch does not re-enable text_Title or text_Number.
			show_State.SetActive(false);
			image_Title.sprite = image_Titles[1];
		}



		// Only today's slot, which is _Days minus 1, can be highlighted, and only while it is
		// unsigned.
		if (_Days-1 == item_Indext) {
			if(_IsSign==0)
			{
				image_Select.enabled = true;
			}else{
				image_Select.enabled = false;
			}
		} else {
			image_Select.enabled = false;
		}
	}
}
