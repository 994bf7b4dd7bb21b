/*
 * Clears every team selection in one step. Reset reloads the attacker team data, empties the three
 * chosen-hero lists of heroListControll and sets its hero count to zero. It then unmarks every
 * hero entry under each of the three lists, and asks the lists active in the hierarchy to refresh
 * all their entries.
 */
using UnityEngine;

public class ResetButton : MonoBehaviour {

    public HeroList heroList1;
    public HeroList heroList2;
    public HeroList heroList3;
    public HeroListControll heroListControll;
	void Start () {
	
	}

    public void Reset()
    {
        TeamPVPLogic.ReloadAttackerTeam();
        heroListControll.chosenHeroList_1.Clear();
        heroListControll.chosenHeroList_2.Clear();
        heroListControll.chosenHeroList_3.Clear();
        heroListControll.NowHeroes = 0;

        // Every child of each list must carry a HeroChooseButton. Inactive lists are unmarked too,
        // so they already show the cleared state when opened.
        for (int i = 0; i < heroList1.transform.childCount; i++)
        {
            HeroChooseButton heroChooseButton = heroList1.transform.GetChild(i).GetComponent<HeroChooseButton>();
            heroChooseButton.haveBeenChosen = false;
            heroChooseButton.UpdateUI();
                
        }

        for (int i = 0; i < heroList2.transform.childCount; i++)
        {
            HeroChooseButton heroChooseButton = heroList2.transform.GetChild(i).GetComponent<HeroChooseButton>();
            heroChooseButton.haveBeenChosen = false;
            heroChooseButton.UpdateUI();
        }

        for (int i = 0; i < heroList3.transform.childCount; i++)
        {
            HeroChooseButton heroChooseButton = heroList3.transform.GetChild(i).GetComponent<HeroChooseButton>();
            heroChooseButton.haveBeenChosen = false;
            heroChooseButton.UpdateUI();
        }

        if(heroList1.gameObject.activeInHierarchy)
            heroList1.RefleshAllHeroLab();
        if (heroList2.gameObject.activeInHierarchy)
            heroList2.RefleshAllHeroLab();
        if (heroList3.gameObject.activeInHierarchy)
            heroList3.RefleshAllHeroLab();
    }

	void Update () {
	
	}
}
