/*
 * Keeps the warehouse grid in step with the role's saved items, and sells items on request.
 * OnEnable creates the __UpdateItem iterator when none exists. FixedUpdate then advances that
 * iterator one step per fixed tick instead of running it as a Unity coroutine, so each yield
 * spreads the work across ticks. Each pass gathers the symbols the role holds, sorts them by
 * weight, refreshes or creates one pooled card per item and blanks any surplus cards. Clicking a
 * card opens the sell window, and its callback removes the sold items and pays gold.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using SELSATIX.U3D.Utilities;
using SELSATIX.U3D.Frame;

public class GarrisionSubWin_Warehouse : MonoBehaviour
{
    [SerializeField] private NIGridLayoutManager m_GridGroup;
    [SerializeField]
    private WarehouseGridItem m_WarehouseItemTokenModule;

    private List<WarehouseGridItem> m_ItemUITokens = new List<WarehouseGridItem>();

    /// <summary>
    /// 出售窗口
    /// </summary>
    public TPI_SellWindow m_SellWindow = null;


    System.Collections.IEnumerator UpdaterRunner;


    private bool IsExist(string symbol)
    {
        WarehouseGridItem[] items = this.GetComponentsInChildren<WarehouseGridItem>(true);

        foreach (WarehouseGridItem item in items)
        {
            if (item.m_Symbol.Equals(symbol))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsEmpty()
    {
        WarehouseGridItem[] items = this.GetComponentsInChildren<WarehouseGridItem>(true);

        return (items.Length == 0);
    }

    private void OnEnable()
    {
        // An iterator is created only when none is running, so re-enabling keeps the one in
        // progress.
        if (UpdaterRunner == null)
        {
            UpdaterRunner = __UpdateItem();
        }
    }

    /// <summary>
    /// 更新所有Item
    /// </summary>
    System.Collections.IEnumerator __UpdateItem()
    {
        // The loop never ends on its own. Only the yield break below stops it; FixedUpdate then
        // drops it, and the next OnEnable starts a fresh one.
        while (true)
        {
            List<string> items = GetAllItemSymbol();

            // With no stored items it clears any old cards, waits a frame and checks again.
            if (items.Count <= 0)
            {
                foreach (WarehouseGridItem token in m_ItemUITokens)
                {
                    if (token != null && token.gameObject.activeInHierarchy)
                    {
                        token.Refresh(string.Empty);
                    }
                }
                yield return null;
                continue;
            }

            // Besides sorting, SortList drops symbols that have no static data.
            SortList(items);
            yield return null;

            // Without the card prefab no cards can be made, so the updater stops.
            if (m_WarehouseItemTokenModule == null)
            {
                yield break;
            }
            
            int UICount = m_ItemUITokens.Count;
            int AvaliableItemCount = 0;

            for (int i = 0; i < items.Count; i++)
            {
                if (string.IsNullOrEmpty(items[i]))
                {
                    continue;
                }

                // Skips symbols whose saved count has fallen below one since the list was
                // gathered, which a sale during the yields can cause.
                if (NFrame.Account.Role.CheckDataInSave(items[i])<1)
                {
                    continue;
                }
                WarehouseGridItem UIToken = null;

                // Cards are reused by the item's index in the sorted list; an index past the pool
                // instantiates and registers a new card.
                if (i < UICount)
                {
                    UIToken = m_ItemUITokens[i];
                }
                else
                {

                    UIToken = InstantItem(m_WarehouseItemTokenModule);
                    UIToken.m_ParentWin = this;
                }

                if (UIToken != null)
                {
                    UIToken.Refresh(items[i]);
                }
                AvaliableItemCount++;
                // Yields after each card, so one card is refreshed per fixed tick.
                yield return null;
            }
            UICount = m_ItemUITokens.Count;

            // Cards beyond the number refreshed in this pass are blanked from the end backwards;
            // for example, 6 cards and 4 refreshed items blank indexes 5 and 4.
            if (UICount > AvaliableItemCount)
            {
                for (int i = UICount - 1; i >= AvaliableItemCount; i--)
                {
                    if (m_ItemUITokens[i] != null && m_ItemUITokens[i].gameObject.activeInHierarchy)
                    {
                        m_ItemUITokens[i].Refresh(string.Empty);
                    }
                }
            }

            yield return null;
        }
    }
    /// <summary>
    /// 获得所有道具
    /// </summary>
    List<string> GetAllItemSymbol()
    {
        // Keeps only the database symbols the role holds at least one of, in database order.
        List<string> data = new List<string>();

        List<string> LocalData = NItemDataBase.Instance.GetAllItemSymbol();

        foreach (string symbol in LocalData)
        {
            if (NFrame.Account.Role.CheckDataInSave(symbol) > 0)
            {
                data.Add(symbol);
            }
        }

        return data;
    }

    /// <summary>
    /// 获得排序后的数据
    /// </summary>
    private void SortList(List<string> items)
    {
        // Symbols must be unique here, because Dictionary.Add throws on a repeated key; symbols
        // missing from ItemStaticDic are left out of the result.
        Dictionary<string, int> dictionary = new Dictionary<string, int>();
        foreach (string symbol in items)
        {
            NItemData staticData;
            if (NResourceManager.Instance.ItemStaticDic.TryGetValue(symbol, out staticData))
            {
                dictionary.Add(symbol, staticData.weight);
            }
        }


        List<KeyValuePair<string, int>> temp = new List<KeyValuePair<string, int>>(dictionary);
        // Sorts by weight from high to low: weights 5, 20 and 10 give 20, 10, 5. List.Sort is not
        // stable, so items with equal weights keep no set order.
        temp.Sort((x, y) =>
        {
            return -1 * x.Value.CompareTo(y.Value);
        }
            );
        // The caller's list is rewritten in place, which is how the sorted order is returned.
        items.Clear();
        foreach (KeyValuePair<string, int> info in temp)
        {
            items.Add(info.Key);
        }
        items.TrimExcess();

    }

    /// <summary>
    /// 初始化
    /// </summary>
    WarehouseGridItem  InstantItem( WarehouseGridItem itemObj)
    {
        WarehouseGridItem item = Instantiate(itemObj) as WarehouseGridItem;
        m_ItemUITokens.Add(item);

        // Each new card is appended to the pool and to the grid's layout together.
        m_GridGroup.AddLayoutElement(item.transform);



        return item;
    }

    void FixedUpdate()
    {
        // Advances the updater one step per fixed tick; when it finishes, the field is cleared so
        // that OnEnable can start a new one.
        if (UpdaterRunner != null)
        {
            if (!UpdaterRunner.MoveNext())
            {
                UpdaterRunner = null;
            }
        }
    }

    /// <summary>
    /// 点击了仓库物品
    /// </summary>
    public void OnClickItem(string _Symbol)
    {
        // Nothing happens when no sell window is assigned; otherwise OnSellItem is handed to the
        // window as its callback.
        if (m_SellWindow != null)
        {
            m_SellWindow.Show(_Symbol, this.OnSellItem);
        }
    }


    /// <summary>
    /// 出售按钮响应
    /// </summary>
    void OnSellItem(string _Symbol, int _count)
    {
        // Ignores empty symbols and counts below one.
        if (string.IsNullOrEmpty(_Symbol) || _count < 1)
        {
            return;
        }
        NItemData data = NItemDataBase.GetItemData(_Symbol);
        if(data ==  null)
        {
            return;
        }
        int total = NFrame.Account.Role.CheckDataInSave(_Symbol);
        // Clamps the count to what the role holds. For example, holding 3 and selling 5 sells 3,
        // and with a sell_price of 10 this pays 30 gold.
        if (total < _count)
        {
            _count = total;
        }
        int price = data.sell_price * _count;
        // Items are removed before gold is added; the updater's next pass then refreshes or blanks
        // the card.
        NFrame.Account.Role.SubSaveData(_Symbol, _count);
        NFrame.Account.Role.AddSaveData("gold", price);
    }
}
