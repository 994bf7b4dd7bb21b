/*
 * Marks one hero entry as chosen or not for a team list. HeroInfoInit reads the localized name and
 * the fight force from BattleGroundLogic.HerosInfoList at index heroNum. HeroChoose asks heroList
 * to add or remove the hero, and it flips haveBeenChosen and the chosenStatus marker only when
 * that call returns true.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using UnityEngine.UI;

public class DALMELIN_BattleWindowHeroLab : MonoBehaviour {

	public bool haveBeenChosen;
	public GameObject chosenStatus;
	public HeroListControll heroList;
	/// <summary>
	/// Nothing here assigns it, so every add and remove call passes 0.
	/// </summary>
	private int ListNum;
	public int heroNum;
    public string hero_Name;
    public int hero_battleValue;
    public DALMELIN_BattleWindowHeroLab()
    {
    
    }

    public void HeroInfoInit()
    {
        hero_Name = SELSATIX.U3D.Utilities.NLocalize.Text(BattleGroundLogic.HerosInfoList[heroNum].HeroName);
        hero_battleValue = BattleGroundLogic.HerosInfoList[heroNum].FightForce;
    }

	void Awake () {
	
	}
	
	void Start () {
	
	}

	public void HeroChoose ()
	{
		if (haveBeenChosen) 
		{
			if (heroList.RemoveHeroFromList (ListNum, heroNum)) 
			{
				haveBeenChosen = false;
				chosenStatus.SetActive(false);
			} 
			else 
			{
				Debug.Log ("RemoveError:Null");
			}
		} 
		else 
		{
			if (heroList.AddHeroToList (ListNum, heroNum)) 
			{
				haveBeenChosen = true;
				chosenStatus.SetActive(true);
			} 
			else 
			{
				Debug.Log ("AddError:Full");
			}
		}
	}

	public void UpdateUI()
	{
		if (haveBeenChosen) {
			chosenStatus.SetActive (true);
		}
		else {
			chosenStatus.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
