/*
 * Fills the expedition hero tab with one card for each hero the role holds, and empties it when
 * the tab is hidden. Enabling the object starts CreateHero, which passes each hero symbol to
 * AddItem. AddItem reuses a card that GetItem finds, or builds a new one from the cached prefab
 * and adds it to the grid. OnDisable removes every layout element from the grid and empties the
 * owner's bag list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 信任英雄分页
/// </summary>
public class ExpeditionSubWin_Hero : ExpeditionSubWin
{
    private NIGridLayoutManager m_HeroGroup;

    UnityEngine.GameObject m_CardPrefab;

    /// <summary>
    /// Loads the prefab on first use and caches it for later calls.
    /// </summary>
    private UnityEngine.GameObject CardPrefab
    {
        get
        {
            if (m_CardPrefab == null)
            {
                m_CardPrefab = Resources.Load("Prefabs/UI_EX/Win_ItemTokenModule") as GameObject;
            }
            return m_CardPrefab;
        }
    }

    void Awake()
    {
        m_HeroGroup = GetComponentInChildren<NIGridLayoutManager>();
    }

    void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(CreateHero());
    }

    /// <summary>
    /// 所有英雄
    /// </summary>
    public HeroGridItem[] Children
    {
        get
        {
            // Passing true includes inactive cards, such as cards that RefreshCnt hid at a zero
            // count.
            HeroGridItem[] arr = this.GetComponentsInChildren<HeroGridItem>(true);
            return arr;
        }
    }

    /// <summary>
    /// 创建信任的英雄
    /// </summary>
    IEnumerator CreateHero()
    {
        List<KeyValuePair<string, int>> heroList = TP_HeroManager.GetAllHerosInRole();
        // A null list ends the coroutine with no cards built; an empty list also builds none.
        if (heroList == null)
        {
            yield break;
        }
        if ( heroList.Count > 0)
        {
            foreach (KeyValuePair<string, int> hero in heroList)
            {
                AddItem(hero.Key);
            }
            yield return 0;
        }
    }

    public HeroGridItem AddItem(string _Symbol)
    {
        // Cards are keyed by symbol, so a symbol already on the grid re-initialises its existing
        // card instead of adding a second one.
        HeroGridItem item = GetItem(_Symbol);
        if (item == null)
        {
            GameObject obj = UnityEngine.Object.Instantiate(CardPrefab) as GameObject;
            m_HeroGroup.AddLayoutElement(obj.transform);
            // The prefab is loaded as a plain GameObject, so the card script is attached here at
            // runtime.
            item = obj.AddComponent<HeroGridItem>();
        }

        item.InitData(GridType.ExpeditionSubWin_Hero, this.Owner, _Symbol);
        item.RefreshCnt();

        return item;
    }

    public HeroGridItem GetItem(string symbol)
    {
        if (string.IsNullOrEmpty(symbol))
        {
            return null;
        }
        // Inactive children are searched too, so a hidden card is still found and reused.
        HeroGridItem[] heros = m_HeroGroup.GetComponentsInChildren<HeroGridItem>(true);
        foreach (HeroGridItem hero in heros)
        {
            if (hero.m_Symbol.Equals(symbol))
            {
                return hero;
            }
        }
        return null;
    }


    void OnDisable()
    {
        LayoutElement[] eles = m_HeroGroup.GetComponentsInChildren<LayoutElement>(true);
        foreach (LayoutElement ele in eles)
        {
            m_HeroGroup.RemoveLayoutElement(ele);
        }
        Owner.m_BagList.RemoveAll();
    }
}
