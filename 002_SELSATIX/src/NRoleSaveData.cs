/*
 * Serializable role save whose five parts, such as warehouse, team and map info, are each kept as
 * one string.
 */
using System;
using UnityEngine;

/// <summary>
/// 角色存档
/// </summary>
[System.Serializable]
public class NRoleSaveData : NData
{
    public string WareHouse;
    public string ExpeditionTeam;
    public string PropData;
    public string MapSaveInfo;
    public string DeadHeroInfo;
}
