/*
 * Caches the sign-in and shop records in static fields and persists them as JSON in PlayerPrefs.
 * Each getter first returns the cached value if set. Otherwise it deserializes the saved JSON, or
 * builds a default from NResourceManager's tables, or returns null.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class JW_Data : MonoBehaviour {
	public static JW_Class.SignGetVO m_SignGetVO;
	public static JW_Class.ShopVO m_ShopVO;
	void Start () {
	
	}

	void Update () {
	
	}

	public static JW_Class.SignGetVO Get_SignGetVO(){
		// A value loaded or built here is returned without being stored in m_SignGetVO, so each
		// call creates a new object until Set_SignGetVO runs.
		if (m_SignGetVO == null) {
			if (PlayerPrefs.HasKey ("signGetVO")) {
				string Sign_Data = PlayerPrefs.GetString ("signGetVO");
				JW_Class.SignGetVO n_SignGetVO = LitJson.JsonMapper.ToObject<JW_Class.SignGetVO> (Sign_Data);
				return n_SignGetVO;
			} else {
				if (NResourceManager.Instance != null) {
					JW_Class.SignGetVO n_SignGetVO = new JW_Class.SignGetVO ();
					n_SignGetVO.days = 0;
					n_SignGetVO.list = NResourceManager.Instance.jw_Sign_Data;
					n_SignGetVO.isSign = 0;
					n_SignGetVO.msgId = 0;
					return n_SignGetVO;
				}
				return null;
			}
		} else {
			return m_SignGetVO;
		}
	}
	/// <summary>
	/// Updates the cache and the saved JSON together, so later getters return this object.
	/// </summary>
	public static void Set_SignGetVO(JW_Class.SignGetVO _Data){
		m_SignGetVO = _Data;
		string n_Data = LitJson.JsonMapper.ToJson (_Data);
		PlayerPrefs.SetString ("signGetVO", n_Data);
	}


	/// <summary>
	/// Same lookup order as Get_SignGetVO, with the defaults taken from the diamond and RMB shop
	/// tables.
	/// </summary>
	public static JW_Class.ShopVO Get_ShopVO(){
		if (m_ShopVO == null) {
			if (PlayerPrefs.HasKey ("shopVO")) {
				string Shop_Data = PlayerPrefs.GetString ("shopVO");
				JW_Class.ShopVO n_ShopVO = LitJson.JsonMapper.ToObject<JW_Class.ShopVO> (Shop_Data);
				return n_ShopVO;
			} else {
				if (NResourceManager.Instance != null) {
					JW_Class.ShopVO n_ShopVO = new JW_Class.ShopVO ();
					n_ShopVO.sdlist = NResourceManager.Instance.jw_Diamond_Data;
					n_ShopVO.srlist = NResourceManager.Instance.jw_ShopDataRMB;
					return n_ShopVO;
				}
				return null;
			}
		} else {
			return m_ShopVO;
		}
	}
	public static void Set_ShopVO(JW_Class.ShopVO _Data){
		m_ShopVO = _Data;
		string n_Data = LitJson.JsonMapper.ToJson (_Data);
		PlayerPrefs.SetString ("shopVO", n_Data);
	}
}
