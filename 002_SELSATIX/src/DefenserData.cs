/*
 * Static fields hold one defender's profile: name, ranking, mark, group, three fight-matrix IDs
 * and a 3×9 grid of hero IDs, one row per team.
 */
using UnityEngine;

public class DefenserData  
{
    public static string ClassName = "DefenserData";
    public static int[] Team_FightMatrixIDs = new int[3];
    public static int[][] Team_HeroIDs = {new int[9],new int[9], new int[9]};
    public static int DefenserID = 0;
    public static string DefenserShowName = string.Empty;
    public static int DefenserRanking = 0;
    public static int DefenserMark = 0;
    public static int DefenserGroupID = 0;
    public static string DefenserGroupName = string.Empty;
}
