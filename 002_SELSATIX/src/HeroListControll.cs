/*
 * Holds the hero numbers chosen for three lists and enforces both a per-list cap and an overall
 * cap of MaxHeroes. HeroChooseButton calls the add and remove methods when a card is clicked, and
 * HeroList uses HeroListHasKey to decide which cards each list shows. NowHeroes counts entries
 * across all three lists and changes only on a successful add or remove, so it equals the sum of
 * their counts as long as the lists are not edited directly.
 */
using System;
using System.Collections;
using UnityEngine;

public class HeroListControll : MonoBehaviour
{
    /// <summary>
    /// The chosen lists hold boxed int hero numbers.
    /// </summary>
    public ArrayList HeroList = new ArrayList();
    public ArrayList chosenHeroList_1 = new ArrayList();
    public ArrayList chosenHeroList_2 = new ArrayList();
    public ArrayList chosenHeroList_3 = new ArrayList();

    /// <summary>
    /// Per-list caps set in the inspector; left at 0, every add to that list fails.
    /// </summary>
    public int maxCountOfHeroPerMenu_1 ;
    public int maxCountOfHeroPerMenu_2 ;
    public int maxCountOfHeroPerMenu_3 ;
    /// <summary>
    /// Overall cap across all three lists, 18 unless changed in the inspector.
    /// </summary>
    public int MaxHeroes = 18;
    public int NowHeroes;
    public void HeroListInit()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// The overall cap is checked first: with NowHeroes 18 and MaxHeroes 18 every add fails, even
    /// if the target list has room. Duplicates are not checked, so adding the same number twice
    /// stores and counts it twice. A list number outside 1 to 3 returns false with nothing changed.
    /// </summary>
    public bool AddHeroToList(int ListNum,int HeroNum)
    {
        if (NowHeroes < MaxHeroes)
        {


            switch (ListNum)
            {
                case 1:
                    // Example with a cap of 6: a list holding 5 accepts one more, a list holding 6
                    // rejects it.
                    if (chosenHeroList_1.Count < maxCountOfHeroPerMenu_1)
                    {
                        chosenHeroList_1.Add(HeroNum);
                        NowHeroes += 1;
                        return true;
                    }
                    else
                    {
                        Debug.Log("Hero FULL");
                        return false;
                    }

                case 2:
                    if (chosenHeroList_2.Count < maxCountOfHeroPerMenu_2)
                    {
                        chosenHeroList_2.Add(HeroNum);
                        NowHeroes += 1;
                        return true;
                    }
                    else
                    {
                        Debug.Log("Hero FULL");
                        return false;
                    }
                case 3:
                    if (chosenHeroList_3.Count < maxCountOfHeroPerMenu_3)
                    {
                        chosenHeroList_3.Add(HeroNum);
                        NowHeroes += 1;
                        return true;
                    }
                    else
                    {
                        Debug.Log("Hero FULL");
                        return false;
                    }
                default:
                    return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// ArrayList.Contains compares boxed ints by value, so an int hero number matches its stored
    /// copy; any list number outside 1 to 3 gives false.
    /// </summary>
    public bool HeroListHasKey(int listNum , int heroNum)
    {
        switch(listNum)
        {
            case 1:
                if (chosenHeroList_1.Contains(heroNum))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case 2:
                if (chosenHeroList_2.Contains(heroNum))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case 3:
                if (chosenHeroList_3.Contains(heroNum))
                {
                    return true;
                }
                else
                {
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// Searches the chosen list for the first entry equal to HeroNum, reading each stored value
    /// with Convert.ToInt32, and removes only that one entry. Example: [4, 7, 4] minus 4 gives [7,
    /// 4], and NowHeroes drops by one.
    /// </summary>
    public bool RemoveHeroFromList(int ListNum, int HeroNum)
    {
        switch (ListNum)
        {
            case 1:

                int i1;
                for (i1 = 0; i1 < chosenHeroList_1.Count; i1++)
                {
                    if(Convert.ToInt32(chosenHeroList_1[i1])== HeroNum)
                    {
                        break;
                    }
                }
                // The loop ends with the index equal to Count when nothing matched; that case logs
                // and returns false without changing NowHeroes.
                if(i1< chosenHeroList_1.Count)
                {
                    chosenHeroList_1.RemoveAt(i1);
                    NowHeroes -= 1;
                    return true;
                }
                Debug.Log("Error");
                return false;
            case 2:
                int i2;
                for (i2 = 0; i2 < chosenHeroList_2.Count; i2++)
                {
                    if (Convert.ToInt32(chosenHeroList_2[i2]) == HeroNum)
                    {
                        break;
                    }
                }
                if (i2 < chosenHeroList_2.Count)
                {
                    chosenHeroList_2.RemoveAt(i2);
                    NowHeroes -= 1;
                    return true;
                }
                Debug.Log("Error");
                return false;
            case 3:
                int i3;
                for (i3 = 0; i3 < chosenHeroList_3.Count; i3++)
                {
                    if (Convert.ToInt32(chosenHeroList_3[i3]) == HeroNum)
                    {
                        break;
                    }
                }
                if (i3 < chosenHeroList_3.Count)
                {
                    chosenHeroList_3.RemoveAt(i3);
                    NowHeroes -= 1;
                    return true;
                }
                Debug.Log("Error");
                return false;
            // A list number outside 1 to 3 returns false with nothing changed.
            default:
                return false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
