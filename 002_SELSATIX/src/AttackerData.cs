/*
 * Plain record of one side of a battle: identity, display name, ranking, mark and its change,
 * group, time stamp, and the team formation and hero IDs held as strings.
 */
using UnityEngine;

public class AttackerData  
{
    public string id = "5863718798111";
    public string className = "AttackerData";
    public bool robot;
    public bool aroD = true; //attacker is true, defenser is false
    public int defenseMatrixID = 1;
    public string team_FightMatrixIDs = string.Empty;
    public string team_HeroIDs = string.Empty;
    public string attackerID = string.Empty;
    public string attackerShowName = string.Empty;
    public int attackerRanking;
    public int attackerMark;
    public int attackerMarkChange;
    public string timeStamp = string.Empty;
    public int attackerGroupID;
    public string attackerGroupName = string.Empty;
}
