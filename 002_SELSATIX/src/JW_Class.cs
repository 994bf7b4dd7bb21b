/*
 * Holds static parsers for bracketed item and property strings, plus serializable records for
 * sign-in, shop and payment data. Both parsers share one scan in which each "[...]" segment
 * becomes one FmlItem or FmlProp. JW_Data persists SignGetVO and ShopVO as JSON built from these
 * records.
 */
using UnityEngine;
using System.Collections.Generic;

public class JW_Class : MonoBehaviour {
	void Start () {
	
	}

	void Update () {
	
	}
	// 数据分割
	public static void SetFmlItemGroupData(string _Info,ref List<FmlItem> _Data)
	{
		if ( string.IsNullOrEmpty(_Info) || _Info.Length < 3 ) return;
		if ( _Data == null ) _Data = new List<FmlItem>();
		_Data.Clear();
		int index = 0;
		List<string> infos = new List<string>();
		while (index < _Info.Length)
		{
			int start = _Info.IndexOf("[", index);
			int end = _Info.IndexOf("]", index);
			if (end > start)
			{
				//字符串截取
				infos.Add(_Info.Substring(start + 1, end - start - 1));
			}
			index = end + 1;
			// When either bracket is missing, its search returns -1, so the loop stops after this
			// pass.
			if (start < 0 || end < 0)
				break;
		}
		foreach (string info in infos)
		{
			if (string.IsNullOrEmpty(info))
			{
				continue;
			}
			_Data.Add(new FmlItem(info));
		}
	}
	/// <summary>
	/// Same scan as SetFmlItemGroupData, building FmlProp entries instead.
	/// </summary>
	public static void SetFmlPropGroupData(string _Info,ref List<FmlProp> _Data)
	{
		if ( string.IsNullOrEmpty(_Info) || _Info.Length < 3 ) return;
		if ( _Data == null ) _Data = new List<FmlProp>();
		_Data.Clear();
		int index = 0;
		List<string> infos = new List<string>();
		while (index < _Info.Length)
		{
			int start = _Info.IndexOf("[", index);
			int end = _Info.IndexOf("]", index);
			if (end > start)
			{
				//字符串截取
				infos.Add(_Info.Substring(start + 1, end - start - 1));
			}
			index = end + 1;
			if (start < 0 || end < 0)
				break;
		}
		foreach (string info in infos)
		{
			if (string.IsNullOrEmpty(info))
			{
				continue;
			}
			_Data.Add(new FmlProp(info));
		}
	}

	[System.Serializable]
	public class SignGetVO {
		public int days;
		public List<SignData> list = new List<SignData> ();
		public int isSign;
		public int msgId;
	}
	[System.Serializable]
	public class SignData {
		public int id;
		public string type;
		public string signreward;
	}

	public class JW_Uid{
		public string id;

		public JW_Uid(string State_ID){
			id = State_ID;
		}
	}

	public class IsOkVO{
		public int msgId;
	}
	[System.Serializable]
	public class ShopDataRMB{
		public int id;// id
		public string type;// 类型
		public string typename;//类型名称
		public int originalprice;//原价
		public int actualprice;//促销价格
		public string reward;//购买奖品
		public string showCond;// 显示条件
		public string hideCond;// 结束后隐藏条件
		public int salelimit;// 购买次数限制
		public int timelimit;// 购买时间限制
		public string icon;// "图标和英雄头像：  由Hero+统一编号"	 
		public int isroll ;// 标记是否跑马灯
		public string flagicon; // "左上角角标，0为无角标 1为奖类 2为促类 3为推类 4为VIP"
		public string falgtext;// "左上角文字标记，如果为空则不显示，不为空则显示；"
	}
	[System.Serializable]
	public class ShopDataDiamond{
		public int id;// id
		public string type;// 类型
		public string typename;//类型名称
		public int originalprice;//原价
		public int actualprice;//促销价格
		public string reward;//购买奖品
		public string changeProp;// 购买大类道具
		public string showCond;// 显示条件
		public string hideCond;// 结束后隐藏条件
		public string icon;// "图标"	 
	}
	[System.Serializable]
	public class ShopVO {
		public List<ShopDataRMB> srlist = new List<ShopDataRMB> ();
		public List<ShopDataDiamond> sdlist = new List<ShopDataDiamond> ();

		/// <summary>
		/// Both lists start empty, so a ShopVO built here never has null lists.
		/// </summary>
		public ShopVO(){
			srlist = new List<ShopDataRMB>();
			sdlist = new List<ShopDataDiamond>();
		}
	}
	[System.Serializable]
	public class Request_Shop_Pay{
		public string id;
		public int type;
		public int itemid;

		public Request_Shop_Pay(string _ID,int _Type,int _ItemId){
			id = _ID;
			type = _Type;
			itemid = _ItemId;
		}
	}
	[System.Serializable]
	public class BuyVO:IsOkVO{
		public int diamond;//返回钻石
	}


}
