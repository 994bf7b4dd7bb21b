/*
 * Wraps an item data record together with a count and exposes the record's fields through
 * read-only properties, which fall back to an empty string or 0 when no record is attached. The +
 * and - operators merge or subtract the count of another item with the same symbol. They change
 * and return the left operand instead of building a new item, so a collection that holds the left
 * instance sees the new count directly.
 */
using UnityEngine;

public class NBaseItem
{
    public int m_Count;
     
    public NItemData m_DataSource;

    /// <summary>
    /// With null data the given count is discarded and the item starts at 0.
    /// </summary>
    public NBaseItem(NItemData _Data, int _Count)
    {
        m_DataSource = _Data;
        if(m_DataSource != null)
        {
            m_Count = _Count;
        }
        else
        {
            m_Count = 0;
        }
    }

    /// <summary>
    /// The count stays at its default of 0 in both branches; NItemDataBase.CreateItem sets Count
    /// right after calling this.
    /// </summary>
    public NBaseItem(NItemData _Data)
    {
        m_DataSource = _Data;
        if (m_DataSource != null)
        {
        }
        else
        {
            m_Count = 0;
        }
    }

    public int Count
    {
        get { return m_Count; }
        set { m_Count = value; }
    }

    public string Symbol
    {
        get
        {
            if(m_DataSource != null)
            {
                return m_DataSource.item_symbol; 
            }

            return string.Empty;
        }
    }
     

    public string Name
    {
        get
        {
            if(m_DataSource != null)
            {
                return m_DataSource.item_name;
            }

            return string.Empty;
        }
    }

    public string Desc
    {
        get
        {
            if(m_DataSource != null)
            {
                return m_DataSource.item_desc;
            }

            return string.Empty;
        }
    }

    public int Quality
    {
        get
        {
            if(m_DataSource != null)
            {
                return m_DataSource.quality;
            }

            return 0;
        }
    }

    public string MainType
    {
        get
        {
            if (m_DataSource != null)
            {
                return m_DataSource.main_type;
            }

            return string.Empty;
        }
    }

    public string Flag
    {
        get 
        { 
            if(m_DataSource != null)
            {
                return m_DataSource.flag;
            }
            return string.Empty;
        }
    }

    public int Price
    {
        get
        {
            if (m_DataSource != null)
            {
                return m_DataSource.sell_price;
            }
            return 0;
        }
    }

    public int  Capacity
    {
        get
        {
            if (m_DataSource != null)
            {
                return m_DataSource.bag_capacity;
            }
            return 0;
        }
    }

    public static NBaseItem operator +(NBaseItem _Left, NBaseItem _Right)
    {
        // Items whose symbols differ are not merged and the left operand comes back unchanged; two
        // items with no data both report an empty symbol and so do combine.
        if(_Left == null || _Right == null || _Left.Symbol != _Right.Symbol)
        {
            return _Left;
        }

        _Left.Count += _Right.m_Count;

        return _Left;
    }

    public static NBaseItem operator -(NBaseItem _Left, NBaseItem _Right)
    {
        if (_Left == null || _Right == null || _Left.Symbol != _Right.Symbol)
        {
            return _Left;
        }

        // Subtraction floors at zero: left 5 minus right 8 gives Max(0, -3) = 0, never a negative
        // count.
        int _NV = Mathf.Max(0, _Left.Count - _Right.m_Count);
        _Left.Count = _NV;

        return _Left;
    }
}
