/*
 * Keeps a per-symbol tally of owned items in one dictionary, where each symbol maps to a single
 * NBaseItem whose count is raised or lowered in place. New symbols become items through the item
 * database, or the passed instance is stored. Removals only lower counts to zero and never delete
 * entries. The capacity check compares a held count against the item's bag capacity, or reports
 * the full capacity for items not yet held.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 物品收集工具
/// </summary>
public class NItemCollection : MonoBehaviour
{
    /// <summary>
    /// Keyed by item symbol; each key holds one item, so repeated adds accumulate into that item's
    /// count.
    /// </summary>
    public Dictionary<string, NBaseItem> m_Items = new Dictionary<string, NBaseItem>();

    /// <summary>
    /// 添加物品
    /// </summary>
    public virtual bool AddItem(string _Symbol, int _Count)
    {
        if(string.IsNullOrEmpty(_Symbol) || _Count < 1)
        {
            return false;
        }

        NBaseItem _WasItem = null;

        if (m_Items.TryGetValue(_Symbol, out _WasItem))
        {
            _WasItem.Count += _Count;
        }
        else
        {
            // CreateItem returns null when the database instance is not yet set or the symbol has
            // no data, which makes this overload report false and store nothing.
            _WasItem = NItemDataBase.CreateItem(_Symbol, _Count);
            if(_WasItem == null)
            {
                return false;
            }
            m_Items.Add(_Symbol, _WasItem);
        }

        return true;
    }

    /// <summary>
    /// 添加物品
    /// </summary>
    public virtual void AddItem(NBaseItem _Item)
    {
        if(_Item == null || string.IsNullOrEmpty(_Item.Symbol))
        {
            return;
        }

        NBaseItem _WasItem = null;

        if (m_Items.TryGetValue(_Item.Symbol, out _WasItem))
        {
            // The + operator changes the stored item's count itself, so nothing has to be written
            // back into the dictionary; the passed item is only read.
            _WasItem += _Item;
        }
        else
        {
            // The caller's own instance is stored, so later changes made to it through other
            // references show up in this collection.
            m_Items.Add(_Item.Symbol, _Item);
        }

       
    }
    /// <summary>
    /// 移除物品
    /// </summary>
    public virtual void RemoveItems(string _Symbol, int _Count)
    {
        if(string.IsNullOrEmpty(_Symbol) || _Count < 1)
        {
            return;
        }

        NBaseItem _WasItem = null;

        if (m_Items.TryGetValue(_Symbol, out _WasItem))
        {
            // Counts floor at zero and the entry stays in the dictionary, so FindItem can return
            // an item with a count of 0.
            _WasItem.Count = Mathf.Max(0, _WasItem.Count - _Count);
        }
    }
    /// <summary>
    /// 移除物品
    /// </summary>
    public virtual void RemoveItems(NBaseItem _Item)
    {
        if(_Item == null || string.IsNullOrEmpty(_Item.Symbol))
        {
            return;
        }

        NBaseItem _WasItem = null;

        if (m_Items.TryGetValue(_Item.Symbol, out _WasItem))
        {
            _WasItem -= _Item;
        }
    }

    /// <summary>
    /// 查找物品
    /// </summary>
    public NBaseItem FindItem(string _Symbol)
    {
        if(string.IsNullOrEmpty(_Symbol))
        {
            return null;
        }

        NBaseItem _Result = null;

        if (!m_Items.TryGetValue(_Symbol, out _Result))
        {
            _Result = null;
        }

        return _Result;
    }

    /// <summary>
    /// 通过大类查找符合条件的物品
    /// </summary>
    public NBaseItem [] FindItemsByType(string _Type)
    {
        if(string.IsNullOrEmpty(_Type))
        {
            return null;
        }

        List<NBaseItem> _Result = new List<NBaseItem>();

        foreach(NBaseItem _Item in m_Items.Values)
        {
            if(_Item != null && _Item.MainType == _Type)
            {
                _Result.Add(_Item);
            }
        }

        return _Result.ToArray();
    }

    /// <summary>
    /// 通过标记查找物品
    /// </summary>
    public NBaseItem[] FindItemsByFlag(string _Flag)
    {
        if (string.IsNullOrEmpty(_Flag))
        {
            return null;
        }

        List<NBaseItem> _Result = new List<NBaseItem>();

        foreach (NBaseItem _Item in m_Items.Values)
        {
            if (_Item != null && _Item.Flag == _Flag)
            {
                _Result.Add(_Item);
            }
        }

        return _Result.ToArray();
    }
    /// <summary>
    /// 判断是否拥有足够多的某物品数量
    /// </summary>
    public bool HasEnoughItem(string _Symbol, int _Count)
    {
        if (string.IsNullOrEmpty(_Symbol))
        {
            return false;
        }

        NBaseItem _WasItem = null;

        // A symbol never added reports false, but a held item with a count of 0 still satisfies a
        // requested count of 0 or less.
        if (m_Items.TryGetValue(_Symbol, out _WasItem) && _WasItem.Count >= _Count)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// 获得某物品 还能放 多少个
    /// </summary>
    public int CheckItemCapacity(string _Symbol)
    {
        if (string.IsNullOrEmpty(_Symbol))
        {
            return 0;
        }

        NBaseItem _WasItem = null;

        if (m_Items.TryGetValue(_Symbol, out _WasItem))
        {
            // Remaining room is capacity minus held count, for example a capacity of 99 with 40
            // held gives 59; a count above capacity gives a negative result.
            return _WasItem.Capacity - _WasItem.Count;
        }

        NItemData _Data = NItemDataBase.Instance.FindData(_Symbol);

        if (_Data != null)
        {
            return _Data.bag_capacity;
        } 

        return 0;
    }
}
