/*
 * Runs a three-round team battle between TeamPVPLogic's attacker and defender teams as a
 * flag-driven state machine stepped in Update, with all battle state in static fields.
 * StartBattleClick computes attacker HP, calls Init to set up the defender and sets BattleStart.
 * Update then moves through FightStart, FightNow, FightFinish and BattleFinish, advancing
 * FightRound from 0 to 3. A round ends when a team's TeamHP entry for it reaches zero or the time
 * limit passes, and its result goes into TeamWinningFlag and BattleMessages. At the end the
 * majority winner is chosen, marks are adjusted and the battle data is uploaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

public class BattleGroundLogic : MonoBehaviour
{
    /// <summary>
    /// Set true once the final result line has been queued; nothing in this class sets it back to
    /// false.
    /// </summary>
    public static bool UICanShowMessage = false;
    /// <summary>
    /// Set true when a battle starts; this class never clears it.
    /// </summary>
    public static bool StartCalcBattle = false;
    public GameObject m_GameObject;
    private float s;

    public static float TimePlus = 100;
    public static int DefenserForce = 0;
    public static int AttackerForce = 0;

    #region Battle Room
    /// <summary>
    /// One-frame request set by StartBattleClick; Update clears it and enters the battle.
    /// </summary>
    public static bool BattleStart = false;
    /// <summary>
    /// Current round index, 0 to 2 while fighting; reaching 3 ends the battle. It indexes TeamHP,
    /// TeamWinningFlag and TeamWinningName.
    /// </summary>
    public static int FightRound = 0;
    public static bool BattleNow = false;
    /// <summary>
    /// Request to open the round at FightRound; consumed by the next pass through Update.
    /// </summary>
    public static bool FightStart = false;
    public static bool FightNow = false;
    /// <summary>
    /// Set when the current round has a result; Update then advances FightRound.
    /// </summary>
    public static bool FightFinish = false;
    public static bool BattleFinish = false;

    public static float secondstart = 0;
    public static float starttime = 0;
    /// <summary>
    /// Elapsed fight time compared with TimeLimit; reset to 0 at battle start and after each round.
    /// </summary>
    public static float timeline = 1;
    /// <summary>
    /// Round length limit that timeline is checked against.
    /// </summary>
    public static float TimeLimit = 90;
    public static bool FinishBeforeDead = false;
    #endregion

    #region Support logic
    public static string WinnerName = string.Empty;
    /// <summary>
    /// Per-round winner as a TeamName string, "Attacker" or "Defenser"; TeamWinningFlag holds the
    /// same result, with true meaning the attacker won.
    /// </summary>
    public static string[] TeamWinningName = { string.Empty, string.Empty, string.Empty };
    public static bool[] TeamWinningFlag = new bool[3];
    /// <summary>
    /// Majority winner as a TeamName string; empty until CheckFinalWinner runs.
    /// </summary>
    public static string FinalWinner = string.Empty;
    /// <summary>
    /// 1 or 2, chosen by Init to pick the defender's D1 or D2 formation.
    /// </summary>
    public static int DefenseMatrixID = 1;
    public static string TimeStamp = string.Empty;
    #endregion

    #region PVP
    /// <summary>
    /// Battle log lines; each round result starts with "Message$" from TeamName.Message and is
    /// followed by a "##########" line.
    /// </summary>
    public static Queue<string> BattleMessages = new Queue<string>();
    public static Queue<string> BloodValue = new Queue<string>();
    public static Queue<int> BloodTime = new Queue<int>();

    public static List<HeroData> HerosInfoList = new List<HeroData>();
    public static List<SkillData> HerosSkillInfoList = new List<SkillData>();
    public static List<KeyValuePair<string, int>> HerosDataInRoleList = new List<KeyValuePair<string, int>>();

    /// <summary>
    /// Hero symbol to count map, loaded from and saved to PlayerPrefs under PvpHerosCountKey as
    /// LitJson text.
    /// </summary>
    public static Dictionary<string, int> PVPHeroSymbolCountDic = new Dictionary<string, int>();

    public static string PvpHerosCountKey = "PVPHerosSymbolCount";
    public static string BattleDataListKey = "BattleDataList";
    #endregion



    private void Start()
    {
        s = Time.time;
        GetPVPHeros();
    }

    /// <summary>
    /// When nothing is saved, the dictionary is left as it is, so counts already added in this
    /// session are kept.
    /// </summary>
    public static void GetPVPHeros()
    {
        string mystring = PlayerPrefs.GetString(PvpHerosCountKey, string.Empty);
        if (mystring != string.Empty)
        {
            PVPHeroSymbolCountDic = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(mystring);
        }
    }

    /// <summary>
    /// Adds count to the symbol's total, creating the entry if it is new, then writes the whole
    /// dictionary back to PlayerPrefs. Example: with {"A":2} saved, AddHerosToPVPHeros("A", 3)
    /// stores {"A":5}; a negative count lowers the total.
    /// </summary>
    public static void AddHerosToPVPHeros(string symbol, int count)
    {
        if (PVPHeroSymbolCountDic.ContainsKey(symbol))
        {
            PVPHeroSymbolCountDic[symbol] += count;
        }
        else
        {
            PVPHeroSymbolCountDic.Add(symbol, count);
        }

        string str = LitJson.JsonMapper.ToJson(PVPHeroSymbolCountDic);
        PlayerPrefs.SetString(PvpHerosCountKey, str);
    }

    /// <summary>
    /// Prepares the defender for a new battle: clears round results, rebuilds defender data, picks
    /// formation 1 or 2, then recomputes defender HP and force.
    /// </summary>
    public static void Init()
    {
        for (int round = 0; round < 3; ++round)
        {
            TeamWinningFlag[round] = false;

            TeamWinningName[round] = string.Empty;
        }
        FinalWinner = string.Empty;
        FightRound = 0;

        TeamPVPLogic.MakeDefenserTeamData();
        // A float from 1.01 to 2.4 cast to int truncates to 1 or 2; a 2 needs a roll of at least
        // 2.0, about 0.4 of the 1.39 span, so formation 2 comes up roughly 29% of the time.
        DefenseMatrixID = (int)Random.Range(1.01f, 2.4f);
        if (DefenseMatrixID == 1)
        {
            for (int i = 0; i < 3; ++i)
            {
                TeamPVPLogic.DefenserTeam.HeroesDataList[i].Clear();
                TeamPVPLogic.DefenserTeam.HeroAttckCDTimeListArray[i].Clear();
            }
            for (int i = 0; i < 3; ++i)
            {
                // A new List built from ToArray gives the live round list its own storage, so
                // adding or removing entries leaves the D1 template intact; the HeroData objects
                // themselves are shared by both.
                TeamPVPLogic.DefenserTeam.HeroesDataList[i] = new List<HeroData>(TeamPVPLogic.DefenserTeam.HeroesDataListD1[i].ToArray());
                TeamPVPLogic.DefenserTeam.HeroAttckCDTimeListArray[i] = new List<float>(TeamPVPLogic.DefenserTeam.HeroAttckCDTimeListArrayD1[i].ToArray());
            }
        }
        else
        {
            for (int i = 0; i < 3; ++i)
            {
                TeamPVPLogic.DefenserTeam.HeroesDataList[i].Clear();
                TeamPVPLogic.DefenserTeam.HeroAttckCDTimeListArray[i].Clear();
            }
            for (int i = 0; i < 3; ++i)
            {
                // Same copy, taken from the D2 templates.
                TeamPVPLogic.DefenserTeam.HeroesDataList[i] = new List<HeroData>(TeamPVPLogic.DefenserTeam.HeroesDataListD2[i].ToArray());
                TeamPVPLogic.DefenserTeam.HeroAttckCDTimeListArray[i] = new List<float>(TeamPVPLogic.DefenserTeam.HeroAttckCDTimeListArrayD2[i].ToArray());
            }
        }


        // Called only after the live lists hold the chosen formation.
        TeamPVPLogic.CalcDefenserHPForce();
    }


    /// <summary>
    /// Steps the battle state machine. The blocks are ordered so that one frame can start the
    /// battle, open round 0 and, if HP is already gone, finish that round. A flag set by a later
    /// block, such as FightStart for the next round, is picked up by an earlier block on the
    /// following frame.
    /// </summary>
    private void Update()
    {
        if (Time.time - s > 20 && s != -1)
        {
            s = -1;
        }


        if (secondstart == 0)
        {
            secondstart = Time.time;
        }
        
        if (Time.time - secondstart > 1 && secondstart != 0 && BattleNow == true)
        {

        }



        // Starting a battle clears the round results again, resets the timer and runs straight
        // into the FightStart block below in the same frame.
        if (BattleStart == true)
        {
            BattleStart = false;
            BattleNow = true;
            FightStart = true;
            StartCalcBattle = true;

            timeline = 0;
            starttime = Time.time;
            for (int i = 0; i < 3; ++i)
            {
                TeamWinningFlag[i] = false;
                TeamWinningName[i] = string.Empty;
            }
            FinalWinner = string.Empty;
            Debug.LogError("Starting Fight>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        }
        
        // The FightRound check keeps a round from opening after the last one.
        if (FightStart == true)
        {
            FightStart = false;
            if (FightRound < 3)
            {
                FightNow = true;
            }

        }

        #region Calculate blood
        //calculate blood

        if (FightNow == true && BattleNow == true &&
            TeamPVPLogic.AttackerTeam.TeamHP[FightRound] <= 0
            && TeamPVPLogic.DefenserTeam.TeamHP[FightRound] <= 0)
        {
            // Both teams out of HP counts as a defender win. Clearing FightNow here stops the two
            // single-team checks below from also firing this frame. Because FightNow is tested
            // first, TeamHP is never read with FightRound at 3.
            FightNow = false;
            TeamWinningFlag[FightRound] = false;
            TeamWinningName[FightRound] = BattleGroundLogic.TeamName.Defenser.ToString();
            string winner = string.Empty;
            // The flag was just set false, so the first text is the one chosen here.
            if (!TeamWinningFlag[FightRound])
            {
                winner = " 防守方战胜进攻方！";
            }
            else
            {
                winner = " 进攻方战胜防守方！";
            }
            // Result line: the "Message$" prefix, the 1-based round number (index 0 shows as 1)
            // and the winner text.
            BattleMessages.Enqueue(BattleGroundLogic.TeamName.Message.ToString() + "$第 " + (FightRound + 1).ToString() + " 组战斗结束！！" + winner);

            BattleMessages.Enqueue("##########");
           
            Debug.LogError("======== 2 Team all 0:0  ==========Fight Finished :     DDDDDefenser   Win!!!!     ==========================");
            // Resets the round timer for the next round.
            timeline = 0;
            FightFinish = true;
        }



        if (FightNow == true && BattleNow == true &&
            TeamPVPLogic.AttackerTeam.TeamHP[FightRound] <= 0)
        {
            // The attacker is out of HP, so the defender takes the round; this is reached only
            // when the both-zero case above did not fire.
            FightNow = false;
            TeamWinningFlag[FightRound] = false;
            TeamWinningName[FightRound] = BattleGroundLogic.TeamName.Defenser.ToString();
            string winner = string.Empty;
            if (!TeamWinningFlag[FightRound])
            {
                winner = " 防守方战胜进攻方！";
            }
            else
            {
                winner = " 进攻方战胜防守方！";
            }
            BattleMessages.Enqueue(BattleGroundLogic.TeamName.Message.ToString() + "$第 " + (FightRound + 1).ToString() + " 组战斗结束！！" + winner);

            BattleMessages.Enqueue("##########");

            Debug.LogError("=============================Fight Finished :     DDDDDefenser   Win!!!!     ==========================");
            timeline = 0;
            FightFinish = true;
        }

        if (FightNow == true && BattleNow == true &&
            TeamPVPLogic.DefenserTeam.TeamHP[FightRound] <= 0)
        {
            // The defender is out of HP while the attacker still has some, since otherwise an
            // earlier block would have cleared FightNow. The attacker takes the round and its flag
            // is set true.
            FightNow = false;
            TeamWinningFlag[FightRound] = true;
            TeamWinningName[FightRound] = BattleGroundLogic.TeamName.Attacker.ToString();
            string winner = string.Empty;
            if (!TeamWinningFlag[FightRound])
            {
                winner = " 防守方战胜进攻方！";
            }
            else
            {
                winner = " 进攻方战胜防守方！";
            }
            BattleMessages.Enqueue(BattleGroundLogic.TeamName.Message.ToString() + "$第 " + (FightRound + 1).ToString() + " 组战斗结束！！" + winner);

            BattleMessages.Enqueue("##########");
            Debug.LogError("=============================Fight Finished :     AAAAAAttacker   Win!!!!     ==========================");
            timeline = 0;
            FightFinish = true;
        }


        // If time runs out, the defender takes the round.
        if (timeline >= TimeLimit && !FightFinish && FightNow)
        {
            // This is skipped when an HP check already ended the round this frame, because those
            // checks clear FightNow and set FightFinish.
            FightNow = false;
            TeamWinningFlag[FightRound] = false;
            TeamWinningName[FightRound] = BattleGroundLogic.TeamName.Defenser.ToString();
            FightFinish = true;
            timeline = 0;
            string winner = string.Empty;
            if (!TeamWinningFlag[FightRound])
            {
                winner = " 防守方战胜进攻方！";
            }
            else
            {
                winner = " 进攻方战胜防守方！";
            }
            BattleMessages.Enqueue(BattleGroundLogic.TeamName.Message.ToString() + "$第 " + (FightRound + 1).ToString() + " 组战斗结束！！" + winner);

            BattleMessages.Enqueue("##########");
            Debug.LogError("=============================Fight Finished :     Time out!!  Defenser Win!!!!!!!!!!    =====================");
        }
        #endregion

        #region Prepare for Next Battle
        if (FightFinish == true)
        {
            // Moves to the next round. After round index 2, FightRound becomes 3 and BattleFinish
            // is handled further down in this same frame; otherwise FightStart opens the next
            // round on the next frame.
            FightFinish = false;
            FightRound++;
            if (FightRound == 3)
            {
                BattleNow = false;
                BattleFinish = true;
                Debug.LogError(">>>>>>>>>>>>>>>>>>>>>>>>>>>Battle Finished>>>>>>>>>>>>>>>>>>>>>>>>>>");
            }
            else
            {
                FightStart = true;
            }

            Debug.LogError("=============================Fight Finished==========================");
        }

        #endregion

        #region Battle Finished

        if (BattleFinish == true)
        {
            // Rebuilds TeamWinningName from the flags. Order matters next: CheckFinalWinner sets
            // FinalWinner, which CalcMarks reads, and only then is the result sent through the
            // UploadBattleData component on this GameObject.
            BattleFinish = false;
            for (int i = 0; i < 3; i++)
            {
                if (TeamWinningFlag[i] == true)
                    TeamWinningName[i] = BattleGroundLogic.TeamName.Attacker.ToString();
                else
                    TeamWinningName[i] = BattleGroundLogic.TeamName.Defenser.ToString();
            }
            CheckFinalWinner();

            CalcMarks();

            gameObject.GetComponent<UploadBattleData>().SendBattleData();
            string winner = string.Empty;
            // Any FinalWinner other than "Defenser" gets the second text.
            if (FinalWinner == BattleGroundLogic.TeamName.Defenser.ToString())
            {
                winner = " 防守方战胜进攻方！";
            }
            else
            {
                winner = " 进攻方战胜防守方！";
            }
            BattleMessages.Enqueue(BattleGroundLogic.TeamName.Message.ToString() + "$ 挑战结束！！" + winner);
            Debug.LogError("FinalWinner : " + FinalWinner);

            UICanShowMessage = true;

        }
        #endregion
    }

    /// <summary>
    /// heroid is a position in HerosInfoList, not a HeroID value. It must be 0 to 75 and inside the
    /// list; otherwise 0 is returned. Example: with 10 heroes loaded, index 12 gives 0.
    /// </summary>
    public static int GetHeroFightForce(int heroid)
    {
        if (HerosInfoList.Count > 0 && heroid >= 0 && heroid < 76 && heroid < HerosInfoList.Count)
        {
            return HerosInfoList[heroid].FightForce;
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// Same bounds as GetHeroFightForce; out of range gives an empty string.
    /// </summary>
    public static string GetHeroIcon(int heroid)
    {
        if (HerosInfoList.Count > 0 && heroid >= 0 && heroid < 76 && heroid < HerosInfoList.Count)
        {
            return HerosInfoList[heroid].IconName;
        }
        else
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// Same bounds; returns HeroSymbol, or an empty string when out of range.
    /// </summary>
    public static string GetHeroSymbol(int heroid)
    {
        if (HerosInfoList.Count > 0 && heroid >= 0 && heroid < 76 && heroid < HerosInfoList.Count)
        {
            return HerosInfoList[heroid].HeroSymbol;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// The winner gets 30 and the loser -10, plus a term scaled by the gap g = defender ranking
    /// minus attacker ranking. The factors are 0.5 and -0.2 when g is at most 10 (negative g
    /// included), 0.8 and -0.3 when g is 11 to 20, and there is no term above 20. Both branches use
    /// the same limits. Example: the attacker wins with g = 15, so the attacker gets 30 + 12 = 42
    /// and the defender -10 - 4.5 = -14.5.
    /// </summary>
    public void CalcMarks()
    {
        float attackerPoints = 0f;
        float defenserPoints = 0f;
        if (FinalWinner == BattleGroundLogic.TeamName.Attacker.ToString())
        {
            attackerPoints = 30;
            defenserPoints = -10;
            if (TeamPVPLogic.DefenserTeam.PlayerRanking - TeamPVPLogic.AttackerTeam.PlayerRanking <= 10)
            {
                attackerPoints += 0.5f * (TeamPVPLogic.DefenserTeam.PlayerRanking - TeamPVPLogic.AttackerTeam.PlayerRanking);
                defenserPoints += -0.2f * (TeamPVPLogic.DefenserTeam.PlayerRanking - TeamPVPLogic.AttackerTeam.PlayerRanking);
            }
            else if (TeamPVPLogic.DefenserTeam.PlayerRanking - TeamPVPLogic.AttackerTeam.PlayerRanking <= 20)
            {
                attackerPoints += 0.8f * (TeamPVPLogic.DefenserTeam.PlayerRanking - TeamPVPLogic.AttackerTeam.PlayerRanking);
                defenserPoints += -0.3f * (TeamPVPLogic.DefenserTeam.PlayerRanking - TeamPVPLogic.AttackerTeam.PlayerRanking);
            }
            
        }
        else
        {
            defenserPoints = 30;
            attackerPoints = -10;
            if (TeamPVPLogic.AttackerTeam.PlayerRanking - TeamPVPLogic.DefenserTeam.PlayerRanking >= -10)
            {
                defenserPoints += 0.5f * (TeamPVPLogic.DefenserTeam.PlayerRanking - TeamPVPLogic.AttackerTeam.PlayerRanking);
                attackerPoints += -0.2f * (TeamPVPLogic.DefenserTeam.PlayerRanking - TeamPVPLogic.AttackerTeam.PlayerRanking);
            }
            else if (TeamPVPLogic.AttackerTeam.PlayerRanking - TeamPVPLogic.DefenserTeam.PlayerRanking >= -20)
            {
                defenserPoints += 0.8f * (TeamPVPLogic.DefenserTeam.PlayerRanking - TeamPVPLogic.AttackerTeam.PlayerRanking);
                attackerPoints += -0.3f * (TeamPVPLogic.DefenserTeam.PlayerRanking - TeamPVPLogic.AttackerTeam.PlayerRanking);
            }
        }
        // FloorToInt rounds toward negative infinity, so -14.5 becomes -15, not -14. Both the
        // running marks and the change fields are set.
        TeamPVPLogic.AttackerTeamMark += Mathf.FloorToInt(attackerPoints);
        TeamPVPLogic.AttackerMarkChanged = Mathf.FloorToInt(attackerPoints);
        TeamPVPLogic.DefenserTeamMark += Mathf.FloorToInt(defenserPoints);
        TeamPVPLogic.DefenserMarkChanged = Mathf.FloorToInt(defenserPoints);

    }

    /// <summary>
    /// Counts round wins from the three flags. The two counts add up to 3, so exactly one side
    /// reaches 2 and FinalWinner is always set. Example: flags true, false, true give attacker 2
    /// and defender 1. It also asks for the server time with MakeTimeStamp as the callback, and it
    /// always returns true.
    /// </summary>
    public bool CheckFinalWinner()
    {
        int defenser = 0, attacker = 0;
        for (int i = 0; i < 3; ++i)
        {
            if (TeamWinningFlag[i])
            {
                attacker++;
            }
            else
            {
                defenser++;
            }
        }
        if (attacker >= 2)
        {
            FinalWinner = BattleGroundLogic.TeamName.Attacker.ToString();
        }
        if (defenser >= 2)
        {
            FinalWinner = BattleGroundLogic.TeamName.Defenser.ToString();
        }
        NetWorkManager.getInstance().GetServiceTime(MakeTimeStamp);
        Debug.LogError("Defenser win : " + defenser + "|    Attacker win : " + attacker +
            "!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        Debug.LogError("Defenser 0 hero count : " + TeamPVPLogic.DefenserTeam.HeroesDataList[0].Count +
            "     Defenser 1 hero count : " + TeamPVPLogic.DefenserTeam.HeroesDataList[1].Count +
            "     Defenser 2 hero count : " + TeamPVPLogic.DefenserTeam.HeroesDataList[2].Count +
            "     Attacker 0 hero count : " + TeamPVPLogic.AttackerTeam.HeroesDataList[0].Count +
            "     Attacker 1 hero count : " + TeamPVPLogic.AttackerTeam.HeroesDataList[1].Count +
            "     Attacker 2 hero count : " + TeamPVPLogic.AttackerTeam.HeroesDataList[2].Count);
        Debug.LogError("Defenser 0 HP :" + TeamPVPLogic.DefenserTeam.TeamHP[0] +
            "     Defenser 1 HP :" + TeamPVPLogic.DefenserTeam.TeamHP[1] +
            "     Defenser 2 HP :" + TeamPVPLogic.DefenserTeam.TeamHP[2] +
            "     Attacker 0 HP :" + TeamPVPLogic.AttackerTeam.TeamHP[0] +
            "     Attacker 1 HP :" + TeamPVPLogic.AttackerTeam.TeamHP[1] +
            "     Attacker 2 HP :" + TeamPVPLogic.AttackerTeam.TeamHP[2]);

        return true;
    }

    /// <summary>
    /// Entry point for a new battle: attacker HP first, then Init for the defender, then
    /// BattleStart, which Update picks up on its next frame.
    /// </summary>
    public static void StartBattleClick()
    {
        TeamPVPLogic.CalcAttackerHPForce();
        Init();
        BattleStart = true;
    }

    /// <summary>
    /// Callback given to GetServiceTime; stores the time string in TimeStamp.
    /// </summary>
    private void MakeTimeStamp(string s)
    {
        TimeStamp = s;
        Debug.LogError("Battle TimeStamp : " + s);
    }


    private void BattleOperations()
    {
    }

    /// <summary>
    /// The ToString names serve as string values: "Defenser" and "Attacker" in TeamWinningName and
    /// FinalWinner, and "Message" as the BattleMessages prefix.
    /// </summary>
    public enum TeamName
    {
        Defenser = 0,
        Attacker = 1,
        Message =2,
    }
}
