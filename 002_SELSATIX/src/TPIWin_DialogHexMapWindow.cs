/*
 * Shows a confirmation dialog for a hex-map event point and acts on the player's answer. InitData
 * stores the point type and info, fills the name and description from the scene table via SetText,
 * and for door and portal points also shows the required item via setNeedPropInfo. OnBtn_OKClick
 * then, by type, starts a battle, consumes the needed item through CheckNeedItem, or posts a
 * message to NFrame.MessagePool, while OnBtn_NOClick posts message 61012 with null data. After
 * InitBackData, OK does nothing and NO just destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using SELSATIX.U3D.Frame;

public class TPIWin_DialogHexMapWindow : NIWindow {
	public Text    Description;
	public Text	   Name;

	public RectTransform PropNode;
	public Image   prop;
	public Text    PropText;

	public NIButton OK;
	public Text 	OKButtonText;

	

	public NIButton NO;
	public Text 	NOButtonText;

	/// <summary>
	/// Set by InitData and read by OnBtn_OKClick for the item requirement, the scene list and the
	/// battle data, so InitData must run before either button is used.
	/// </summary>
	private NHexagonMapData.EventPointInfo m_Info;
	private NHexagonMapData.emPointTpye m_Tpye;
	/// <summary>
	/// Set only by InitBackData; it switches both button handlers away from the per-type behaviour.
	/// </summary>
	private bool isBack;

	protected override bool HandleMessage (int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
	{
		if (base.HandleMessage (_MessageID, _Sender, _Reciver, _L, _H, _Data))
			return true;

		return false;
	}

	protected override void InterestAdd (ref List<int> _ListOfID)
	{
		base.InterestAdd (ref _ListOfID);
	}

	/// <summary>
	/// A null info or PT_NONE type destroys the dialog at once. The fields are assigned before that
	/// check, so they still hold the rejected values.
	/// </summary>
	public void InitData(NHexagonMapData.emPointTpye MessageTpye,NHexagonMapData.EventPointInfo info)
	{
		m_Tpye = MessageTpye;
		m_Info = info;
		if(m_Info == null 
			|| m_Tpye == NHexagonMapData.emPointTpye.PT_NONE)
		{
			UnityEngine.Object.Destroy(this.gameObject);
			return;
		}

		switch(m_Tpye)
		{
		case NHexagonMapData.emPointTpye.PT_BATTLE:
			SetText(info.scence);
			break;
		case NHexagonMapData.emPointTpye.PT_ARENA:
			int Time = 0;
			if(NFrame.Account!=null && NFrame.Account.Role!=null )
			{
				// Time stays 0 when there is no account or role, so the arena counts as fully
				// waiting (180) in that case.
				Time = NFrame.Account.Role.GetSaveDeltaTime(m_Info.point_symbol);
			}

			SetText(info.scence);

			// The suffix is appended after SetText, so SetText must run first. For example, Time
			// 30 appends 150 to the description, while Time 180 or more appends the challenge
			// prompt instead.
			if(180 - Time > 0)
			{
				Description.text+="还有"+(180 - Time).ToString()+"分钟开放";
			}else
			{
				Description.text+="是否参加挑战";
			}
			
			break;
		case NHexagonMapData.emPointTpye.PT_DOOR:
			SetText(info.scence);
			// Must follow SetText, which hides PropNode. setNeedPropInfo turns it back on.
			setNeedPropInfo(info.need_items);
			break;
		case NHexagonMapData.emPointTpye.PT_INN:
			SetText(info.scence);

			break;
		case NHexagonMapData.emPointTpye.PT_RESOURCE:
			SetText(info.scence);
			break;
		case NHexagonMapData.emPointTpye.PT_SHOP:
			SetText(info.scence);
			break;
		case NHexagonMapData.emPointTpye.PT_VOIDPROTAL:
			SetText(info.scence);
			setNeedPropInfo(info.need_items);
			break;
		default:
			break;
		}
	}

	public void InitBackData()
	{
		isBack = true;
	}

	public void OnBtn_OKClick(NIButton Button)
	{
		if(isBack)
		{
			return;
		}

		switch(m_Tpye)
		{
		case NHexagonMapData.emPointTpye.PT_BATTLE:
			StartBattle(NHexagonMapData.emPointTpye.PT_BATTLE);
			Destroy(this.gameObject);
			break;
		case NHexagonMapData.emPointTpye.PT_ARENA:
			int Time = 0;
			if(NFrame.Account!=null && NFrame.Account.Role!=null)
			{
				Time = NFrame.Account.Role.GetSaveDeltaTime(m_Info.point_symbol);
			}

			// Uses the same 180 threshold as InitData. Below it, nothing is sent and the dialog
			// stays open.
			if(180 - Time <= 0)
			{
				StartBattle(NHexagonMapData.emPointTpye.PT_ARENA);
			}
			break;
		case NHexagonMapData.emPointTpye.PT_DOOR:

			// CheckNeedItem removes the items when it succeeds, so this check also pays the cost.
			if(CheckNeedItem (m_Info.need_items)) 
			{
				// Builds the payload "1:1".
				string SendMessage = 1.ToString()+":"+1;
				
				NFrame.MessagePool.Add (61012, String.Empty, IDALL, 0, 0, SendMessage);
			
				UnityEngine.Object.Destroy(this.gameObject);
			}else
			{
				Debug.Log("没有需要的物品撒");
			}
			
			break;
		case NHexagonMapData.emPointTpye.PT_INN:
			NFrame.MessagePool.Add (61001, String.Empty, IDALL, 0, 0, m_Info);

			Destroy(this.gameObject);
			break;
		case NHexagonMapData.emPointTpye.PT_RESOURCE:
			NFrame.MessagePool.Add (61002, String.Empty, IDALL, 0, 0, m_Info);

			Destroy(this.gameObject);
			break;
		case NHexagonMapData.emPointTpye.PT_SHOP:
			NFrame.MessagePool.Add (61000, String.Empty, IDALL, 0,0,m_Info);

			Destroy(this.gameObject);
			break;
		case NHexagonMapData.emPointTpye.PT_VOIDPROTAL:
			if(CheckNeedItem (m_Info.need_items)) 
			{
				// m_Info.data is used as the chapter key here, and the resulting scene id goes
				// into a "10:<scene_id>" payload.
				string scence = NHexagonMapManager.Instance.CharpterInfoDic[m_Info.data].scene_id.ToString();
				string SendMessage = 10.ToString()+":"+scence;

				NFrame.MessagePool.Add (61012, String.Empty, IDALL, 0, 0, SendMessage);

			
			}else
			{
				Debug.Log("没有需要的物品撒");
			}

			NFrame.MessagePool.Add (61012, String.Empty, IDALL, 0, 0, null);

			Destroy(this.gameObject);
			break;
		default:
			break;
		}
	}

	public void OnBtn_NOClick(NIButton Button)
	{
		// In back mode, no message is posted before closing.
		if(isBack)
		{
			Destroy(this.gameObject);
			return;
		}

		switch(m_Tpye)
		{
		case NHexagonMapData.emPointTpye.PT_BATTLE:
			NFrame.MessagePool.Add (61012, String.Empty, IDALL, 0, 0, null);
			
			Destroy(this.gameObject);
			break;
		case NHexagonMapData.emPointTpye.PT_ARENA:
			NFrame.MessagePool.Add (61012, String.Empty, IDALL, 0, 0, null);
			
			Destroy(this.gameObject);
			break;
		case NHexagonMapData.emPointTpye.PT_DOOR:

			NFrame.MessagePool.Add (61012, String.Empty, IDALL, 0, 0, null);
			
			Destroy(this.gameObject);
			break;
		case NHexagonMapData.emPointTpye.PT_INN:
			NFrame.MessagePool.Add (61012, String.Empty, IDALL, 0, 0, null);
			
			Destroy(this.gameObject);
			break;
		case NHexagonMapData.emPointTpye.PT_RESOURCE:
			NFrame.MessagePool.Add (61012, String.Empty, IDALL, 0, 0, null);
			
			Destroy(this.gameObject);
			break;
		case NHexagonMapData.emPointTpye.PT_SHOP:
			NFrame.MessagePool.Add (61012, String.Empty, IDALL, 0,0,null);
			
			Destroy(this.gameObject);
			break;
		case NHexagonMapData.emPointTpye.PT_VOIDPROTAL:
			NFrame.MessagePool.Add (61012, String.Empty, IDALL, 0, 0, null);
			
			Destroy(this.gameObject);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Looks up _Key in the scene table and localizes its description and name ids. A missing key
	/// logs an error and leaves both texts unchanged. PropNode is hidden whenever the guard passes,
	/// so item display has to be re-enabled afterwards.
	/// </summary>
	private void SetText(string _Key)
	{
		if(Description != null
			&& NResourceManager.Instance != null && NResourceManager.Instance.SceneInfoStaticDic != null && NResourceManager.Instance.DescptionStaticDic != null)
		{
			string TextId = string.Empty;
			string NameId = string.Empty;
			if(NResourceManager.Instance.SceneInfoStaticDic.ContainsKey(_Key))
			{
				TextId = NResourceManager.Instance.SceneInfoStaticDic[_Key].scene_desc;

				NameId = NResourceManager.Instance.SceneInfoStaticDic[_Key].scene_name;
			}else
			{
				Debug.LogError("SceneDescID erro ");
			}
			
			if(!String.IsNullOrEmpty(TextId))
			{
				Description.text = SELSATIX.U3D.Utilities.NLocalize.Text(TextId);
			}

			if(!String.IsNullOrEmpty (NameId))
			{
				Name.text = SELSATIX.U3D.Utilities.NLocalize.Text(NameId);
			}

			PropNode.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Expects exactly two ';' segments, each of the form "x=value". For example, "id=1001;num=2"
	/// gives itemId "1001" and propnum "2". Any other shape leaves itemId empty, so no item matches
	/// and the icon and text are not updated, although PropNode is still shown.
	/// </summary>
	public void setNeedPropInfo(string PropData)
	{
		string[] listSplitItem = PropData.Split(';');
		string itemId = string.Empty;
		string propnum = string.Empty;
		if(listSplitItem.Length == 2)
		{
			string[] data0 = listSplitItem[0].Split('=');
			string[] data1 = listSplitItem[1].Split('=');
			if(data0.Length == 2)
			{
				itemId = data0[1];
			}
			if(data1.Length == 2)
			{
				propnum = data1[1];
			}
		}

		if(!PropNode.gameObject.activeInHierarchy)
		{
			PropNode.gameObject.SetActive(true);
		}

		if(NResourceManager.Instance != null && NResourceManager.Instance.ItemStaticDic!=null )
		{
			if(NResourceManager.Instance.ItemStaticDic.ContainsKey(itemId))
			{
				prop.sprite = NAtlasManager.Atlas[NResourceManager.Instance.ItemStaticDic[itemId].icon];

				PropText.text = "需要 "+ SELSATIX.U3D.Utilities.NLocalize.Text(NResourceManager.Instance.ItemStaticDic[itemId].item_name);
			}
		}
	}

	/// <summary>
	/// Parses the same "x=id;y=count" format as setNeedPropInfo. It then tries to pay the count,
	/// first from the expedition team packet and then from the warehouse, removing the items from
	/// whichever source succeeds. It returns false when the item is unknown, there is no role, or
	/// neither source holds enough.
	/// </summary>
	public bool CheckNeedItem(string PropData)
	{
		string[] listSplitItem = PropData.Split(';');
		string itemId = string.Empty;
		int propnum = 0;
		if(listSplitItem.Length == 2)
		{
			string[] data0 = listSplitItem[0].Split('=');
			string[] data1 = listSplitItem[1].Split('=');
			if(data0.Length == 2)
			{
				itemId = data0[1];
			}
			if(data1.Length == 2)
			{
				// A count field that is missing or malformed leaves propnum 0, so any stored
				// quantity of the item satisfies the check.
				propnum = int.Parse(data1[1]);
			}
		}

		if(NResourceManager.Instance != null && NResourceManager.Instance.ItemStaticDic!=null
			&& NResourceManager.Instance.ItemStaticDic.ContainsKey(itemId))
		{
						
			// The item's ';'-separated flag names are OR-ed into one bit mask using the values in
			// ItemFlags. Unknown names are skipped.
			string[] cs = NResourceManager.Instance.ItemStaticDic[itemId].flag.Split(';');
			int n = 0;
			foreach(var s in cs)
			{
				if(NResourceManager.Instance.ItemFlags.ContainsKey(s))
				{
					n |= NResourceManager.Instance.ItemFlags[s];
				}
			}

			if( NFrame.Account != null && NFrame.Account.Role!=null )
			{

				if(NFrame.Account.Role.RoleExpeditionTeamPacket.m_Items.ContainsKey(itemId) 
					&& NFrame.Account.Role.RoleExpeditionTeamPacket.m_Items[itemId].Count >= propnum)
				{
					NFrame.Account.Role.RoleExpeditionTeamPacket.RemoveItemEX(itemId,propnum);
					return true;
				}
					
				// The warehouse is only used as a fallback when bit 0x08 of the mask is clear.
				if((n & 0x08) == 0 && NFrame.Account.Role.m_Warehouse.ContainsKey(itemId) && NFrame.Account.Role.m_Warehouse[itemId].Num >= propnum)
				{
					NFrame.Account.Role.SubSaveData (itemId, propnum);
					return true;
				}
								
			}
		}

		return false;
	}

	/// <summary>
	/// Builds "&lt;scene entry&gt;:&lt;type as int&gt;#&lt;monster group&gt;". For example, scence
	/// "s1;s2" and data "m1;m2" could yield "s2:&lt;type&gt;#m1", with each part picked at random
	/// independently.
	/// </summary>
	public void StartBattle(NHexagonMapData.emPointTpye _Type)
	{
		string _BattleData = GetMonsterData(m_Info.data);
		string battlestarentry = GetSceneData(m_Info.scence);
		
		string newBattleData = battlestarentry+":"+(int)_Type+"#"+_BattleData;
		
		//触发战斗
		TPWorldGameManager.EnterBattle (newBattleData);
	}

	/// <summary>
	/// Returns one ';'-separated entry chosen uniformly at random, or an empty string for null or
	/// empty input. Random.Range with int arguments excludes the upper bound, so "a;b;c" draws an
	/// index from 0 to 2.
	/// </summary>
	public static string GetSceneData(string _Data)
	{
		string ret = string.Empty;
		if (!String.IsNullOrEmpty(_Data))
		{
			string[] SceneData = _Data.Split(';');

			int Count = UnityEngine.Random.Range(0,SceneData.Length);
			
			ret = SceneData[Count];
		}

		return ret;
	}

	/// <summary>
	/// Uses the same random pick as GetSceneData, applied to the monster group list.
	/// </summary>
	public static string GetMonsterData(string _Data)
	{
		string ret = string.Empty;
		if (!String.IsNullOrEmpty(_Data))
		{
			string[] MonsterGroup = _Data.Split(';');
			
			int Count = UnityEngine.Random.Range(0,MonsterGroup.Length);
			
			ret = MonsterGroup[Count];
		}
		
		return ret;
	}
}
