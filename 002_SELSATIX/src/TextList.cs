/*
 * Rewrites three team summary labels every frame from heroListControll's chosen lists. Each label
 * shows its team's member count and summed fight force, or turns empty when that list is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextList : MonoBehaviour {

    public Text text1;
    public Text text2;
    public Text text3;

    public HeroListControll heroListControll;

    private int Force1;
    private int Force2;
    private int Force3;
	
	void Start () {
	
	}
	
	
	void Update () {
        // The sums are fields rather than locals, so they must restart from zero each frame or
        // they would keep growing.
        Force1 = 0;
        Force2 = 0;
        Force3 = 0;

        // With no controller assigned, the labels keep whatever text they last had.
        if (heroListControll)
        {
            if (heroListControll.chosenHeroList_1.Count > 0)
            {
                for (int i = 0; i < heroListControll.chosenHeroList_1.Count; i++)
                {
                    // Each entry goes through Convert.ToInt32 before the fight force lookup. For
                    // example, two entries with forces 120 and 80 give a count of 2 and a force of
                    // 200.
                    Force1 = Force1 + BattleGroundLogic.GetHeroFightForce(System.Convert.ToInt32(heroListControll.chosenHeroList_1[i]));
                }

                text1.text = "队伍一的人数：  " + heroListControll.chosenHeroList_1.Count.ToString() + "  队伍一的战斗力：  " +  Force1.ToString();
            }
            else
            {
                text1.text = string.Empty;
            }

            if (heroListControll.chosenHeroList_2.Count > 0)
            {
                for (int i = 0; i < heroListControll.chosenHeroList_2.Count; i++)
                {
                    Force2 = Force2 + BattleGroundLogic.GetHeroFightForce(System.Convert.ToInt32(heroListControll.chosenHeroList_2[i]));
                }

                text2.text = "队伍二的人数：  " + heroListControll.chosenHeroList_2.Count.ToString() + "  队伍二的战斗力：  " + Force2.ToString();
            }
            else
            {
                text2.text = string.Empty;
            }
            if (heroListControll.chosenHeroList_3.Count > 0)
            {
                for (int i = 0; i < heroListControll.chosenHeroList_3.Count; i++)
                {
                    Force3 = Force3 + BattleGroundLogic.GetHeroFightForce(System.Convert.ToInt32(heroListControll.chosenHeroList_3[i]));
                }

                text3.text = "队伍三的人数：  " + heroListControll.chosenHeroList_3.Count.ToString() + "  队伍三的战斗力：  " + Force3.ToString();
            }
            else
            {
                text3.text = string.Empty;
            }
        }

        


	}
}
