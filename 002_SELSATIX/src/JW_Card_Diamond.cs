/*
 * Fills one shop card from a JW_Class.ShopDataRMB record and forwards clicks to the owning diamond
 * window. Set_Diamond_Data parses the record's bracketed reward string into items and writes one
 * pooled reward Text per item. It then sets the title, icon, price and corner flag, and refreshes
 * the layout grid. Set_Win_Diamond and Set_Diamond_Data must both run before a click, because
 * Card_Diamond_Click passes the stored record to that window's Pay_Item.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class JW_Card_Diamond : MonoBehaviour {
	public Text m_Card_Title;//标题
	public Text m_Card_Price;//价钱	 
	public Text reward_Text_Pre;//奖励	 
	public Image m_Card_Icon;//图标	 
	public Image m_Card_Icon_Mark;//标记	 
    public string startName;

	public JW_Win_Diamonds win_Diamonds;
	public JW_Layout_Grid_Size layout_Grid;
	public List<Text> m_Card_Reward = new List<Text> ();

	public JW_Class.ShopDataRMB shop_Data;

    [ContextMenu("GetBase")]
    private void GetBase() {
        startName = name;
    }

    void Start() {
        name = startName;
    }

	void Update () {
	
	}
	/// <summary>
	/// Item i reuses the i-th Text in m_Card_Reward when one exists. For example, two parsed items
	/// fill the first two reward Texts, each written as the item name, two spaces, "x" and the
	/// count.
	/// </summary>
	public void Set_Diamond_Data(JW_Class.ShopDataRMB State){
		shop_Data = State;
		m_Card_Title.text = SELSATIX.U3D.Utilities.NLocalize.Text (State.typename);
		m_Card_Icon.sprite = NAtlasManager.Atlas [State.icon];
		List<FmlItem> _DropItems = new List<FmlItem> ();
		JW_Class.SetFmlItemGroupData (State.reward,ref _DropItems);
		for (int i = 0; i < _DropItems.Count; i++) {
			FmlItem _Drop = _DropItems [i];
			Text m_Reward_Icon = Get_Text (i);
			if (!m_Reward_Icon.gameObject.activeInHierarchy) {
				m_Reward_Icon.gameObject.SetActive (true);
			}
			m_Reward_Icon.enabled = true;
			string soulName = "";
			soulName += NItemDataBase.GetItemName (_Drop.m_Symbol);
			soulName += "  x";
			soulName += _Drop.m_Number;
			if (soulName == string.Empty) {
				NHeroData n_NHeroData = NResourceManager.Instance.HeroStaticDic [_Drop.m_Symbol];
				string hero_name = n_NHeroData.hero_name;
				soulName = hero_name;
			}
			m_Reward_Icon.text = soulName;
		}
		m_Card_Price.text = "￥ "+State.actualprice;
		// The corner flag sprite is replaced only when the atlas lookup is non-null; otherwise the
		// previous mark stays.
		Sprite n_Sprite = NAtlasManager.Atlas [State.flagicon];
		if (n_Sprite != null) {
			m_Card_Icon_Mark.sprite = n_Sprite;
		}
		layout_Grid.Update_Show ();
	}
	/// <summary>
	/// Pool lookup that returns the first disabled reward Text. If there is none, it clones the
	/// prefab under the layout grid and resets its anchored position and scale, because reparenting
	/// through transform.parent keeps the world transform.
	/// </summary>
	public Text Get_Text(){
		foreach (Text m_Reward in m_Card_Reward) {
			if (!m_Reward.enabled) {
				return m_Reward;
			}
		}
		Text n_Text = Instantiate (reward_Text_Pre)as Text;
		n_Text.transform.parent = layout_Grid.transform;
		RectTransform n_Rect = n_Text.GetComponent<RectTransform> ();
		n_Rect.anchoredPosition3D = new Vector3 (0,0,0);
		n_Rect.localScale = new Vector3 (1,1,1);
		m_Card_Reward.Add (n_Text);
		return n_Text;
	}
	public Text Get_Text(int _Indext){
		if (_Indext < m_Card_Reward.Count) {//如果存在
			return m_Card_Reward [_Indext];
		}
		Text n_Text = Get_Text();
		return n_Text;
	}
	private void Update_Text_Item(int _Indext){
		for(int i = _Indext;i<m_Card_Reward.Count;i++){
			m_Card_Reward [i].gameObject.SetActive (false);
		}
	}

	public void Set_Win_Diamond(JW_Win_Diamonds State_Diamond){
		win_Diamonds = State_Diamond;
	}

	public void Card_Diamond_Click(){
		win_Diamonds.Pay_Item (shop_Data);
	}
}
