/*
 * When the start button is pressed, this picks whichever of three hero selection lists is active
 * and refuses to start if that list holds no chosen heroes. If a challenge window is attached, it
 * fills that window with each team's formation counts and the combined fight force of teams two
 * and three, then decrements and saves the battleground index. It then rebuilds the attacker team
 * data from the active list's three rows and starts the battle. A coroutine waits for a winner
 * before swapping the select window for the battle window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BattleStartButton : MonoBehaviour 
{
    
    public Button button;

    public GameObject SelectWindow;

    public GameObject BattleWindow;

    public GameObject Challenge_Window;

    public HeroListControll heroListControll;
    public HeroListControll team1List;
    public HeroListControll team2List;
    public HeroListControll team3List;
    /// <summary>
    /// Yields one frame per pass until BattleGroundLogic sets a winner name, so the result window
    /// only appears once the battle has ended.
    /// </summary>
    public IEnumerator ShowBattleWindowUI()
    {
        while (BattleGroundLogic.FinalWinner == string.Empty)
        {
            yield return null;
        }

        Debug.Log( "Battle Over" );
        Debug.Log( BattleGroundLogic.FinalWinner );

        // The battle window is activated before Init is looked up, because GetComponentInChildren
        // without includeInactive skips components on inactive objects.
        BattleWindow.SetActive( true );
        SelectWindow.SetActive( false );

        BattleWindow.GetComponentInChildren<Battle_Window_TotalController>().Init();
     
    }

    public void BattleStart()
    {
        if (team1List == null || team2List == null || team3List == null)
        {
            // If any one reference is missing, all three lists are fetched again by child name
            // under this button's parent.
            team1List = transform.parent.FindChild("SelectWindow1").GetComponent<HeroListControll>();
            team2List = transform.parent.FindChild("SelectWindow2").GetComponent<HeroListControll>();
            team3List = transform.parent.FindChild("SelectWindow3").GetComponent<HeroListControll>();
        }
        // The checks run in order, so if several lists are active the last one wins (team3 over
        // team2 over team1). If none is active, heroListControll keeps its earlier or inspector
        // value.
        if( team1List.gameObject.activeInHierarchy)
        {
            heroListControll = team1List;
        }
        if( team2List.gameObject.activeInHierarchy)
        {
            heroListControll = team2List;
        }
        if( team3List.gameObject.activeInHierarchy)
        {
            heroListControll = team3List;
        }
        // For example, rows holding 0, 1 and 0 heroes sum to 1 and pass. Three empty rows show a
        // tip and return before any state is changed.
        if( heroListControll.chosenHeroList_1.Count+heroListControll.chosenHeroList_2.Count+heroListControll.chosenHeroList_3.Count<1)
        {
            TipBox.AddInfo( "出战人数不足" );
            return;
        }
        if(Challenge_Window)
        {
            //记录三个上阵名将的数量
            int[] teamnum1 = new int[3];
            int[] teamnum2 = new int[3];
            int[] teamnum3 = new int[3];
            teamnum1[0] = team1List.chosenHeroList_1.Count;
            teamnum1[1] = team1List.chosenHeroList_2.Count;
            teamnum1[2] = team1List.chosenHeroList_3.Count;
            teamnum2[0] = team2List.chosenHeroList_1.Count;
            teamnum2[1] = team2List.chosenHeroList_2.Count;
            teamnum2[2] = team2List.chosenHeroList_3.Count;
            teamnum3[0] = team3List.chosenHeroList_1.Count;
            teamnum3[1] = team3List.chosenHeroList_2.Count;
            teamnum3[2] = team3List.chosenHeroList_3.Count;
            //累计第二、三队上阵名将的战力总和
            int fightforece2 = 0;
            int fightforece3 = 0;
            // Team 1 is only counted for the formation text and is left out of this sum. For
            // example, team forces of 300 and 450 give the text "750".
            for (int i = 0; i < team2List.chosenHeroList_1.Count; i++)
            {
                fightforece2 += BattleGroundLogic.GetHeroFightForce(Convert.ToInt32(team2List.chosenHeroList_1[i]));
            }
            for (int i = 0; i < team2List.chosenHeroList_2.Count; i++)
            {
                fightforece2 += BattleGroundLogic.GetHeroFightForce(Convert.ToInt32(team2List.chosenHeroList_2[i]));
            }
            for (int i = 0; i < team2List.chosenHeroList_3.Count; i++)
            {
                fightforece2 += BattleGroundLogic.GetHeroFightForce(Convert.ToInt32(team2List.chosenHeroList_3[i]));
            }
            for (int i = 0; i < team3List.chosenHeroList_1.Count; i++)
            {
                fightforece3 += BattleGroundLogic.GetHeroFightForce(Convert.ToInt32(team3List.chosenHeroList_1[i]));
            }
            for (int i = 0; i < team3List.chosenHeroList_2.Count; i++)
            {
                fightforece3 += BattleGroundLogic.GetHeroFightForce(Convert.ToInt32(team3List.chosenHeroList_2[i]));
            }
            for (int i = 0; i < team3List.chosenHeroList_3.Count; i++)
            {
                fightforece3 += BattleGroundLogic.GetHeroFightForce(Convert.ToInt32(team3List.chosenHeroList_3[i]));
            }
            //将总战力传入战斗关卡窗口的数据
            Challenge_Window.GetComponent<DALMELIN_Challege_Window>().PlayerBattleValue.text = (fightforece2+fightforece3).ToString();
            Challenge_Window.GetComponent<DALMELIN_Challege_Window>().formationTextControl.UpdateText(teamnum1,teamnum2,teamnum3);
            Challenge_Window.GetComponent<DALMELIN_Challege_Window>().addButtonGround.nowBattleGround--;
            // The decremented index is persisted, so it survives a restart.
            PlayerPrefs.SetInt("nowBattleGround", Challenge_Window.GetComponent<DALMELIN_Challege_Window>().addButtonGround.nowBattleGround);
        }

        // Starting is skipped while the battle window is already visible.
        if ( BattleWindow &&!BattleWindow.activeInHierarchy && heroListControll)
        {
            // Earlier attacker data is cleared first. Each row's index (0, 1 or 2) is then passed
            // with every hero id converted to int.
            TeamPVPLogic.RestartAttackerTeamDataList();
            for (int i=0;i<heroListControll.chosenHeroList_1.Count;i++) {
                TeamPVPLogic.MakeAttackerTeamData(0,Convert.ToInt32(heroListControll.chosenHeroList_1[i]));
            }
            for (int i=0;i<heroListControll.chosenHeroList_2.Count;i++) {
                TeamPVPLogic.MakeAttackerTeamData(1,Convert.ToInt32(heroListControll.chosenHeroList_2[i]));
            }
            for (int i=0;i<heroListControll.chosenHeroList_3.Count;i++) {
                TeamPVPLogic.MakeAttackerTeamData(2,Convert.ToInt32(heroListControll.chosenHeroList_3[i]));
            }
            BattleGroundLogic.StartBattleClick();

            Debug.Log("BattleStart");
            StartCoroutine(ShowBattleWindowUI());
        }
    }
}
