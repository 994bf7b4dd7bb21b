/*
 * Arranges the hero-card children under this transform for one selection list, chosen by m_ListNum
 * (1 to 3). UpdateAll refreshes each card's cached data, sorts the cards by fight force from
 * highest to lowest, then hides cards already chosen in the other two lists and moves cards chosen
 * in this list to the front. UpdateHeroCard runs the same sort and refresh as a coroutine after
 * one frame, without re-reading hero data. Every child needs a HeroChooseButton, and Init also
 * needs textHeroNum on each.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroList : MonoBehaviour
{
    public int m_ListNum;
    public HeroListControll heroListControll;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Yields one frame before sorting, so the sort uses whatever hero_battleValue the cards hold
    /// at that point; the trailing yield adds one more frame before the coroutine finishes.
    /// </summary>
    public IEnumerator UpdateHeroCard()
    {
        yield return null;
        HeroSort();
        RefleshAllHeroLab();
        yield return null;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Order matters: Init fills hero_battleValue, which the sort reads, and sorting before the
    /// refresh keeps chosen cards in fight-force order when they are moved to the front.
    /// </summary>
    public void UpdateAll()
    {
        Init();
        HeroSort();
        RefleshAllHeroLab();
    }
    
    private void OnEnable()
    {
    }

    public void Init()
    {
        for(int i=0; i<transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<HeroChooseButton>().HeroInfoInit();
            transform.GetChild(i).GetComponent<textHeroNum>().HeroInfoInit();

        }
    }

    /// <summary>
    /// Selection sort on sibling order, highest value first; min actually tracks the largest value
    /// found, and temp always equals i. Example [5, 9, 7]: pass 0 moves 9 to index 0 giving [9, 5,
    /// 7], pass 1 moves 7 to index 1 giving [9, 7, 5], pass 2 leaves 5. With the strict comparison,
    /// equal values keep their relative order.
    /// </summary>
    public void HeroSort()
    {
        int i = 0, j = 0, count = transform.childCount,temp=0;
        for(i=0 ; i<count; i++)
        {
            int min = 0;
            min = i;
            for(j=i+1 ; j<count; j++)
            {
                if(transform.GetChild(min).GetComponent<HeroChooseButton>().hero_battleValue<
                    transform.GetChild(j).GetComponent<HeroChooseButton>().hero_battleValue)
                {
                    min = j;
                }
            }
            
            // SetSiblingIndex moves the card to position i and shifts the cards between down by
            // one, so positions below i stay sorted.
            transform.GetChild(min).SetSiblingIndex(temp);
            temp++;
            
        }
    }


    public void RefleshAllHeroLab()
    {
        
        int temp = 0;
        RectTransform rectTransform = GetComponent<RectTransform>();
        // Resets the content's local position to the origin, so the list is shown from its start.
        rectTransform.localPosition = new Vector3(0, 0, 0);
        if (m_ListNum ==1)
        {
            
            

                for (int i = 0; i < transform.childCount; i++)
                {
                    GameObject nowBtn = transform.GetChild(i).gameObject;
                    HeroChooseButton nowLab = nowBtn.GetComponent<HeroChooseButton>();
                    int id = nowLab.heroNum;
                    // A hero chosen in another list is hidden here, so it cannot be picked for two
                    // lists.
                    if (heroListControll.HeroListHasKey(2, id) || heroListControll.HeroListHasKey(3, id))
                    {
                        nowBtn.SetActive(false);
                    }
                    else
                    {
                        nowBtn.SetActive(true);
                    }


                    // Moving a card from index i up to temp shifts only siblings already visited,
                    // so index i + 1 still holds the next unvisited card and none is skipped;
                    // chosen cards end up first, in their sorted order.
                    if (heroListControll.HeroListHasKey(1, id))
                    {

                        // The flag is only set to true here; cards not in this list keep whatever
                        // flag they had.
                        nowLab.haveBeenChosen = true;
                        nowLab.UpdateUI();
                        nowLab.transform.SetSiblingIndex(temp);
                        temp++;
                    }

                }
            

            
        }
        else if(m_ListNum ==2)
        {
            

                for (int i = 0; i < transform.childCount; i++)
                {
                    GameObject nowBtn = transform.GetChild(i).gameObject;
                    HeroChooseButton nowLab = nowBtn.GetComponent<HeroChooseButton>();
                    int id = nowLab.heroNum;
                    if (heroListControll.HeroListHasKey(1, id) || heroListControll.HeroListHasKey(3, id))
                    {
                        nowBtn.SetActive(false);
                    }
                    else
                    {
                        nowBtn.SetActive(true);
                    }
                    if (heroListControll.HeroListHasKey(2, id))
                    {

                        nowLab.haveBeenChosen = true;
                        nowLab.UpdateUI();
                        nowLab.transform.SetSiblingIndex(temp);
                        temp++;
                    }

                }
            

            
        }
        else if(m_ListNum ==3)
        {
            

                for (int i = 0; i < transform.childCount; i++)
                {
                    GameObject nowBtn = transform.GetChild(i).gameObject;
                    HeroChooseButton nowLab = nowBtn.GetComponent<HeroChooseButton>();
                    int id = nowLab.heroNum;
                    if (heroListControll.HeroListHasKey(1, id) || heroListControll.HeroListHasKey(2, id))
                    {
                        nowBtn.SetActive(false);
                    }
                    else
                    {
                        nowBtn.SetActive(true);
                    }
                    if (heroListControll.HeroListHasKey(3, id))
                    {

                        nowLab.haveBeenChosen = true;
                        nowLab.UpdateUI();
                        nowLab.transform.SetSiblingIndex(temp);
                        temp++;
                    }

                }
            

            
        }
        else 
        {
            // Any other list number leaves the cards untouched after the position reset.
            Debug.Log("Error");
            return;
        }
    }
}
