/*
 * Holds one team's per-round data for a three-round battle: each array or list array has one slot
 * per round, indexed like FightRound. The live hero and cooldown lists and TeamHP are what the
 * battle loop reads. The D1 and D2 sets store two alternative formations, and
 * BattleGroundLogic.Init copies one set's hero and cooldown lists into the live ones for the
 * defender.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class TeamData
{
    //arrayType

    public bool Attacker_Defenser=false;
    /// <summary>
    /// Static, so shared by every TeamData.
    /// </summary>
    public static List<int> AvailableList = new List<int>();
    public static List<int> WeakList = new List<int>();
    public static List<int> MiddleList = new List<int>();
    public static List<int> StrongList = new List<int>();
    public int PlayerRanking;
    public string ClassName = "TeamData";

    public int TeamArrayType;
    public int TeamArrayLevel;

    /// <summary>
    /// Live per-round hero lists; for the defender, Init replaces them with copies of the D1 or D2
    /// lists.
    /// </summary>
    public List<HeroData>[] HeroesDataList = new List<HeroData>[] { new List<HeroData>(), new List<HeroData>(), new List<HeroData>() };
    public List<float>[] HeroAttckCDTimeListArray = new List<float>[] { new List<float>(), new List<float>(), new List<float>() };

    /// <summary>
    /// Template lists for formation 1; the D2 fields below hold formation 2.
    /// </summary>
    public List<HeroData>[] HeroesDataListD1 = new List<HeroData>[] { new List<HeroData>(), new List<HeroData>(), new List<HeroData>() };
    public List<float>[] HeroAttckCDTimeListArrayD1 = new List<float>[] { new List<float>(), new List<float>(), new List<float>() };

    public List<HeroData>[] HeroesDataListD2 = new List<HeroData>[] { new List<HeroData>(), new List<HeroData>(), new List<HeroData>() };
    public List<float>[] HeroAttckCDTimeListArrayD2 = new List<float>[] { new List<float>(), new List<float>(), new List<float>() };


    //HP
    public int[] TeamHP = new int[3]; //1st , 2nd , 3rd
    public int[] TeamShowHP = new int[3];
    public int[] TeamForce = new int[3];
    public int[] FightMatrixID = new int[3];
    public int[] TeamFightForce = new int[3];


    /// <summary>
    /// Per-round values for formation 1, with formation 2 below; Init copies only the hero and
    /// cooldown lists.
    /// </summary>
    public int[] TeamHPD1 = new int[3]; //1st , 2nd , 3rd
    public int[] TeamShowHPD1 = new int[3];
    public int[] TeamForceD1 = new int[3];
    public int[] FightMatrixIDD1 = new int[3];
    public int[] TeamFightForceD1 = new int[3];

    public int[] TeamHPD2 = new int[3]; //1st , 2nd , 3rd
    public int[] TeamShowHPD2 = new int[3];
    public int[] TeamForceD2 = new int[3];
    public int[] FightMatrixIDD2 = new int[3];
    public int[] TeamFightForceD2 = new int[3];
}
