/*
 * Rebuilds the hero entries under this object for one team of either side. ShowWindow destroys the
 * current children, then reads TeamPVPLogic.AttackerTeam for attack 0 or DefenserTeam for attack
 * 1. It clones HeroLab once per hero in that team's list and fills in its HeroChooseButton, icon
 * and count text. heroList.HeroSort runs after either side is built; any other attack value only
 * logs.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using System;
using UnityEngine.UI;
public class DALMELIN_BattleWindow_CreateHeroList : MonoBehaviour
{

    public GameObject HeroLab;
    public HeroList heroList;
    public DALMELIN_BattleWindow_CreateHeroList()
    {

    }

    public void ShowWindow(int attack, int teamNum)
    {

        // Destroy is deferred to the end of the frame, so the old children still sit under this
        // transform, and still count in childCount, while the new entries are added and sorted.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject.Destroy(transform.GetChild(i).gameObject);
        }

        if (attack == 0)
        {
            for (int i = TeamPVPLogic.AttackerTeam.HeroesDataList[teamNum].Count, m = 0; m < i; m++)
            {
                GameObject go = Instantiate(HeroLab, this.transform.position, Quaternion.identity) as GameObject;

                // Assigning parent directly keeps the clone's world transform, so the local scale
                // is reset to one afterwards.
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;

                HeroChooseButton heroChooseButton = go.GetComponent<HeroChooseButton>();
                heroChooseButton.heroNum = TeamPVPLogic.AttackerTeam.HeroesDataList[teamNum][m].HeroID;
                heroChooseButton.hero_battleValue = TeamPVPLogic.AttackerTeam.HeroesDataList[teamNum][m].FightForce;

                // The icon name is looked up from the hero ID and then used as a key into the
                // sprite atlas.
                string iconName = BattleGroundLogic.GetHeroIcon(heroChooseButton.heroNum);
                go.transform.FindChild("HeroIcon").GetComponent<Image>().sprite = NAtlasManager.Atlas[iconName];

                heroChooseButton.HeroInfoInit();
                go.GetComponent<textHeroNum>().HeroInfoInit();
            }
            heroList.HeroSort();
        }
        else if (attack == 1)
        {
            for (int m = TeamPVPLogic.DefenserTeam.HeroesDataList[teamNum].Count, i = 0; i < m; i++)
            {
                GameObject go = Instantiate(HeroLab, this.transform.position, Quaternion.identity) as GameObject;

                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;

                HeroChooseButton heroChooseButton = go.GetComponent<HeroChooseButton>();
                heroChooseButton.heroNum = TeamPVPLogic.DefenserTeam.HeroesDataList[teamNum][i].HeroID;
                heroChooseButton.hero_battleValue = TeamPVPLogic.DefenserTeam.HeroesDataList[teamNum][i].FightForce;

                string iconName = BattleGroundLogic.GetHeroIcon(heroChooseButton.heroNum);
                go.transform.FindChild("HeroIcon").GetComponent<Image>().sprite = NAtlasManager.Atlas[iconName];

                heroChooseButton.HeroInfoInit();
                go.GetComponent<textHeroNum>().HeroInfoInit();
            }
            heroList.HeroSort();
            // Only the defender branch reactivates every child afterwards, and that includes old
            // children still waiting to be destroyed.
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            Debug.Log("Error");
            return;
        } 
    }
}
