/*
 * Plays back a precomputed battle as a scrolling text log, with HP sliders for three attacker
 * teams on the left and three defender teams on the right. Init copies team sizes, HP and fight
 * force from TeamPVPLogic, resets the UI and starts the BattleStart1 coroutine. That coroutine
 * drains the BattleGroundLogic.BattleMessages queue one entry at a time. Each entry either prints
 * a line, moves HP updates on to the next team pair, or prints a line and sets one team's current
 * HP. Update rewrites every label and slider from the fields each frame, and once the queue is
 * empty BattleEnd puts the buttons into their finished state.
 */
using SELSATIX.U3D.Utilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Battle_Window_TotalController : MonoBehaviour
{
    /// <summary>
    /// Fixed display names set in Init and pushed to the labels by UpdateUIValue.
    /// </summary>
    public string LPlayerName;
    public string RPlayerName;

    /// <summary>
    /// Sum of the side's three team fight-force values, computed in Init.
    /// </summary>
    public int LBattleValue;
    public int RBattleValue;

    /// <summary>
    /// Init fills these with the number of entries in each team's HeroesDataList.
    /// </summary>
    public int LTeam1Level;
    public int LTeam2Level;
    public int LTeam3Level;
    public int RTeam1Level;
    public int RTeam2Level;
    public int RTeam3Level;


    /// <summary>
    /// Maximum HP per team from TeamShowHP, used both as the upper clamp and as the divisor of the
    /// percent.
    /// </summary>
    public int LTeam1Blood;
    public int LTeam2Blood;
    public int LTeam3Blood;
    public int RTeam1Blood;
    public int RTeam2Blood;
    public int RTeam3Blood;

    /// <summary>
    /// Current HP per team, set absolutely from message amounts and clamped to 0..max;
    /// CheckAliveTeam decides winners from these.
    /// </summary>
    public int LTeam1NowBlood;
    public int LTeam2NowBlood;
    public int LTeam3NowBlood;
    public int RTeam1NowBlood;
    public int RTeam2NowBlood;
    public int RTeam3NowBlood;


    /// <summary>
    /// Selects which team pair (1, 2 or 3) HP entries apply to; it starts at 1 and rises by one per
    /// separator entry, and any value above 3 matches no switch case, so later HP entries change
    /// nothing.
    /// </summary>
    private int BloodControll = 1;
    /// <summary>
    /// Current HP divided by maximum HP, in 0..1; Init resets these to 1, and UpdateUIValue writes
    /// them to the sliders.
    /// </summary>
    public float LTeam1BloodPercent;
    public float LTeam2BloodPercent;
    public float LTeam3BloodPercent;
    public float RTeam1BloodPercent;
    public float RTeam2BloodPercent;
    public float RTeam3BloodPercent;

    public int LTeam1BattleValue;
    public int LTeam2BattleValue;
    public int LTeam3BattleValue;
    public int RTeam1BattleValue;
    public int RTeam2BattleValue;
    public int RTeam3BattleValue;


    public Text LPlayerNameObject;
    public Text RPlayerNameObject;

    public Text LBattleValueObject;
    public Text RBattleValueObject;

    public Text LTeam1LevelObject;
    public Text LTeam2LevelObject;
    public Text LTeam3LevelObject;
    public Text RTeam1LevelObject;
    public Text RTeam2LevelObject;
    public Text RTeam3LevelObject;

    public Text LTeam1BattleValueObject;
    public Text LTeam2BattleValueObject;
    public Text LTeam3BattleValueObject;
    public Text RTeam1BattleValueObject;
    public Text RTeam2BattleValueObject;
    public Text RTeam3BattleValueObject;


    /// <summary>
    /// Per-team widgets whose flags and colour mark the winner and loser of each pairing; Init
    /// clears them and CheckAliveTeam sets them.
    /// </summary>
    public TeamColorChange L_Team1;
    public TeamColorChange L_Team2;
    public TeamColorChange L_Team3;

    public TeamColorChange R_Team1;
    public TeamColorChange R_Team2;
    public TeamColorChange R_Team3;

    public Slider LTeam1HpSlider;
    public Slider LTeam2HpSlider;
    public Slider LTeam3HpSlider;
    public Slider RTeam1HpSlider;
    public Slider RTeam2HpSlider;
    public Slider RTeam3HpSlider;

    public float longInterval;
    /// <summary>
    /// Seconds waited after each normal battle line; Init overwrites the inspector value with 0.2.
    /// </summary>
    public float shortInterval;

    public float maxBattleTime;




    /// <summary>
    /// Prefab with a Text component, cloned once per log line under battleTextSpawnParent.
    /// </summary>
    public GameObject battleTextPrefab;
    public Transform battleTextSpawnParent;

    public GameObject WinWindow;
    public GameObject BattleWindow;


    public Button AddSpeedButton;
    public Button ShowResultButton;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Resets all state from TeamPVPLogic so the window can be reused for a new battle, then starts
    /// playback. Each side needs at least three entries in HeroesDataList, TeamShowHP and
    /// TeamFightForce, because indices 0 to 2 are read directly.
    /// </summary>
    public void Init()
    {


        // Display names for the two sides: attacking player on the left, defending player on the
        // right.
        LPlayerName = "攻击玩家";
        RPlayerName = "防守玩家";

        LTeam1Level = TeamPVPLogic.AttackerTeam.HeroesDataList[0].Count;
        LTeam2Level = TeamPVPLogic.AttackerTeam.HeroesDataList[1].Count;
        LTeam3Level = TeamPVPLogic.AttackerTeam.HeroesDataList[2].Count;
        RTeam1Level = TeamPVPLogic.DefenserTeam.HeroesDataList[0].Count;
        RTeam2Level = TeamPVPLogic.DefenserTeam.HeroesDataList[1].Count;
        RTeam3Level = TeamPVPLogic.DefenserTeam.HeroesDataList[2].Count;

        LTeam1Blood = TeamPVPLogic.AttackerTeam.TeamShowHP[0];
        LTeam2Blood = TeamPVPLogic.AttackerTeam.TeamShowHP[1];
        LTeam3Blood = TeamPVPLogic.AttackerTeam.TeamShowHP[2];
        RTeam1Blood = TeamPVPLogic.DefenserTeam.TeamShowHP[0];
        RTeam2Blood = TeamPVPLogic.DefenserTeam.TeamShowHP[1];
        RTeam3Blood = TeamPVPLogic.DefenserTeam.TeamShowHP[2];

        LTeam1BattleValue = TeamPVPLogic.AttackerTeam.TeamFightForce[0];
        LTeam2BattleValue = TeamPVPLogic.AttackerTeam.TeamFightForce[1];
        LTeam3BattleValue = TeamPVPLogic.AttackerTeam.TeamFightForce[2];
        RTeam1BattleValue = TeamPVPLogic.DefenserTeam.TeamFightForce[0];
        RTeam2BattleValue = TeamPVPLogic.DefenserTeam.TeamFightForce[1];
        RTeam3BattleValue = TeamPVPLogic.DefenserTeam.TeamFightForce[2];

        // Example: team fight forces 100, 200 and 300 give LBattleValue 600.
        LBattleValue = LTeam1BattleValue + LTeam2BattleValue + LTeam3BattleValue;
        RBattleValue = RTeam1BattleValue + RTeam2BattleValue + RTeam3BattleValue;

        


        // Every team starts at full HP, which is why all percents below start at 1.
        LTeam1NowBlood = LTeam1Blood;
        LTeam2NowBlood = LTeam2Blood;
        LTeam3NowBlood = LTeam3Blood;
        RTeam1NowBlood = RTeam1Blood;
        RTeam2NowBlood = RTeam2Blood;
        RTeam3NowBlood = RTeam3Blood;

        LTeam1BloodPercent = 1;
        LTeam2BloodPercent = 1;
        LTeam3BloodPercent = 1;
        RTeam1BloodPercent = 1;
        RTeam2BloodPercent = 1;
        RTeam3BloodPercent = 1;

        // Reset so a replayed battle again starts applying HP to team pair 1.
        BloodControll = 1;

        if (battleTextSpawnParent.childCount > 0)
        {
            // Destroy is deferred until the end of the frame, so childCount stays the same during
            // this loop and every old log line is scheduled for removal.
            for (int j = 0; j < battleTextSpawnParent.childCount; j++)
            {
                //Destroy
                Destroy(battleTextSpawnParent.GetChild(j).gameObject);
            }
        }

        shortInterval = 0.2f;

        // Clears the flags and colour left from a previous battle.
        L_Team1.LoseFlag.SetActive(false);
        L_Team1.WinFlag.SetActive(false);
        L_Team1.ChangeColor(false);

        L_Team2.LoseFlag.SetActive(false);
        L_Team2.WinFlag.SetActive(false);
        L_Team2.ChangeColor(false);

        L_Team3.LoseFlag.SetActive(false);
        L_Team3.WinFlag.SetActive(false);
        L_Team3.ChangeColor(false);

        R_Team1.LoseFlag.SetActive(false);
        R_Team1.WinFlag.SetActive(false);
        R_Team1.ChangeColor(false);

        R_Team2.LoseFlag.SetActive(false);
        R_Team2.WinFlag.SetActive(false);
        R_Team2.ChangeColor(false);

        R_Team3.LoseFlag.SetActive(false);
        R_Team3.WinFlag.SetActive(false);
        R_Team3.ChangeColor(false);

        // Reinitialises the speed and result button components before playback starts.
        AddSpeedButton.gameObject.GetComponent<BattleUI_AddSpeedButton>().Init();
        ShowResultButton.gameObject.GetComponent<BattleUI_DisplayResultButton>().Init();


        // Shows the new values at once instead of waiting for the next Update.
        UpdateUIValue();
        // Started last, so every field the coroutine reads is already set.
        StartCoroutine(BattleStart1());
    }


    /// <summary>
    /// Consumes the message queue until it is empty, then calls BattleEnd once. Entries are split
    /// on '$'; only normal battle lines yield, so header and separator entries are handled back to
    /// back within the same frame.
    /// </summary>
    public IEnumerator BattleStart1()
    {
        string[] battleText = new string[4];


        // isBattleEnd is checked before every Peek, so Peek and Dequeue never run on an empty
        // queue.
        while (!isBattleEnd())
        {
            // Flags reflect HP set by earlier entries, before the current entry is applied; after
            // the last entry the loop exits with no further check.
            CheckAliveTeam();

            // Entries containing the name of TeamName.Message are header lines: field 1 is printed
            // and no HP changes.
            if (BattleGroundLogic.BattleMessages.Peek().Contains(BattleGroundLogic.TeamName.Message.ToString()))
            {
                //显示对阵双方
                string text = BattleGroundLogic.BattleMessages.Dequeue();
                string[] subStr = text.Split('$');

                CreateBattleMessage(subStr[1]);
               
            }
            else if (BattleGroundLogic.BattleMessages.Peek() == "##########")
            {
                BattleGroundLogic.BattleMessages.Dequeue();
                // Separator entry: later HP entries go to the next pair, e.g. after two separators
                // BloodControll is 3 and the third teams are updated.
                BloodControll++;
                
            }
            else
            {
                //显示正常战斗文本
                battleText = BattleGroundLogic.BattleMessages.Dequeue().Split('$');

                string battleText_MainText = battleText[1];

                string AddorSub = battleText[2];
                string ammount = battleText[3];
                CreateBattleMessage(battleText_MainText);

                // Codes 1 and 4 both set the right team of the current pair, codes 2 and 3 the
                // left team; any other code only prints the line.
                if (AddorSub == "1")
                {
                    switch (BloodControll)
                    {
                        case 1:
                                // The amount is the new absolute HP, not a change. Example with
                                // max 1000: amount 250 gives 250 and percent 0.25, amount -40
                                // gives 0, amount 1200 gives 1000 and percent 1.
                                RTeam1NowBlood = int.Parse(ammount);
                            if(RTeam1NowBlood < 0)
                            {
                                RTeam1NowBlood = 0;
                            }
                            else if(RTeam1NowBlood > RTeam1Blood)
                            {
                                RTeam1NowBlood = RTeam1Blood;
                            }
                            // Both operands are cast to float so the result is a fraction; integer
                            // division would give 0 for anything below full HP.
                            RTeam1BloodPercent=(float)RTeam1NowBlood/(float)RTeam1Blood;

                            // Set now and again every frame by Update from the same percent field.
                            RTeam1HpSlider.value = RTeam1BloodPercent;
                            break;
                        case 2:
                            RTeam2NowBlood = int.Parse(ammount);
                            if (RTeam2NowBlood < 0)
                            {
                                RTeam2NowBlood = 0;
                            }
                            else if (RTeam2NowBlood > RTeam2Blood)
                            {
                                RTeam2NowBlood = RTeam2Blood;
                            }
                            RTeam2BloodPercent = (float)RTeam2NowBlood / (float)RTeam2Blood;
                            RTeam2HpSlider.value = RTeam2BloodPercent;
                            break;
                        case 3:
                            RTeam3NowBlood = int.Parse(ammount);
                            if (RTeam3NowBlood < 0)
                            {
                                RTeam3NowBlood = 0;
                            }
                            else if (RTeam3NowBlood > RTeam3Blood)
                            {
                                RTeam3NowBlood = RTeam3Blood;
                            }

                            RTeam3BloodPercent = (float)RTeam3NowBlood / (float)RTeam3Blood;
                            RTeam3HpSlider.value = RTeam3BloodPercent;
                            break;
                    }

                }
                else if (AddorSub == "2")
                {
                    switch (BloodControll)
                    {
                        case 1:
                            // Same parse, clamp and ratio as on the right side, applied to left
                            // team 1.
                            LTeam1NowBlood = int.Parse(ammount);
                            if (LTeam1NowBlood < 0)
                            {
                                LTeam1NowBlood = 0;
                            }
                            else if (LTeam1NowBlood > LTeam1Blood)
                            {
                                LTeam1NowBlood = LTeam1Blood;
                            }
                            LTeam1BloodPercent = (float)LTeam1NowBlood / (float)LTeam1Blood;


                            LTeam1HpSlider.value = LTeam1BloodPercent;
                            break;
                        case 2:
                            LTeam2NowBlood = int.Parse(ammount);
                            if (LTeam2NowBlood < 0)
                            {
                                LTeam2NowBlood = 0;
                            }
                            else if (LTeam2NowBlood > LTeam2Blood)
                            {
                                LTeam2NowBlood = LTeam2Blood;
                            }
                            LTeam2BloodPercent = (float)LTeam2NowBlood / (float)LTeam2Blood;


                            LTeam2HpSlider.value = LTeam2BloodPercent;
                            break;
                        case 3:
                            LTeam3NowBlood = int.Parse(ammount);
                            if (LTeam3NowBlood < 0)
                            {
                                LTeam3NowBlood = 0;
                            }
                            else if (LTeam3NowBlood > LTeam3Blood)
                            {
                                LTeam3NowBlood = LTeam3Blood;
                            }

                            LTeam3BloodPercent = (float)LTeam3NowBlood / (float)LTeam3Blood;


                            LTeam3HpSlider.value = LTeam3BloodPercent;
                            break;
                    }
                }
                else if (AddorSub == "3")
                {
                    switch (BloodControll)
                    {
                        case 1:
                            LTeam1NowBlood = int.Parse(ammount);
                            if (LTeam1NowBlood < 0)
                            {
                                LTeam1NowBlood = 0;
                            }
                            else if (LTeam1NowBlood > LTeam1Blood)
                            {
                                LTeam1NowBlood = LTeam1Blood;
                            }

                            LTeam1BloodPercent = (float)LTeam1NowBlood / (float)LTeam1Blood;

                            LTeam1HpSlider.value = LTeam1BloodPercent;
                            break;
                        case 2:
                            LTeam2NowBlood = int.Parse(ammount);
                            if (LTeam2NowBlood < 0)
                            {
                                LTeam2NowBlood = 0;
                            }
                            else if (LTeam2NowBlood > LTeam2Blood)
                            {
                                LTeam2NowBlood = LTeam2Blood;
                            }

                            LTeam2BloodPercent = (float)LTeam2NowBlood / (float)LTeam2Blood;


                            LTeam2HpSlider.value = LTeam2BloodPercent;
                            break;
                        case 3:
                            LTeam3NowBlood = int.Parse(ammount);
                            if (LTeam3NowBlood < 0)
                            {
                                LTeam3NowBlood = 0;
                            }
                            else if (LTeam3NowBlood > LTeam3Blood)
                            {
                                LTeam3NowBlood = LTeam3Blood;
                            }

                            LTeam3BloodPercent = (float)LTeam3NowBlood / (float)LTeam3Blood;


                            LTeam3HpSlider.value = LTeam3BloodPercent;
                            break;
                    }
                }
                else if (AddorSub == "4")
                {
                    switch (BloodControll)
                    {
                        case 1:

                            RTeam1NowBlood = int.Parse(ammount);
                            if (RTeam1NowBlood < 0)
                            {
                                RTeam1NowBlood = 0;
                            }
                            else if (RTeam1NowBlood > RTeam1Blood)
                            {
                                RTeam1NowBlood = RTeam1Blood;
                            }

                            RTeam1BloodPercent = (float)RTeam1NowBlood / (float)RTeam1Blood;
                            RTeam1HpSlider.value = RTeam1BloodPercent;
                            break;
                        case 2:
                            RTeam2NowBlood = int.Parse(ammount);
                            if (RTeam2NowBlood < 0)
                            {
                                RTeam2NowBlood = 0;
                            }
                            else if (RTeam2NowBlood > RTeam2Blood)
                            {
                                RTeam2NowBlood = RTeam2Blood;
                            }

                            RTeam2BloodPercent = (float)RTeam2NowBlood / (float)RTeam2Blood;
                            RTeam2HpSlider.value = RTeam2BloodPercent;
                            break;
                        case 3:
                            RTeam3NowBlood = int.Parse(ammount);
                            if (RTeam3NowBlood < 0)
                            {
                                RTeam3NowBlood = 0;
                            }
                            else if (RTeam3NowBlood > RTeam3Blood)
                            {
                                RTeam3NowBlood = RTeam3Blood;
                            }
                            RTeam3BloodPercent = (float)RTeam3NowBlood / (float)RTeam3Blood;
                            RTeam3HpSlider.value = RTeam3BloodPercent;
                            break;
                    }
                }
                // Only normal lines wait; at 0.2 s, 50 normal lines take at least 10 seconds.
                yield return new WaitForSeconds(shortInterval);
            }
        }
        
        BattleEnd();
    }

    /// <summary>
    /// Compares FinalWinner with the exact string "Attacker"; any other value, including null,
    /// takes the second branch.
    /// </summary>
    public void BattleEnd()
    {
        Debug.Log("FinalWinner is  " + BattleGroundLogic.FinalWinner);
        if (BattleGroundLogic.FinalWinner == "Attacker")
        {
            // When WinWindow is unassigned this branch does nothing, and the buttons keep their
            // in-battle state.
            if(WinWindow)
            {

                WinWindow.SetActive(true);
                // Shows the win window, filled with the list returned by its own TestList.
                WinWindow.GetComponent<JW_Win_BattleWin>().Win_Show(WinWindow.GetComponent<JW_Win_BattleWin>().TestList());
                var BattleSpeedBtnDding = AddSpeedButton.gameObject.GetComponent<BattleUI_AddSpeedButton>();
                // State 3 with the label meaning "return" makes the speed button act as the exit,
                // and it is made clickable again.
                BattleSpeedBtnDding.state = 3;
                BattleSpeedBtnDding.text.text = "返回";


                AddSpeedButton.interactable = true;
                var DBtn = ShowResultButton.gameObject.GetComponent<BattleUI_DisplayResultButton>();
                // The result button is re-enabled only in the attacker branch.
                ShowResultButton.interactable = true;
                DBtn.enabled = true;

            }
            
        }
        else
        {
            // In this branch only the speed button switches to its return state.
            var BattleSpeedBtnDding = AddSpeedButton.gameObject.GetComponent<BattleUI_AddSpeedButton>();
            BattleSpeedBtnDding.state = 3;
            BattleSpeedBtnDding.text.text = "返回";
            AddSpeedButton.interactable = true;

        }
    }
    



    /// <summary>
    /// True exactly when the queue is empty; each false result also writes a log line, so one line
    /// is logged per processed entry.
    /// </summary>
    public bool isBattleEnd()
    {
        if (BattleGroundLogic.BattleMessages.Count < 1)
        {
            return true;
        }
        Debug.Log("BattleNotEnd");
        return false;
    }


    /// <summary>
    /// A side loses a pairing when its HP is below 1 while the opponent has more than 1. Example:
    /// left 0, right 5 marks the left team lost and the right won; left 0, right 1 matches neither
    /// rule. Flags are only switched on here; Init clears them.
    /// </summary>
    public void CheckAliveTeam()
    {
        if (LTeam1NowBlood < 1 && RTeam1NowBlood > 1)
        {
            L_Team1.ChangeColor(true);
            L_Team1.LoseFlag.SetActive(true);
            R_Team1.WinFlag.SetActive(true);
        }
        if (LTeam2NowBlood < 1 && RTeam2NowBlood > 1)
        {
            L_Team2.ChangeColor(true);
            L_Team2.LoseFlag.SetActive(true);
            R_Team2.WinFlag.SetActive(true);
        }
        if (LTeam3NowBlood < 1 && RTeam3NowBlood > 1)
        {
            L_Team3.ChangeColor(true);
            L_Team3.LoseFlag.SetActive(true);
            R_Team3.WinFlag.SetActive(true);
        }


        // Mirror of the rules above, with the right team losing.
        if (LTeam1NowBlood > 1 && RTeam1NowBlood < 1)
        {
            R_Team1.ChangeColor(true);
            R_Team1.LoseFlag.SetActive(true);
            L_Team1.WinFlag.SetActive(true);
        }
        if (LTeam2NowBlood > 1 && RTeam2NowBlood < 1)
        {
            R_Team2.ChangeColor(true);
            R_Team2.LoseFlag.SetActive(true);
            L_Team2.WinFlag.SetActive(true);
        }
        if (LTeam3NowBlood > 1 && RTeam3NowBlood < 1)
        {
            R_Team3.ChangeColor(true);
            R_Team3.LoseFlag.SetActive(true);
            L_Team3.WinFlag.SetActive(true);
        }
    }

    public void CreateBattleMessage(string text)
    {
        // The clone is created at the parent's world position and rotation, not yet parented.
        GameObject obj1 = Instantiate(battleTextPrefab, battleTextSpawnParent.position, battleTextSpawnParent.rotation) as GameObject;

        obj1.GetComponent<Text>().text = text;

        obj1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        // Assigning transform.parent keeps the world position, rotation and scale, which changes
        // localScale to make up for the parent's scale; the next line resets it to 1 so the text
        // shows at prefab size. The new line also becomes the parent's last child.
        obj1.transform.parent = battleTextSpawnParent;
        obj1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Copies every field to its UI element; since Update calls it each frame, any field change
    /// shows on the next frame.
    /// </summary>
    public void UpdateUIValue()
    {
        LPlayerNameObject.text = LPlayerName;
        RPlayerNameObject.text = RPlayerName;

        LBattleValueObject.text = LBattleValue.ToString();
        RBattleValueObject.text = RBattleValue.ToString();


        LTeam1LevelObject.text = LTeam1Level.ToString();
        LTeam2LevelObject.text = LTeam2Level.ToString();
        LTeam3LevelObject.text = LTeam3Level.ToString();
        RTeam1LevelObject.text = RTeam1Level.ToString();
        RTeam2LevelObject.text = RTeam2Level.ToString();
        RTeam3LevelObject.text = RTeam3Level.ToString();

        LTeam1BattleValueObject.text = LTeam1BattleValue.ToString();
        LTeam2BattleValueObject.text = LTeam2BattleValue.ToString();
        LTeam3BattleValueObject.text = LTeam3BattleValue.ToString();
        RTeam1BattleValueObject.text = RTeam1BattleValue.ToString();
        RTeam2BattleValueObject.text = RTeam2BattleValue.ToString();
        RTeam3BattleValueObject.text = RTeam3BattleValue.ToString();


        

        // Percent fields go straight to the slider values.
        LTeam1HpSlider.value = LTeam1BloodPercent;
        LTeam2HpSlider.value = LTeam2BloodPercent;
        LTeam3HpSlider.value = LTeam3BloodPercent;
        RTeam1HpSlider.value = RTeam1BloodPercent;
        RTeam2HpSlider.value = RTeam2BloodPercent;
        RTeam3HpSlider.value = RTeam3BloodPercent;
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps labels and sliders in step with the fields changed by the coroutine.
        UpdateUIValue();
        
    }
}
