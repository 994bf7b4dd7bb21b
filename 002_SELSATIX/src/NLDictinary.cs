/*
 * Maps string names to Unity objects, kept as two parallel lists that Unity can serialize. Entry i
 * is the pair Keys[i] and Values[i], and every add or remove changes both lists at the same index.
 * Entries can be removed at once with Remove, or marked with SignToDelete and removed together by
 * FlushDelete.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 引用字典
/// </summary>
[System.Serializable]
public class NLDictinary
{
    /// <summary>
    /// Lookups scan this list in order, so they take time proportional to the count.
    /// </summary>
    [SerializeField, HideInInspector]
    List<string> Keys = new List<string>();

    [HideInInspector, SerializeField]
    List<UnityEngine.Object> Values = new List<UnityEngine.Object>();

    /// <summary>
    /// 准备删除的索引
    /// </summary>
    [HideInInspector]
    public List<int> DeltedSingn = new List<int>();

    /// <summary>
    /// The live lists are returned, not copies. Any edit through Names or Items must keep the two
    /// lists the same length and order.
    /// </summary>
    public List<string> Names
    {
        get
        {
            return Keys;
        }
    }
    public List<UnityEngine.Object> Items
    {
        get
        {
            return Values;
        }
    }
    public int Count
    {
        get
        {
            return Keys.Count;
        }
    }
    public UnityEngine.Object this[string _name]
    {
        set
        {
            // An existing name has its value replaced. A new name goes through Add, so a null or
            // empty name is silently ignored.
            int index = IndexOf(_name);
            if (index >= 0)
                Values[index] = value;
            else
                Add(_name, value);
        }
        get
        {

            int index = IndexOf(_name);
            if (index >= 0)
                return Values[index];
            // A missing name returns null, which looks the same as a name stored with a null
            // value.
            return null;
        }
    }

    /// <summary>
    /// 导出为数组
    /// </summary>
    /// <returns>返回结果</returns>
    public UnityEngine.Object[] GetArray()
    {
        // The array is a separate snapshot, so changing it does not change the dictionary.
        UnityEngine.Object[] re = new UnityEngine.Object[Values.Count];
        Values.CopyTo(re);
        return re;
    }

    /// <summary>
    /// 获得索引
    /// </summary>
    /// <param name="_name">名称</param>
    /// <returns>获得</returns>
    public int IndexOf(string _name)
    {
        return Keys.IndexOf(_name);
    }
    /// <summary>
    /// 是否存在某Key
    /// </summary>
    /// <param name="_name">key名</param>
    /// <returns>是否存在</returns>
    public bool Has(string _name)
    {
        return Keys.Contains(_name);
    }
    /// <summary>
    /// 判断是否存在某值
    /// </summary>
    /// <param name="_t">相关值</param>
    /// <returns>是否存在</returns>
    public bool HasValue(UnityEngine.Object _t)
    {
        return Values.Contains(_t);
    }
    /// <summary>
    /// 添加
    /// </summary>
    /// <param name="_name">名称</param>
    /// <param name="_item">值</param>
    public void Add(string _name, UnityEngine.Object _item)
    {
        // Empty names and duplicates are dropped without an error, so Add never overwrites an
        // existing value.
        if (string.IsNullOrEmpty(_name))
            return;
        if (Keys.Contains(_name))
            return;
        Keys.Add(_name);
        Values.Add(_item);
    }
    /// <summary>
    /// 移除某Key
    /// </summary>
    /// <param name="_name">键</param>
    public void Remove(string _name)
    {
        int index = IndexOf(_name);
        if (index >= 0)
        {
            Keys.RemoveAt(index);
            Values.RemoveAt(index);
        }
    }
    /// <summary>
    /// 标志删除某Key
    /// </summary>
    /// <param name="_name">键</param>
    public void SignToDelete(string _name)
    {
        // The index is recorded, not the name. A Remove or Add before FlushDelete can shift
        // positions, so the mark would then point at a different entry.
        int index = IndexOf(_name);
        if (index >= 0)
            DeltedSingn.Add(index);
    }
    /// <summary>
    /// 批量清理
    /// </summary>
    public void FlushDelete()
    {
        // Duplicate marks are merged, and indices are removed from highest to lowest so each
        // removal leaves the lower pending indices in place. For example, marks [1,3,1] remove
        // index 3 and then index 1.
        foreach (var item in DeltedSingn.Distinct().OrderByDescending(i => i).ToList())
        {
            Keys.RemoveAt(item);
            Values.RemoveAt(item);
        }
        DeltedSingn.Clear();
    }
}
