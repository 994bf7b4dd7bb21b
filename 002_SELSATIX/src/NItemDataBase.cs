/*
 * Looks up static item records by symbol in the resource manager's item table and builds NBaseItem
 * instances from them. It returns null or empty results whenever the table or the symbol is
 * missing. A single instance registers itself in Start, and every static helper reads through that
 * instance, so they depend on Start having run. Quality colors come from an array indexed by
 * quality minus one.
 */
using UnityEngine; 
using System.Collections.Generic;
using SELSATIX.U3D.Utilities;

/// <summary>
/// 物品数据库
/// </summary>
public class NItemDataBase : MonoBehaviour
{
    
    #region 静态成员

    private static NItemDataBase m_Instance;

    #endregion

    public Color [] m_ColorsForQulity;

    public static NItemDataBase Instance
    {
        get { return m_Instance; }
    }

    void Start()
    {
        // Until this runs, Instance stays null and CreateItem returns null, which makes
        // NItemCollection.AddItem(string, int) fail for new symbols.
        m_Instance = this;
    }


    public NItemData FindData(string _Symbol)
    {
        if(string.IsNullOrEmpty(_Symbol) || NResourceManager.Instance == null || NResourceManager.Instance.ItemStaticDic == null)
        {
            return null;
        }

        NItemData _ItemData = null;

        if(!NResourceManager.Instance.ItemStaticDic.TryGetValue(_Symbol, out _ItemData))
        {
            _ItemData = null;
        }
         
        return _ItemData;
    }

    public static NBaseItem CreateItem(string _Symbol, int _Count)
    {
        if(m_Instance == null)
        {
            return null;
        }

        NItemData _NidInfo = m_Instance.FindData(_Symbol);

        if (_NidInfo == null)
        {
            return null;
        }

        // The count is assigned without range checks; NItemCollection only calls this with counts
        // of at least 1.
        return new NBaseItem(_NidInfo) { Count = _Count };
    }

    public List<string> GetAllItemSymbol()
    {
        if(NResourceManager.Instance == null || NResourceManager.Instance.ItemStaticDic == null)
        {
            return null;
        }

        // Returns a new list copied from the table's keys, so callers may change it without
        // touching the table.
        return new List<string>(NResourceManager.Instance.ItemStaticDic.Keys);
    }

    /// <summary>
    /// 获得物品的名字
    /// </summary>
    public static string GetItemName(string _Symbol)
    {
        // Unlike CreateItem, this getter and the other static getters below do not test for a
        // missing instance, so Start must already have run.
        NItemData _ItemInfo = m_Instance.FindData(_Symbol);

        if (_ItemInfo == null)
        {
            return string.Empty;
        }

        return NLocalize.Text(_ItemInfo.item_name);
    }

    /// <summary>
    /// 获得物品数据
    /// </summary>
    public static NItemData GetItemData(string _Symbol)
    {
        NItemData _ItemInfo = m_Instance.FindData(_Symbol);

        if (_ItemInfo == null)
        {
            return null;
        }

        return _ItemInfo;
    }
    /// <summary>
    /// 获得物品描述
    /// </summary>
    public static string GetItemDesc(string _Symbol)
    {
        NItemData _ItemInfo = m_Instance.FindData(_Symbol);

        if (_ItemInfo == null)
        {
            return string.Empty;
        }

        return NLocalize.Text(_ItemInfo.item_desc);
    }

    /// <summary>
    /// 获得物品的icon
    /// </summary>
    public static string GetItemIcon(string _Symbol)
    {
        NItemData _ItemInfo = m_Instance.FindData(_Symbol);

        if (_ItemInfo == null)
        {
            return string.Empty;
        }

        return _ItemInfo.icon;
    }
    /// <summary>
    /// 获得品质颜色
    /// </summary>
    public static Color GetQulityColor(int _Q)
    {
        if(m_Instance == null || m_Instance.m_ColorsForQulity == null || m_Instance.m_ColorsForQulity.Length < 1)
        {
            return Color.white;
        }

        // Qualities are 1-based: with three colors, quality 2 reads index 1, while quality 0 or 4
        // falls outside the range and gets the first color.
        _Q -= 1;
        if(_Q < 0 || _Q >= m_Instance.m_ColorsForQulity.Length)
        {
            return m_Instance.m_ColorsForQulity[0];
        }

        return m_Instance.m_ColorsForQulity[_Q]; 
    }

    /// <summary>
    /// 获得品质颜色
    /// </summary>
    public static Color GetQulityColor(string _Symbol)
    {
        NItemData _Data = m_Instance.FindData(_Symbol);
        if(_Data == null)
        {
            return Color.white;
        }
        return GetQulityColor(_Data.quality);
    }
}
