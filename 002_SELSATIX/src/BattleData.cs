/*
 * Serializable record of one battle, holding an AttackerData for each side; both start as new
 * instances rather than null.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleData
{
    public string className = "BattleData";
    public string id = string.Empty;
    public string defenserID = string.Empty;
    public string battleID = string.Empty;
    public string battleTimeStamp = string.Empty;
    public AttackerData attackerPlayerData = new AttackerData();
    public AttackerData defenserPlayerData = new AttackerData();
}
