/*
 * Serializable record of one hero's basic data, kept as text fields for skills, icons, props,
 * cost, revival, burial and upgrade. Numeric-looking values such as cost and max_num are strings,
 * so callers must parse them.
 */
using System;
using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// 描述一个英雄基本资料
/// </summary>
[System.Serializable]
public class NHeroData : NData
{
    public string hero_symbol;
    public string hero_name;
    public string hero_desc;
    public string hero_skill;
    public string hero_linkskill;
    public string hero_props;
    public string i_props;
    public string c_props;
    public string skill_symbol;
    public string linkskill;
    public string skill_icon;
    public string linkskill_icon;
    public string res_symbol;
    public string icon;
    public string cost;
    public string revive_battle;
    public string revive_city;
    public string bury;
    public string max_num;
    public string upgrade;
    public string photo;
    /// <summary>
    /// weight is the only field not stored as text.
    /// </summary>
    public int weight;
}
