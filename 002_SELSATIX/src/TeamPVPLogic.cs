/*
 * Holds the shared team state for a battle of three team slots and runs the battle as a fixed-step
 * simulation. Static TeamData objects for the attacker and the defender hold hero lists, attack
 * intervals and HP/force totals for slots 0 to 2, and the defender has two extra line-ups, D1 and
 * D2. Builders fill the lists from random picks, hero indices, symbols or a serialized defender
 * record, and the Calc methods then derive the totals. Update raises
 * BattleGroundLogic.StartCalcBattle when CanGetTeamData is set. While BattleNow and FightNow hold,
 * it calls AutoRunBattle 300 times per frame, and HeroAttack queues HP values, times and colored
 * log lines into BattleGroundLogic.
 */
using UnityEngine;
using System;

using static SELSATIX.U3D.Frame.NFrame;
using SELSATIX.U3D.Utilities;
using LitJson;


public class TeamPVPLogic : MonoBehaviour
{
    /// <summary>
    /// Closes each rich-text color tag opened by the fontstr_ prefixes below.
    /// </summary>
    private const string fontstr_tail = "</color>";

    /// <summary>
    /// DownloadBattleData reads this when requesting a battle record and overwrites it after the
    /// record is applied.
    /// </summary>
    public static string DefenserID;

    /// <summary>
    /// Values start at 1. HeroAttack writes the value between the first two '$' of each BloodValue
    /// entry, so "$3$250" is a defender hit that leaves the attacker slot at 250.
    /// </summary>
    public enum HeroAction { AttackerBlood=1, AttackerBackBlood, DefenserBlood, DefenserBackBlood };

    private const string fontstr_attacker = "<color=#4F6128>";
    private const string fontstr_defenser = "<color=#0000FF>";

    private const string fontstr_blood = "<color=#FF0000>";
    private const string fontstr_backblood = "<color=#00B050>";
    private const string fontstr_skill = "<color=#0F7DFF>";


    /// <summary>
    /// Get_Hero_Skill_info sets this when the hero table is ready. Update consumes it, so one
    /// signal starts one battle calculation.
    /// </summary>
    public static bool CanGetTeamData=false;


    /// <summary>
    /// Counts heroes placed through MakeAttackerTeamData(int, int), which refuses more at 18.
    /// RestartAttackerTeamDataList and ReloadAttackerTeam reset it.
    /// </summary>
    public static int AllCanPlaceHeroCount = 0;

    public static TeamData AttackerTeam = new TeamData();

    public static TeamData DefenserTeam = new TeamData();

    /// <summary>
    /// UploadBattleData copies this into the attacker half of the uploaded record.
    /// </summary>
    public static int AttackerTeamMark=0;
    public static int AttackerMarkChanged = 0;

    /// <summary>
    /// Filled from the defender record in _MakeDefenserTeamData and copied back into the uploaded
    /// record.
    /// </summary>
    public static int DefenserTeamMark = 0; 
    public static int DefenserMarkChanged=0;

    /// <summary>
    /// SkyTowerLogic.TakeDefenserData sets this before _MakeDefenserTeamData parses it.
    /// UploadBattleData sends it as the defender half of the battle record.
    /// </summary>
    public static AttackerData TheDefenserData = new AttackerData();

    public float BattleTime;

    float s;
	// Use this for initialization
	void Start () {

        s = Time.time;
	}

    public static void ClearAttackerTeamDataList()
    {
        for (int i = 0; i < 3;i++ )
        {
            DefenserTeam.HeroesDataList[i].Clear();
            DefenserTeam.HeroAttckCDTimeListArray[i].Clear();
        }
    }

    /// <summary>
    /// Empties the attacker's three hero and interval lists and zeroes their totals. It also resets
    /// the placement counter, so MakeAttackerTeamData can place 18 heroes again.
    /// </summary>
    public static void RestartAttackerTeamDataList()
    {
        AllCanPlaceHeroCount = 0;
        for (int i = 0; i < 3; i++)
        {
            AttackerTeam.HeroesDataList[i].Clear();
            AttackerTeam.HeroAttckCDTimeListArray[i].Clear();

            AttackerTeam.TeamHP[i] = 0;
            AttackerTeam.TeamForce[i] = 0;
            AttackerTeam.TeamShowHP[i] = 0;
            AttackerTeam.TeamFightForce[i] = 0;
        }
    }

    /// <summary>
    /// Resets all three defender line-ups. _MakeDefenserTeamData calls it first, so reparsing a
    /// record does not append to old entries.
    /// </summary>
    public static  void RestartDefenserTeamDataList()
    {
        for (int i = 0; i < 3; i++)
        {
            DefenserTeam.HeroesDataList[i].Clear();
            DefenserTeam.HeroAttckCDTimeListArray[i].Clear();

            DefenserTeam.TeamHP[i] = 0;
            DefenserTeam.TeamForce[i] = 0;
            DefenserTeam.TeamShowHP[i] = 0;
            DefenserTeam.TeamFightForce[i] = 0;

            DefenserTeam.HeroesDataListD1[i].Clear();
            DefenserTeam.HeroAttckCDTimeListArrayD1[i].Clear();

            DefenserTeam.TeamHPD1[i] = 0;
            DefenserTeam.TeamForceD1[i] = 0;
            DefenserTeam.TeamShowHPD1[i] = 0;
            DefenserTeam.TeamFightForceD1[i] = 0;

            DefenserTeam.HeroesDataListD2[i].Clear();
            DefenserTeam.HeroAttckCDTimeListArrayD2[i].Clear();

            DefenserTeam.TeamHPD2[i] = 0;
            DefenserTeam.TeamForceD2[i] = 0;
            DefenserTeam.TeamShowHPD2[i] = 0;
            DefenserTeam.TeamFightForceD2[i] = 0;
        }
    }
    /// <summary>
    /// Unlike RestartAttackerTeamDataList, this leaves the totals in place. CalcAttackerHPForce
    /// must run again before the totals match the lists.
    /// </summary>
    public static void ReloadAttackerTeam()
    {
        
        AllCanPlaceHeroCount = 0;
        for (int i = 0; i < 3; i++)
        {
            AttackerTeam.HeroesDataList[i].Clear();
            AttackerTeam.HeroAttckCDTimeListArray[i].Clear();
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (CanGetTeamData)
        {
             CanGetTeamData = false;

             BattleGroundLogic.StartCalcBattle = true;
        }

        if (BattleGroundLogic.BattleNow&&BattleGroundLogic.FightNow)
        {
            // The clock restarts at zero only on the first simulated frame after StartCalcBattle
            // is raised.
            if (BattleGroundLogic.StartCalcBattle)
            {
                BattleGroundLogic.StartCalcBattle = false;
                BattleGroundLogic.timeline = 0.0f;
            }
            // 300 ticks of 0.01 advance the battle clock by 3.0 per frame, so 60 seconds of battle
            // time take 20 frames.
            for (int i = 0; i < 300; i++)
            {
                AutoRunBattle();
            }
        }
	}



    /// <summary>
    /// Tick
    /// </summary>
    public void AutoRunBattle()
    { 
        // Adding 0.01 and then rounding to two decimals keeps float drift from building up, so
        // timeline*100 stays on whole ticks for the modulo test below. For example, 1.2999998 plus
        // 0.01 rounds to 1.31.
        BattleGroundLogic.timeline = Mathf.Round((BattleGroundLogic.timeline + 0.01f) * 100f) / 100f;

        if (BattleGroundLogic.BattleNow)
        {
            if (BattleGroundLogic.FightNow)
            {
                // Attacks resolve only while both sides' HP in the current slot is zero or more.
                // Once either side drops below zero, no further hits land in that slot, though the
                // clock keeps moving.
                if ((AttackerTeam.TeamHP[BattleGroundLogic.FightRound] >= 0) && (DefenserTeam.TeamHP[BattleGroundLogic.FightRound] >= 0))
            {
                // Defenders act first within a tick. An attacker hero firing on the same tick
                // still lands, even if the defenders just took the attacker's HP below zero,
                // because HP is checked only above.
                for (int a = 0; a < DefenserTeam.HeroAttckCDTimeListArray[BattleGroundLogic.FightRound].Count; a++)
                {
                    // A hero fires when the clock in hundredths is an exact multiple of its
                    // interval in hundredths. For example, an interval of 4.0 fires at 400 and
                    // 800. The clock is kept on whole hundredths, and an interval under
                    // 0.01 truncates to 0 and throws a divide-by-zero.
                    if (Mathf.RoundToInt(BattleGroundLogic.timeline * 100) % (int)(DefenserTeam.HeroAttckCDTimeListArray[BattleGroundLogic.FightRound][a] * 100) == 0
                        && BattleGroundLogic.timeline > 0.05f)
                    {
                        // HeroAttack runs before the HP changes below, so it computes the logged
                        // post-hit values itself from the current totals.
                        HeroAttack(false, DefenserTeam.HeroesDataList[BattleGroundLogic.FightRound][a].Force, DefenserTeam.HeroesDataList[BattleGroundLogic.FightRound][a].BackHealth, BattleGroundLogic.FightRound, DefenserTeam.HeroesDataList[BattleGroundLogic.FightRound][a].HeroShowName);
                        // The hero's BackHealth heals its own side's slot, and its Force is taken
                        // from the other side's slot.
                        DefenserTeam.TeamHP[BattleGroundLogic.FightRound] += DefenserTeam.HeroesDataList[BattleGroundLogic.FightRound][a].BackHealth;
                        AttackerTeam.TeamHP[BattleGroundLogic.FightRound] -= DefenserTeam.HeroesDataList[BattleGroundLogic.FightRound][a].Force;
                    }
                }

                for (int a = 0; a < AttackerTeam.HeroAttckCDTimeListArray[BattleGroundLogic.FightRound].Count; a++)
                {
                    // Uses the same firing rule as the defender loop above, checked after all
                    // defender attacks of this tick.
                    if (Mathf.RoundToInt(BattleGroundLogic.timeline * 100) % (int)(AttackerTeam.HeroAttckCDTimeListArray[BattleGroundLogic.FightRound][a] * 100) == 0
                        && BattleGroundLogic.timeline > 0.05f)
                    {
                        HeroAttack(true, AttackerTeam.HeroesDataList[BattleGroundLogic.FightRound][a].Force, AttackerTeam.HeroesDataList[BattleGroundLogic.FightRound][a].BackHealth, BattleGroundLogic.FightRound, AttackerTeam.HeroesDataList[BattleGroundLogic.FightRound][a].HeroShowName);
                        AttackerTeam.TeamHP[BattleGroundLogic.FightRound] += AttackerTeam.HeroesDataList[BattleGroundLogic.FightRound][a].BackHealth;
                        DefenserTeam.TeamHP[BattleGroundLogic.FightRound] -= AttackerTeam.HeroesDataList[BattleGroundLogic.FightRound][a].Force;
                    }
                 }

                
            }
            }
        
        }
    }

    /// <summary>
    /// The Random.Range call uses the float overload, so seed lies in [3, 9.1] and truncates to 3–9
    /// heroes per slot. Heroes are appended to whatever the lists already hold.
    /// </summary>
    public void MakeAttackerTeamData()
    {
        for (int i = 0; i < 3; i++)
        {
           float seed=UnityEngine.Random.Range(3, 9.1f);
           for (int j = 0; j < (int)seed; j++)
           {
                // herodot lies in [0, 76.1] and truncates to an index of 0 to 76, so HerosInfoList
                // needs 77 entries to cover the top draw.
                float herodot = UnityEngine.Random.Range(0.0f, 76.1f);
                HeroData hd = BattleGroundLogic.HerosInfoList[(int)herodot];
               AttackerTeam.HeroesDataList[i].Add(hd);
               AttackerTeam.HeroAttckCDTimeListArray[i].Add(10.0f / hd.AttackCDTime);
           }
        }
    }

    /// <summary>
    /// team_HeroIDs holds three line-ups separated by '$', and m = 0, 1 and 2 fill the main, D1 and
    /// D2 lists. Within a line-up, '|' separates three slots and ';' separates nine 1-based IDs,
    /// with 0 for an empty slot; "5;0;…" puts HerosInfoList[4] in slot 0. Fewer than three
    /// line-ups, slots or IDs throws IndexOutOfRangeException.
    /// </summary>
    public static void _MakeDefenserTeamData()
    {
        RestartDefenserTeamDataList();

        string [] ss=TheDefenserData.team_HeroIDs.Split('$');
        for (int m = 0; m < 3; m++)
        { 
        string [] s1=ss[m].Split('|');

        for (int i = 0; i < 3; i++)
        {
            string [] s2 = s1[i].Split(';');
            for (int j = 0; j < 9; j++)
            {
                if (m == 0)
                {
                    int hid = int.Parse(s2[j]);
                    if (hid > 0)
                    {
                        HeroData hd = BattleGroundLogic.HerosInfoList[hid - 1];
                        DefenserTeam.HeroesDataList[i].Add(hd);
                        DefenserTeam.HeroAttckCDTimeListArray[i].Add(10.0f / hd.AttackCDTime);
                    }
                }

                if (m == 1)
                {
                    int hid = int.Parse(s2[j]);
                    if (hid > 0)
                    {
                        HeroData hd = BattleGroundLogic.HerosInfoList[hid - 1];
                        DefenserTeam.HeroesDataListD1[i].Add(hd);
                        DefenserTeam.HeroAttckCDTimeListArrayD1[i].Add(10.0f / hd.AttackCDTime);
                    }
                }

                if (m == 2)
                {
                    int hid = int.Parse(s2[j]);
                    if (hid > 0)
                    {
                        HeroData hd = BattleGroundLogic.HerosInfoList[hid - 1];
                        DefenserTeam.HeroesDataListD2[i].Add(hd);
                        DefenserTeam.HeroAttckCDTimeListArrayD2[i].Add(10.0f / hd.AttackCDTime);
                    }
                }
            }
          }
        }

        // Ranking and mark come from the same defender record as the heroes.
        DefenserTeam.PlayerRanking = TheDefenserData.attackerRanking;

        DefenserTeamMark = TheDefenserData.attackerMark;
        // Recomputes the totals of all three line-ups from the lists just filled.
        CalcDefenserHPForce();
    }

    /// <summary>
    /// Fills the main, D1 and D2 line-ups with 3 to 9 random heroes per slot from indices 0 to 75.
    /// The draw is in [0, 75.4] and truncated. Totals are not recomputed here.
    /// </summary>
    public static void MakeDefenserTeamData()
    {
        RestartDefenserTeamDataList();
        for (int i = 0; i < 3; i++)
        {
            float seed = UnityEngine.Random.Range(3, 9.1f);
            for (int j = 0; j < (int)seed; j++)
            {
                float herodot = UnityEngine.Random.Range(0.0f, 75.4f);
                HeroData hd = BattleGroundLogic.HerosInfoList[(int)herodot];
                DefenserTeam.HeroesDataList[i].Add(hd);
                DefenserTeam.HeroAttckCDTimeListArray[i].Add(10.0f / hd.AttackCDTime);
            }
        }

        for (int i = 0; i < 3; i++)
        {
            float seed = UnityEngine.Random.Range(3, 9.1f);
            for (int j = 0; j < (int)seed; j++)
            {
                float herodot = UnityEngine.Random.Range(0.0f, 75.4f);
                HeroData hd = BattleGroundLogic.HerosInfoList[(int)herodot];
                DefenserTeam.HeroesDataListD1[i].Add(hd);
                DefenserTeam.HeroAttckCDTimeListArrayD1[i].Add(10.0f / hd.AttackCDTime);
            }
        }

        for (int i = 0; i < 3; i++)
        {
            float seed = UnityEngine.Random.Range(3, 9.1f);
            for (int j = 0; j < (int)seed; j++)
            {
                float herodot = UnityEngine.Random.Range(0.0f, 75.4f);
                HeroData hd = BattleGroundLogic.HerosInfoList[(int)herodot];
                DefenserTeam.HeroesDataListD2[i].Add(hd);
                DefenserTeam.HeroAttckCDTimeListArrayD2[i].Add(10.0f / hd.AttackCDTime);
            }
        }
    }

    /// <summary>
    /// Takes the first hero whose HeroSymbol matches. i is incremented before the test, so HeroID
    /// is stored 1-based here: the first entry gets 1, unlike the 0-based index stored by
    /// MakeAttackerTeamData(int, int). With no match, nothing is added and false is returned.
    /// AllCanPlaceHeroCount does not change either way.
    /// </summary>
    public static bool MakeAttackerTeamDataBySymbol(int teamno, string Symbol)
    {
        int i=0;
        foreach (var hd in BattleGroundLogic.HerosInfoList)
        {
            i++;
            if (Symbol == hd.HeroSymbol)
            {
                hd.HeroID = i;
                AttackerTeam.HeroesDataList[teamno].Add(hd);
                AttackerTeam.HeroAttckCDTimeListArray[teamno].Add(10.0f / hd.AttackCDTime);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false, adding nothing, for slots of 3 or more, hero indices of 76 or more, or once
    /// 18 heroes are placed. Callers must pass non-negative slot and hero values.
    /// </summary>
    public static bool MakeAttackerTeamData(int teamno, int heroid)
    {
        if ((teamno < 3) && (heroid < 76)&& (AllCanPlaceHeroCount < 18))
        {
            HeroData hd = BattleGroundLogic.HerosInfoList[heroid];
            hd.HeroID = heroid;
            AttackerTeam.HeroesDataList[teamno].Add(hd);
            AttackerTeam.HeroAttckCDTimeListArray[teamno].Add(10.0f / hd.AttackCDTime);
            AllCanPlaceHeroCount += 1;

            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds each slot's totals from its hero list. HP and Force are summed, TeamShowHP starts
    /// equal to HP, and TeamFightForce is HP plus Force. Heroes (HP 100, Force 20) and (80, 30)
    /// give HP 180, Force 50 and fight force 230.
    /// </summary>
    public static void CalcAttackerHPForce()
    {
        for (int i = 0; i < 3; i++)
        {
            AttackerTeam.TeamHP[i] = 0;
            AttackerTeam.TeamForce[i] = 0;
            AttackerTeam.TeamFightForce[i] = 0;
            AttackerTeam.TeamShowHP[i] = 0;
        }

        for (int i = 0; i < 3; i++)
        {
            foreach (HeroData hd in AttackerTeam.HeroesDataList[i])
            {
                AttackerTeam.TeamHP[i] += hd.HP;
                AttackerTeam.TeamForce[i] += hd.Force;
            }
            AttackerTeam.TeamShowHP[i] = AttackerTeam.TeamHP[i];
        }

        //attackerfightforce
        for (int i = 0; i < 3; i++)
        {
            // These use += on values zeroed at the top, so rerunning the method does not
            // accumulate.
            AttackerTeam.TeamFightForce[i] += AttackerTeam.TeamHP[i];
            AttackerTeam.TeamFightForce[i] += AttackerTeam.TeamForce[i];
        }
    }

    /// <summary>
    /// Applies the sums of CalcAttackerHPForce to the main, D1 and D2 line-ups in turn.
    /// </summary>
    public static void CalcDefenserHPForce()
    {
        for (int i = 0; i < 3; i++)
        {
            DefenserTeam.TeamHP[i] = 0;
            DefenserTeam.TeamForce[i] = 0;
            DefenserTeam.TeamFightForce[i] = 0;
            DefenserTeam.TeamShowHP[i] = 0;
        }

        for (int i = 0; i < 3; i++)
        {
            foreach (HeroData hd in DefenserTeam.HeroesDataList[i])
            {
                DefenserTeam.TeamHP[i] += hd.HP;
                DefenserTeam.TeamForce[i] += hd.Force;
            }
            DefenserTeam.TeamShowHP[i] = DefenserTeam.TeamHP[i];
        }

        //DefenserTeam.FightForce
        for (int i = 0; i < 3; i++)
        {
            DefenserTeam.TeamFightForce[i] += DefenserTeam.TeamHP[i];
            DefenserTeam.TeamFightForce[i] += DefenserTeam.TeamForce[i];
        }

        for (int i = 0; i < 3; i++)
        {
            DefenserTeam.TeamHPD1[i] = 0;
            DefenserTeam.TeamForceD1[i] = 0;
            DefenserTeam.TeamFightForceD1[i] = 0;
            DefenserTeam.TeamShowHPD1[i] = 0;
        }

        for (int i = 0; i < 3; i++)
        {
            foreach (HeroData hd in DefenserTeam.HeroesDataListD1[i])
            {
                DefenserTeam.TeamHPD1[i] += hd.HP;
                DefenserTeam.TeamForceD1[i] += hd.Force;
            }
            DefenserTeam.TeamShowHPD1[i] = DefenserTeam.TeamHPD1[i];
        }

        //DefenserTeam.FightForce
        for (int i = 0; i < 3; i++)
        {
            DefenserTeam.TeamFightForceD1[i] += DefenserTeam.TeamHPD1[i];
            DefenserTeam.TeamFightForceD1[i] += DefenserTeam.TeamForceD1[i];
        }

        for (int i = 0; i < 3; i++)
        {
            DefenserTeam.TeamHPD2[i] = 0;
            DefenserTeam.TeamForceD2[i] = 0;
            DefenserTeam.TeamFightForceD2[i] = 0;
            DefenserTeam.TeamShowHPD2[i] = 0;
        }

        for (int i = 0; i < 3; i++)
        {
            foreach (HeroData hd in DefenserTeam.HeroesDataListD2[i])
            {
                DefenserTeam.TeamHPD2[i] += hd.HP;
                DefenserTeam.TeamForceD2[i] += hd.Force;
            }
            DefenserTeam.TeamShowHPD2[i] = DefenserTeam.TeamHPD2[i];
        }

        //DefenserTeam.FightForce
        for (int i = 0; i < 3; i++)
        {
            DefenserTeam.TeamFightForceD2[i] += DefenserTeam.TeamHPD2[i];
            DefenserTeam.TeamFightForceD2[i] += DefenserTeam.TeamForceD2[i];
        }
    }

    /// <summary>
    /// Any matrixid is stored as given. A slot of 3 or more returns false and changes nothing.
    /// </summary>
    public static bool SetupAttackerFightMatrixID(int teamno, int matrixid)
    {
        if (teamno < 3)
        {
            AttackerTeam.FightMatrixID[teamno] = matrixid;
            return true;
        }
        return false;
    }

    /// <summary>
    /// AorD true means an attacker hero hit the defender. Each event queues three items in step: a
    /// BloodValue string "$type$hp", the clock truncated to whole seconds in BloodTime, and a
    /// BattleMessages line of team name, '$', and the time to two decimals. The HP written is the
    /// target's total minus force, or the own side's total plus the heal.
    /// </summary>
    private void HeroAttack(bool AorD, int force, int hel, int teamno, string heroshowname)
    {
        string attackmsg = string.Empty;
        if(AorD)
        {
            int HPType = (int)HeroAction.AttackerBlood;
            // A defender slot at HP 500 hit with force 40 gives "$1$460".
            string BloodStr = "$"+HPType.ToString()+"$" + (DefenserTeam.TeamHP[teamno] - force).ToString();
            BattleGroundLogic.BloodValue.Enqueue(BloodStr);

            float BloodTime = BattleGroundLogic.timeline;
            // The cast truncates, so a hit at 12.87 is queued with time 12.
            BattleGroundLogic.BloodTime.Enqueue((int)BloodTime);

            attackmsg = BattleGroundLogic.TeamName.Attacker.ToString()+
                "$" + string.Format("{0:0.00}", BloodTime) 
                + " 秒： "
                +fontstr_attacker+ "攻击方:" + heroshowname + " "
                +fontstr_tail
                +fontstr_skill+"  伤害 "
                +fontstr_tail
                +fontstr_defenser+"  防守方  "
                +fontstr_tail
                +fontstr_blood+force.ToString()
                +fontstr_tail
                + "  滴血"
                +BloodStr;


            BattleGroundLogic.BattleMessages.Enqueue(attackmsg);

            // A heal entry and its message are added only when the hero's BackHealth is positive.
            if (hel > 0)
            {
                int HPTypeB = (int)HeroAction.AttackerBackBlood;
                string BloodStrB = "$" + HPTypeB.ToString() +"$"+(AttackerTeam.TeamHP[teamno] + hel).ToString();
                BattleGroundLogic.BloodValue.Enqueue(BloodStrB);

                float BloodTimeB = BattleGroundLogic.timeline;
                BattleGroundLogic.BloodTime.Enqueue((int)BloodTimeB);

                // The heal line prints BloodTime, which equals BloodTimeB because both read the
                // same clock value.
                attackmsg = BattleGroundLogic.TeamName.Attacker.ToString() +
                    "$" + string.Format("{0:0.00}", BloodTime) + " 秒： "
                    +fontstr_attacker+"攻击方:" + heroshowname + " "
                    +fontstr_tail
                    +fontstr_skill+"  回血 "
                    +fontstr_tail
                    +fontstr_blood+ hel.ToString()
                    +fontstr_tail 
                    + "  滴血"
                    + BloodStrB;

                BattleGroundLogic.BattleMessages.Enqueue(attackmsg);
            }

            
        }
        else //defenser attack
        {
            int HPType = (int)HeroAction.DefenserBlood;
            string BloodStr = "$"+HPType.ToString()+"$" + (AttackerTeam.TeamHP[teamno] - force).ToString();
            BattleGroundLogic.BloodValue.Enqueue(BloodStr);

            float BloodTime = BattleGroundLogic.timeline;
            BattleGroundLogic.BloodTime.Enqueue((int)BloodTime);

            attackmsg = BattleGroundLogic.TeamName.Defenser.ToString()+
                "$" + string.Format("{0:0.00}", BloodTime) + 
                " 秒： "                
                +fontstr_defenser+"防守方:" + heroshowname + " "
                +fontstr_tail
                +fontstr_skill+ "  伤害 "
                +fontstr_tail
                +fontstr_attacker+"  攻击方  "
                +fontstr_tail
                +fontstr_blood+force.ToString()
                +fontstr_tail
                + "  滴血"
                +BloodStr;

            BattleGroundLogic.BattleMessages.Enqueue(attackmsg);

            if (hel > 0)
            {
                int HPTypeB = (int)HeroAction.DefenserBackBlood;
                // Reports the defender's own slot total after the heal is added, matching what
                // AutoRunBattle applies next.
                string BloodStrB = "$"+HPTypeB.ToString() +"$"+ (DefenserTeam.TeamHP[teamno] + hel).ToString();
                BattleGroundLogic.BloodValue.Enqueue(BloodStrB);

                float BloodTimeB = BattleGroundLogic.timeline;
                BattleGroundLogic.BloodTime.Enqueue((int)BloodTimeB);


                attackmsg = BattleGroundLogic.TeamName.Defenser.ToString()+ "$" + string.Format("{0:0.00}", BloodTime) + 
                    " 秒： "+
                    fontstr_defenser+"防守方:" + heroshowname+"  " 
                    +fontstr_tail
                    +"<color=#0F7DFF>  回血 "
                    +fontstr_tail
                    +fontstr_blood+ hel.ToString()
                    +fontstr_tail
                    + "  滴血"
                    + BloodStrB;

                BattleGroundLogic.BattleMessages.Enqueue(attackmsg);
            }
        }
    }
}
