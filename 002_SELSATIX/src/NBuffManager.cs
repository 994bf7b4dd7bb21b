/*
 * Holds the buffs of one unit, grouped by type name. Each type gets a child GameObject with an
 * NBuffTypeManager that decides whether a new buff may be added, and the buffs become children of
 * that object. TypeDict maps type names to those managers. Each type manager removes its own entry
 * when its last buff is gone. Buffs report their start and end by SendMessage to OnBuffBegin and
 * OnBuffEnd here. Queries either match an exact type inside its type group or match a hex category
 * across all descendants.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX;

/// <summary>
/// BuffManager - 根据类型来统一管理 buff，判定新的BUff是否成功覆盖。
/// </summary>
[AddComponentMenu("NFrame/Buff/BuffManager")]
public class NBuffManager : MonoBehaviour
{
	public NUnit Owner;

    public string path = "Prefabs/Effects/";

    /// <summary>
    /// 根据Buff字典查找 某类型的Buff语句块。
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public NBuffTypeManager this[string type]
    {
        get {
            // Returns null for a type that has no type manager yet.
            if(TypeDict.ContainsKey(type))
            {
                return TypeDict[type];
            }
            return null;
        }
    }
    /// <summary>
    /// NBuffTypeManager , Key:装载该种类型的Buff 的父节点
    /// </summary>
    public Dictionary<string, NBuffTypeManager> TypeDict = new Dictionary<string, NBuffTypeManager>();

    void Start()
    {
        // Falls back to the nearest NUnit in the ancestors when Owner is not assigned.
        if (Owner == null && transform.parent != null) Owner = transform.GetComponentInParent<NUnit>();
    }
    /// <summary>
    /// 为caster 所属的NUnit装上stateObj描述的 Buff语句块。
    /// </summary>
    /// <param name="caster">施法者对象</param>
    /// <param name="stateObj">配表中的状态对象数据</param>
    public void AddBuff(NUnit caster,NKStateObject stateObj)
    {
        NBuffTypeManager bm_type;
        //装上buff语句块。
        if (!TypeDict.TryGetValue(stateObj.type, out bm_type))
        {
            GameObject typeObj = GetTypeBuff(stateObj.type);
            bm_type = typeObj.AddComponent<NBuffTypeManager>();
            TypeDict.Add(stateObj.type, bm_type);
        }
        //利用BuffTypeManager 将Buff加上去
        bm_type.SyncAddBuff(caster, stateObj);
    }

    /// <summary>
    /// 如果不存在类型对应的buff，创建一个子节点并赋予相应类型名字。
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public GameObject GetTypeBuff(string type)
    {
        GameObject go_typebuffObj = null;
        //components by this.transform;
        Component[] components = transform.GetComponentsInChildren<Component>();
        foreach (Component c in components)
        {
            if (c.name.Equals(type))
            {
                go_typebuffObj = c.gameObject;
                break;
            }
        }
        //if not exists.
        if (go_typebuffObj == null)
        {
            // The new type node is placed at the manager with identity local position, rotation
            // and scale.
            go_typebuffObj = new GameObject(type);
            go_typebuffObj.transform.parent = transform;
            go_typebuffObj.transform.localPosition = Vector3.zero;
            go_typebuffObj.transform.localRotation = Quaternion.identity;
            go_typebuffObj.transform.localScale = Vector3.one;
        }//end if
        return go_typebuffObj;
    }
    /// <summary>
    /// Get buffs by type
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public NBuff[] GetBuffByType(NBufferType type)
    {
        List<NBuff> blist = new List<NBuff>();

        NBuffTypeManager manager;
        // Only the group keyed by the enum name is searched, so buffs of this type filed under
        // another key are not found.
        if (TypeDict.TryGetValue(type.ToString(), out manager))
        {
            //Buff 脚本所附着的GameObject---name代表了buff的种类。而buff脚本的buff类型表示其是那一种Buff；
            NBuff[] nbuffs = manager.GetComponentsInChildren<NBuff>();
            foreach (NBuff nbuff in nbuffs)
            {
                if (nbuff.Type == type) blist.Add(nbuff);
            }
        }
        return blist.ToArray();
    }
    /// <summary>
    /// Whether has buff of type
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool HasBuffOfType(NBufferType type)
    {
        NBuff[] buffs = GetBuffByType(type);
        return buffs.Length > 0;
    }
	
	public bool HasBuffOfType(string type)
	{
		// Enum.Parse throws for a name that is not an NBufferType member.
		NBufferType  _type = (NBufferType)System.Enum.Parse(typeof(NBufferType),type);
		return HasBuffOfType(_type);
	}

    #region Func

    #region Sync...

    void SyncOwnerState()
    {
        if (Owner == null) return;
    }
    #endregion

    #region OnBuffBegin/End sendmessage
    void OnBuffBegin(NBuff Sender)
    {
        SyncOwnerState();
    }
    /// <summary>
    /// Deferred by 0.05 s because the ending buff's attribute changes are not yet visible, as the
    /// comment below notes.
    /// </summary>
    void OnBuffEnd(NBuff Sender)
    {
        //不能马上取得最新的 attr 数据。
        this.Invoke("SyncOwnerState", 0.05f);
    }
    #endregion
    /// <summary>
    /// 根据buff类型获取对应的Buffs数组
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public NBuff[] GetBuffUnderType(NBufferType type)
    {
        List<NBuff> bl = new List<NBuff>();
        NBuff[] buffs = transform.GetComponentsInChildren<NBuff>();
        foreach (NBuff buff in buffs)
        {
            // IsUnder matches by hex category, so cleaning 0x10 also catches 0x11 through 0x1F.
            if (buff.IsUnder(type)) bl.Add(buff);
        }
        return bl.ToArray();
    }
    /// <summary>
    /// 根据类型移除对应的Buff
    /// </summary>
    /// <param name="type"></param>
    public void CleanBuffUnderType(NBufferType type)
    {
        NBuff[] buffs = GetBuffUnderType(type);
        if (buffs == null) return;
        foreach (NBuff buff in buffs)
        {
            // End destroys the buff only after 0.01 s, so it remains in the hierarchy for the rest
            // of this frame.
            buff.End();
        }
    }
    /// <summary>
    /// 移除所有Buff
    /// </summary>
    public void ResetBuffManager()
    {
        NBuff[] buffs = transform.GetComponentsInChildren<NBuff>();
        foreach (NBuff buff in buffs)
        {
            // The null check skips buffs that Unity already reports as destroyed.
            if (buff != null) buff.End();
        }
    }
    /// <summary>
    /// For off line recovering...,celarBuff
    /// </summary>
    public void ClearBuff()
    {
        NBuff[] buffs = transform.GetComponentsInChildren<NBuff>();
        foreach (NBuff buff in buffs)
        {
            if (buff != null) buff.End();
        }
    }
    /// <summary>
    /// 随对象死亡，清空Buff
    /// </summary>
    public void UnitDead()
    {
        ResetBuffManager();
    }

    #endregion
}
