/*
 * Serializable monster record holding name, props, skill, resource, icon and loot values, all as
 * strings.
 */
using System;
using UnityEngine.Events;
using UnityEngine;

[System.Serializable]
public class NMonsterData : NData
{
    public string mn_symbol;
    public string mn_name;
    public string i_props;
    public string c_props;
    public string skill_symbol;
    public string res_symbol;
    public string mn_icon;
    public string loot;
}
