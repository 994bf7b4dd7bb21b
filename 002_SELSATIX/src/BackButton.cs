/*
 * Leaves the hero selection window and refreshes the challenge window's summary. Back hides
 * UI_Select_Window and shows Challenge_Window. It counts the heroes in each team's three chosen
 * lists and adds up the fight force of the team 2 and team 3 heroes. It then writes that total and
 * the per-team counts into the challenge window's text controls.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {

    public GameObject UI_Select_Window;
    public GameObject Challenge_Window;

    public HeroListControll team1List;
    public HeroListControll team2List;
    public HeroListControll team3List;

	public void Back()
    {
        if (UI_Select_Window)
        {
            UI_Select_Window.SetActive(false);
            Challenge_Window.SetActive(true);

            if (UI_Select_Window.activeInHierarchy)
            {
                UI_Select_Window.SetActive(false);
                Challenge_Window.SetActive(true);
            }

            if (Challenge_Window)
            {
                int[] team1Num = new int[3];
                int[] team2Num = new int[3];
                int[] team3Num = new int[3];

                // If any team reference is unassigned, all three are looked up again by the
                // sibling names SelectWindow1 to SelectWindow3 under this object's parent.
                if (!team1List || !team2List ||!team3List)
                {
                    team1List = transform.parent.FindChild("SelectWindow1").GetComponent<HeroListControll>();
                    team2List = transform.parent.FindChild("SelectWindow2").GetComponent<HeroListControll>();
                    team3List = transform.parent.FindChild("SelectWindow3").GetComponent<HeroListControll>();
                }
            
                // Each teamNNum array holds the sizes of that team's chosen lists 1, 2 and 3, and
                // is passed to UpdateText in that order.
                team1Num[0] = team1List.chosenHeroList_1.Count;
                team1Num[1] = team1List.chosenHeroList_2.Count;
                team1Num[2] = team1List.chosenHeroList_3.Count;

                team2Num[0] = team2List.chosenHeroList_1.Count;
                team2Num[1] = team2List.chosenHeroList_2.Count;
                team2Num[2] = team2List.chosenHeroList_3.Count;

                team3Num[0] = team3List.chosenHeroList_1.Count;
                team3Num[1] = team3List.chosenHeroList_2.Count;
                team3Num[2] = team3List.chosenHeroList_3.Count;

                int count1 = 0;
                int count2 = 0;

                // Only teams 2 and 3 add to the shown battle value; team 1 adds only to the
                // counts. Each list entry is converted to an int before its fight force is looked
                // up. For example, team 2 heroes worth 100 and 200 plus one team 3 hero worth 50
                // show 350.
                for (int i = 0; i < team2List.chosenHeroList_1.Count; i++)
                {
                    count1 += BattleGroundLogic.GetHeroFightForce(System.Convert.ToInt32(team2List.chosenHeroList_1[i]));
                }
                for (int i = 0; i < team2List.chosenHeroList_2.Count; i++)
                {
                    count1 += BattleGroundLogic.GetHeroFightForce(System.Convert.ToInt32(team2List.chosenHeroList_2[i]));
                }
                for (int i = 0; i < team2List.chosenHeroList_3.Count; i++)
                {
                    count1 += BattleGroundLogic.GetHeroFightForce(System.Convert.ToInt32(team2List.chosenHeroList_3[i]));
                }

                for (int i = 0; i < team3List.chosenHeroList_1.Count; i++)
                {
                    count2 += BattleGroundLogic.GetHeroFightForce(System.Convert.ToInt32(team3List.chosenHeroList_1[i]));
                }
                for (int i = 0; i < team3List.chosenHeroList_2.Count; i++)
                {
                    count2 += BattleGroundLogic.GetHeroFightForce(System.Convert.ToInt32(team3List.chosenHeroList_2[i]));
                }
                for (int i = 0; i < team3List.chosenHeroList_3.Count; i++)
                {
                    count2 += BattleGroundLogic.GetHeroFightForce(System.Convert.ToInt32(team3List.chosenHeroList_3[i]));
                }

                Challenge_Window.GetComponent<DALMELIN_Challege_Window>().PlayerBattleValue.text = (count1 + count2).ToString();
                Challenge_Window.GetComponent<DALMELIN_Challege_Window>().formationTextControl.UpdateText(team1Num, team2Num, team3Num);
            }
            
        }
        Debug.Log("Back");
	}
}
