/*
 * Defines plain serializable records for game tables (text, scenes, items, skills, shop goods,
 * guide steps, loading tips). Only two types hold logic. NHeroBaseData pairs a hero record with a
 * count that its + and - operators change in place. RecordInfo fills its fields by parsing a
 * single string. DataRecord groups a list of RecordInfo under one symbol.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public class NHeroBaseData
{
    public int m_Count;
    public NHeroData m_DataSource;

	/// <summary>
	/// A null data source forces the count to 0, whatever Count was passed.
	/// </summary>
	public NHeroBaseData(NHeroData _Data,int Count)
	{
        m_DataSource=_Data;
        if(m_DataSource!=null)
        {
            m_Count=Count;
        }
        else
        {
            m_Count=0;
        }
	}

    /// <summary>
    /// Adds the right count into _Left and returns that same object, so a + b changes a. Either
    /// side being null, or the two hero symbols differing, returns _Left unchanged.
    /// </summary>
    public static NHeroBaseData operator+ (NHeroBaseData _Left,NHeroBaseData _Right)
    {
        if (_Left == null || _Right == null || _Left.m_DataSource.hero_symbol != _Right.m_DataSource.hero_symbol) return _Left;

        _Left.m_Count += _Right.m_Count;

        return _Left;   
    }
    /// <summary>
    /// Subtracts in place on _Left with a floor of zero. For example, 5 - 8 leaves m_Count at 0,
    /// not -3. The null and symbol checks match operator+.
    /// </summary>
    public static NHeroBaseData operator -(NHeroBaseData _Left, NHeroBaseData _Right)
    {
        if (_Left == null || _Right == null || _Left.m_DataSource.hero_symbol != _Right.m_DataSource.hero_symbol) return _Left;

        int count = Mathf.Max(0, _Left.m_Count - _Right.m_Count);

        _Left.m_Count = count;

        return _Left;
    }
}

/// <summary>
/// 文本内容
/// </summary>
[Serializable]
public class TextDescption
{
	public string code;			// 代号
	public string text;			// 文本内容
}

/// <summary>
/// 场景文字信息
/// </summary>
[Serializable]
public class SceneTextInfo
{
    public string scene_symbol;
    public string scene_name;
    public string scene_desc;
    public string prefab;
}

[Serializable]
public class NItemData
{
    public string item_symbol;
    public string item_name;
    public string item_desc;
    public int quality;
    public int weight;
    public string main_type;
    public string flag;
    public int sell_price;
    public int bag_capacity;
    public string icon;
}

[Serializable]
public class RecordInfo
{
    /// <summary>
    /// Expects exactly three ';'-separated key=value pairs. Keys are ignored and values are read by
    /// position, so "a=x;b=3;c=50" gives UseSybmol "x", Num 3 and ShowRate 50. Any other shape,
    /// including a pair with an extra '=', leaves the fields at their defaults. A non-numeric
    /// second or third value makes int.Parse throw.
    /// </summary>
    public RecordInfo(string  Data)
    {
        string[] DataToken=Data.Split(';');
        if(DataToken.Length==3)
        {

            string[] UseSybmolToken=DataToken[0].Split('=');
            string[] NumToken=DataToken[1].Split('=');
            string[] ShowRateToken=DataToken[2].Split('=');

            if(UseSybmolToken.Length==2&&NumToken.Length==2&&ShowRateToken.Length==2)
            {
                UseSybmol=UseSybmolToken[1];
                Num=int.Parse(NumToken[1]);
                ShowRate=int.Parse(ShowRateToken[1]);
            }
        }
    }
    public string UseSybmol;
    public int Num;
    public int ShowRate;
}



[Serializable]
public class DataRecord
{
    /// <summary>
    /// Stores the given list reference as is, without copying it.
    /// </summary>
    public DataRecord(string _Symbol,List<RecordInfo> _RecodeInfos)
    {
        RecordSymbol=_Symbol;
        RecordInfoList=_RecodeInfos;
    }

    public string RecordSymbol;
    public List<RecordInfo>  RecordInfoList;
    
}



[Serializable]
public class NGeniusData: NData
{
    public string GeniusSkilSymbol;
    public int Level;
    public int ChangePropTpye;
}

[Serializable]
public class NPassiveSkillData : NData
{
    public string passive_skill_symbol;
    public string passive_skill_name;
    public string passive_skill_desc;
    public int quality;
    public int weight;
    public string passive_skill_type;
    public string i_prop;
    public string c_prop;
    public string icon;
}

[Serializable]
public class JW_Diamond_Data: NData
{
	public int id;					//商品id
	public string type;				//商品代号
	public string typename;				//商品名称
	public int originalprice;				//原价
	public int actualprice;				//现价
	public string reward;				//奖励
	public string icon;
}

[Serializable]
public class JW_ShopDataRMB: NData
{
	public int id;					//商品id
	public string type;				//商品代号
	public string typename;			//商品名称
	public int originalprice;		//原价
	public int actualprice;			//现价
    public string reward;			//奖励
	public string sa1e1imit;		//限购
	public string time1imit;		//限时
	public string icon;
	public string isroll;
	public string flagicon;
	public string falgtext;
}

[Serializable]
public class JW_Guide_Data: NData 
{
	public int guide_id;
	public string have_guidewindow;
	public string guide_desc;
	public string guidebutton_desc;
	public string have_guidehand;
	public string gameobject;
	public string widget;
	public string finger_position;
	public string show_cond;
	public string hide_cond;
	public float wait_time;
}


[Serializable]
public class NLoadingTipsData : NData
{
    public string tips_symbol;
}
