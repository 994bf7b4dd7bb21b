/*
 * Shows the garrison training tab as a pooled grid of hero cards. Each Init call runs CreateHero,
 * which first hides every pooled card. It then walks the role's heroes in order and reuses the
 * card at the same index, creating one when the pool runs out or the slot was destroyed. Each used
 * card is activated and initialised as a training card. Cards past the hero count stay hidden
 * until a later rebuild needs them.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D.Utilities;
using SELSATIX.U3D.Frame;

public class GarrisionSubWin_Train : GarrisionSubWin
{
    [SerializeField]
    private Transform m_GridGroup;

    private GameObject m_TokenMode = null;



    private List<HeroGridItem> m_Cards = new List<HeroGridItem>();


    void Awake()
    {

    }
    protected override  void Init(object _Data)
    {
        CreateHero();
    }

    void CreateHero()
    {
        if (m_TokenMode == null)
        {
            // Loaded once and kept for later rebuilds.
            m_TokenMode = Resources.Load("Prefabs/UI_EX/Win_ItemTokenModule") as GameObject;
        }
        List<KeyValuePair<string, int>> heroList = TP_HeroManager.GetAllHerosInRole();
        int UICount = m_Cards.Count;

        int realaddid = 0;

        foreach (HeroGridItem item in m_Cards)
        {
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }

        // Example: with 5 pooled cards and 3 heroes, cards 0–2 are reused and cards 3–4 stay
        // hidden; with 2 pooled cards, a third card is created and appended.
        foreach (KeyValuePair<string, int> hero in heroList)
        {
            HeroGridItem item = null;

            if (realaddid >= UICount)
            {
                    GameObject obj = UnityEngine.Object.Instantiate(m_TokenMode) as GameObject;
                    obj.transform.SetParent(m_GridGroup);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    item = obj.AddComponent<HeroGridItem>();
                    m_Cards.Add(item);
            }
            else
            {
                item = m_Cards[realaddid];
                if (item == null)
                {
                    GameObject obj = UnityEngine.Object.Instantiate(m_TokenMode) as GameObject;
                    obj.transform.SetParent(m_GridGroup);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    item = obj.AddComponent<HeroGridItem>();
                    m_Cards[realaddid] = item;
                }
            }

            if (item != null)
            {
                // Activation has to come before RefreshCnt, because RefreshCnt can hide the card
                // but never shows it; a hero with no surplus stays hidden.
                item.gameObject.SetActive(true);
                // No expedition window is passed; InitData reads the window only for the
                // expedition card type.
                item.InitData(GridType.GarrisionSubWin_Train, null, hero.Key);
                item.RefreshCnt();

            }

            realaddid++;
        }
    }

    /// <summary>
    /// Rebuilds all cards from the current hero list.
    /// </summary>
    public void CheckNewSign()
    {
        CreateHero();
    }

}
