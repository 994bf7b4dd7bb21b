/*
 * Serializable holder of attacker entries and battle records; its class name, group name, group ID
 * and ranking are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SkyTowerData
{
    public static string className = "SkyTowerData";
    public static string groupName = string.Empty;
    public static int groupID;
    public static int attackerRanking;
    public List<AttackerData> skyTowerDataList = new List<AttackerData>();
    public List<BattleData> battleDataList = new List<BattleData>();
}
