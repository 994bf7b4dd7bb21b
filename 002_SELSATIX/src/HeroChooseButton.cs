/*
 * Toggles one hero card in or out of one of three selection lists held by HeroListControll. Awake
 * takes the list number from the name of the card's third ancestor, HeroInfoInit caches the hero's
 * localized name and fight force from BattleGroundLogic.HerosInfoList, and HeroChoose adds or
 * removes heroNum, showing chosenStatus only when the controller accepts the change.
 */
using SELSATIX.U3D.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class HeroChooseButton : MonoBehaviour
{
    public bool haveBeenChosen;
    public GameObject chosenStatus;
    public HeroListControll heroList;
    public int ListNum;
    public int heroNum;

    public string hero_Name;
    public int hero_battleValue;


    public void HeroInfoInit()
    {
        // heroNum indexes HerosInfoList directly, so it must be a valid index there.
        hero_Name = NLocalize.Text(BattleGroundLogic.HerosInfoList[this.heroNum].HeroName);
        hero_battleValue = BattleGroundLogic.HerosInfoList[this.heroNum].FightForce;
    }

    private void Awake()
    {
        if (transform.parent)
        {
         
            // If the great-grandparent's name matches none of the three windows, ListNum keeps its
            // serialized value.
            if (transform.parent.parent.parent.gameObject.name == "SelectSubWindow1")
            {
                ListNum = 1;
            }
            else if (transform.parent.parent.parent.gameObject.name == "SelectSubWindow2")
            {
                ListNum = 2;
            }
            else if (transform.parent.parent.parent.gameObject.name == "SelectSubWindow3")
            {
                ListNum = 3;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void HeroChoose()
    {
        

        // When the controller rejects the change, haveBeenChosen and the marker stay as they were;
        // only a log line records it.
        if (haveBeenChosen)
        {
            if (heroList.RemoveHeroFromList(ListNum, heroNum))
            {
                haveBeenChosen = false;
                chosenStatus.SetActive(false);
            }
            else
            {
                Debug.Log("RemoveError:Null");

            }


        }
        else
        {
            if(heroList.AddHeroToList(ListNum , heroNum))
            {
                haveBeenChosen = true;
                chosenStatus.SetActive(true);
            }
            else
            {
                Debug.Log("AddError:Full");
                
            }
        }
        
    }
    /// <summary>
    /// Re-syncs the marker with the flag; HeroList sets the flag directly and then calls this.
    /// </summary>
    public void UpdateUI()
    {
        if (haveBeenChosen)
        {
            chosenStatus.SetActive(true);
        }
        else
        {
            chosenStatus.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
