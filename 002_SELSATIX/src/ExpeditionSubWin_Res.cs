/*
 * Fills the expedition resource tab with one card for each saved item flagged IFT_EDITEXPLORE, and
 * clears it when the tab is hidden. Enabling the object starts CreateHero, which hands each saved
 * entry to AddItem. AddItem looks up an existing card by the entry's SaveID. Otherwise it
 * instantiates the cached ResGridItem prefab into the grid, then initialises the card and
 * refreshes its count. OnDisable strips the grid's layout elements and empties the owner's bag
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

/// <summary>
/// 探险资源分页
/// </summary>
public class ExpeditionSubWin_Res : ExpeditionSubWin
{
    private NIGridLayoutManager m_ResGroup;

    ResGridItem m_CardPrefab;

    /// <summary>
    /// The prefab is loaded by component type, so each instantiated copy is already a ResGridItem;
    /// it is cached after the first load.
    /// </summary>
    private ResGridItem CardPrefab
    {
        get
        {
            if (m_CardPrefab == null)
            {
                m_CardPrefab = Resources.Load<ResGridItem>("Prefabs/UI_EX/Win_ExpResTokenModule");
            }
            return m_CardPrefab;
        }
    }

    void Awake()
    {
        m_ResGroup = GetComponentInChildren<NIGridLayoutManager>();
    }

    void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(CreateHero());
    }

    /// <summary>
    /// 所有资源
    /// </summary>
    public ResGridItem[] Children
    {
        get
        {
            ResGridItem[] arr = this.GetComponentsInChildren<ResGridItem>(true);
            return arr;
        }
    }

    /// <summary>
    /// 创建探险资源
    /// </summary>
    IEnumerator CreateHero()
    {
        List<NSaveInfoData> resList = NFrame.Account.Role.GetItems(ItemFlag.IFT_EDITEXPLORE);
        // With an empty list nothing is built, and the coroutine ends without yielding.
        if (resList.Count > 0)
        {
            foreach (NSaveInfoData item in resList)
            {
                AddItem(item);
            }
            yield return 0;
        }
    }

    /// <summary>
    /// 添加信任的资源
    /// </summary>
    public void AddItem(NSaveInfoData item)
    {
        // The entry's SaveID is compared against each card's m_Symbol.
        ResGridItem res = GetItem(item.SaveID);
        if (res == null)
        {
            res = Instantiate(CardPrefab) as ResGridItem;
            // If AddItem runs before Awake has cached the grid, the grid is looked up here
            // instead.
            if (m_ResGroup != null)
            {
                m_ResGroup.AddLayoutElement(res.transform);
            }
            else
            {
                m_ResGroup = GetComponentInChildren<NIGridLayoutManager>();
                m_ResGroup.AddLayoutElement(res.transform);
            }
        }

        res.InitData(GridType.ExpeditionSubWin_Hero, this.Owner, item);
        res.RefreshCnt();
    }

    /// <summary>
    /// 获得子控件
    /// </summary>
    public ResGridItem GetItem(string symbol)
    {
        if (string.IsNullOrEmpty(symbol))
        {
            return null;
        }
        // Inactive cards are included; a null or empty symbol has already returned before this
        // search.
        ResGridItem[] ress = m_ResGroup.GetComponentsInChildren<ResGridItem>(true);
        foreach (ResGridItem res in ress)
        {
            if (res.m_Symbol.Equals(symbol))
            {
                return res;
            }
        }
        return null;
    }


    /// <summary>
    /// 禁用组件
    /// </summary>
    void OnDisable()
    {
        LayoutElement[] eles = m_ResGroup.GetComponentsInChildren<LayoutElement>(true);
        foreach (LayoutElement ele in eles)
        {
            m_ResGroup.RemoveLayoutElement(ele);
        }

        Owner.m_BagList.RemoveAll();
    }
}
