/*
 * Decides whether a new buff of one type may be added, creates it, and shows the shared visual
 * effect for the whole group. SyncAddBuff copies the type, mount and prefab from the state row,
 * then starts the AddBuff coroutine. The coroutine applies the overlay rule in CheckBuffAdded,
 * waits a frame, creates the buff component under this node, and loads the effect only when no
 * buff of this type was present. Buffs ending here send OnBuffEnd upward. This object then deletes
 * itself and its dictionary entry once it has no children left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX;
using SELSATIX.U3D.Sprite;
using SELSATIX.U3D.Frame;

/// <summary>
/// NBuffTypeManager
/// </summary>
[AddComponentMenu("NFrame/Buff/NBuffTypeManager")]
public class NBuffTypeManager : MonoBehaviour
{
    public NEffect Effect;
    public string Prefab;
    public NBufferType BuffType;
    public NMountType Mount;

    NBuffManager _owner;
    /// <summary>
    /// 持有者
    /// </summary>
    public NBuffManager Owner
    {
        get {
            // Looks up the NBuffManager in the ancestors on first access and caches it.
            if (_owner == null) _owner = GetComponentInParent<NBuffManager>();
            return _owner; 
        }
    }

    public void SyncAddBuff(NUnit caster, NKStateObject stateObj)
    {
        #region params sync..
        // Enum.Parse throws if stateObj.type or stateObj.mount is not a member name.
        BuffType = (NBufferType)(int)System.Enum.Parse(typeof(NBufferType), stateObj.type);
        Mount = (NMountType)(int)System.Enum.Parse(typeof(NMountType), stateObj.mount);
        Prefab = stateObj.prefab;
        #endregion
        StartCoroutine(AddBuff(caster, stateObj));
    }
    /// <summary>
    /// Need notify...
    /// </summary>
    /// <returns></returns>
    IEnumerator AddBuff(NUnit caster, NKStateObject stateObj)
    {
        #region 检查，Buff 添加逻辑、类型关联...
        //检查新的Buff语句块
        bool isSuccess = CheckBuffAdded(caster , stateObj);
        if (!isSuccess)
        {
            yield break;
        }
        // Buffs ended by CheckBuffAdded are destroyed after a delay; this yield lets a frame pass
        // before the count below.
        yield return 0;//waiting for destroy-function...

        //是否需要资源预加载。
        bool shouldEff = false;
        // The count is taken before the new buff exists, so only the first buff in an empty group
        // loads the effect.
        if (GetBuffs().Length == 0) { shouldEff = true; }
        //创建一条Buff 语句：添加Script属性，配置Script属性...,产生BUff生效
        NBuff added = CreatNBuff(caster, stateObj);

        //预加载特效资源: 加载buff特效
        if (shouldEff) { StartCoroutine(PrepareEffect()); }
        #endregion
    }

    /// <summary>
    /// Get buffs current type manager in ChildrenObjects.
    /// </summary>
    /// <returns></returns>
    public NBuff[] GetBuffs()
    {
        List<NBuff> bl = new List<NBuff>();
        NBuff[] nbuffs = transform.GetComponentsInChildren<NBuff>();
        foreach (NBuff nbuff in nbuffs)
        {
            if (nbuff.Type == BuffType) bl.Add(nbuff);
        }
        return bl.ToArray();
    }
    /// <summary>
    /// preload sprite.
    /// </summary>
    /// <returns></returns>
    public IEnumerator PrepareEffect()
    {
        //Load　Preload流程（异步）
        ResourceRequest ReRq = Resources.LoadAsync<NEeffctSprite>(Owner.path + Prefab);
        if (ReRq == null) yield break;
        while (!ReRq.isDone)
        {
            yield return 0;
        }

        if (ReRq.isDone && ReRq.asset != null)
        {
            #region MyRegion
            //创建需要的特效组件和脚本
            Effect = gameObject.GetComponent<NEffect>();
            // An NEffect already on this object is reused, so every buff of this type shares one
            // effect.
            if (Effect == null) Effect = gameObject.AddComponent<NEffect>();
            NEeffctSprite sprite = (NEeffctSprite)ReRq.asset;

            //特效的生命周期选在了NBuff的配表时间，所以这里要设定为无限。
            sprite.MirrMount = Mount;
            sprite.Life = float.MaxValue;
            sprite.Sync_Pos = sprite.Sync_Rota = sprite.Sync_Scale = true;
            Effect.Mod_Efft = sprite;
            //生成特效。
            Effect.Begin(Owner.Owner);
            #endregion
        }//end if
        // Tips are shown even if the asset failed to load.
        ShowTips();
    }

	void ShowTips()
	{
        //展示提醒信息
        if (Owner.Owner == null) return;
		// The mount point is looked up by the NMountType member name.
		Transform tmp = Owner.Owner.GetMount (Mount.ToString ());
		switch (BuffType) {
		case NBufferType.dot:
			WorldUIRoot.AddInfo(NFrame.GTConfig["buff_dot"],0 , tmp );
			break;
		case NBufferType.slower:
			WorldUIRoot.AddInfo(NFrame.GTConfig["buff_slower"],0 , tmp );
			break;
		case NBufferType.weak:
			WorldUIRoot.AddInfo(NFrame.GTConfig["buff_weak"],0 ,tmp  );
			break;
		default:
			Debug.LogError("ShowTips. BuffType: "+BuffType +" not exists.");
			break;
		}
    }

    /// <summary>
    /// 根据变量创建Buff语句块 - Buff数据获取
    /// </summary>
    /// <returns>返回创建的buff语句</returns>
    NBuff CreatNBuff(NUnit caster, NKStateObject stateObj)
    {
        NBuff creatNBuff = null;
        GameObject NObj = new GameObject(stateObj.state_symbol);
        NBufferType buffType = (NBufferType)(int)System.Enum.Parse(typeof(NBufferType), stateObj.type);
        // Only dot, slower and weak get a component; any other type logs an error and returns
        // null.
        switch (buffType)
        {
            case NBufferType.dot:
                NRepeatingBuff_HP repeatingBuff = NObj.AddComponent<NRepeatingBuff_HP>();
                // For dot, power is read as a single number, while weak passes it on as a data
                // string.
                repeatingBuff.RepeatHP = System.Convert.ToSingle(stateObj.power);
                repeatingBuff.Interval = stateObj.interval;
                creatNBuff = repeatingBuff;
                break;
            case NBufferType.slower:
                NFlagBuff fb = NObj.AddComponent<NFlagBuff>();
                creatNBuff = fb;
                break;
            case NBufferType.weak:
                NPropertyBuff pb = NObj.AddComponent<NPropertyBuff>();
                pb.str_BuffData = stateObj.power;
                creatNBuff = pb;
                break;
            default:
                Debug.LogError("CreatNBuff, type: " + buffType + " not exists.");
                break;
        }
        //create successful componant..........yes.
        if (creatNBuff != null)
        {
            //prepare for NBuff Componant...init
            creatNBuff.Manager = Owner;
            creatNBuff.InitOwner(caster);
            // The buff is parented under this type's node, found or created by name through
            // GetTypeBuff.
            creatNBuff.transform.parent = Owner.GetTypeBuff(stateObj.type).transform;
            creatNBuff.transform.localPosition = Vector3.zero;
            creatNBuff.transform.localRotation = Quaternion.identity;
            creatNBuff.transform.localScale = Vector3.one;
            //common params
            creatNBuff.BuffID = stateObj.state_symbol;
            creatNBuff.Type = buffType;
            creatNBuff.Life = stateObj.life;
            // Enum.Parse throws if the overlay text is not coexist, longest or maxpower.
            NBufferAdding buffAdding = (NBufferAdding)(int)System.Enum.Parse(typeof(NBufferAdding), stateObj.overlay);
            creatNBuff.Overlay = buffAdding;
            creatNBuff.Prefab = stateObj.prefab;
            creatNBuff.Mount = stateObj.mount;
        }//end
        return creatNBuff;
    }

    /// <summary>
    /// 产生Buff，检查Buff添加结果.
    /// </summary>
    /// <param name="Added">新追加的Buff</param>
    /// <returns>能生效则返回true， 不能生效则返回false</returns>
    bool CheckBuffAdded(NUnit Sender, NKStateObject Added)
    {
        if (enabled == false) return false;
        if (Added == null) return false;
        if (Owner == null) return false;
        bool result = false;
        NBufferType addType = (NBufferType)(int)System.Enum.Parse(typeof(NBufferType), Added.type);
        NBufferAdding overlay = (NBufferAdding)(int)System.Enum.Parse(typeof(NBufferAdding), Added.overlay);
        switch (overlay)
        {
            case NBufferAdding.coexist:
                // With coexist, the new buff is always added alongside the existing ones.
                result = true;
                break;
            case NBufferAdding.longest:                      //根据当前类型获取Buff数组
                NBuff[] lefts = Owner.GetBuffByType(addType);
                if (lefts.Length == 0) { result = true; break; }
                foreach (NBuff left in lefts)
                {
                    if (left == null) continue;
                    // Each existing buff with less time left than the new life is ended, and the
                    // scan stops at the first one that lasts at least as long. With left times 3
                    // and 8 and a new life of 5, the first buff is ended, then the scan stops and
                    // returns false.
                    if (left.LeftTime() < Added.life)
                    {
                        left.End();                            //End left buff.. destroy.
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }//end if
                }//end foreach
                break;//end 2
            case NBufferAdding.maxpower:
                NBuff[] powerLefts = Owner.GetBuffByType(addType);
                if (powerLefts.Length == 0) { result = true; break; }
                // The power text between '[' and ']' is split on ':', and the second part is the
                // value. For example, "[a:30]" gives 30. Missing brackets or a missing ':' part
                // make this parse fail.
                string power = (string)Added.power.Between("[", "]");
                string[] powerparams = power.Split(':');
                float powervalue = System.Convert.ToSingle(powerparams[1]);
                foreach (NBuff left in powerLefts)
                {
                    if (left == null) continue;
                    // Same scan as longest, but it compares Power against the parsed value.
                    if (left.Power < powervalue)
                    {
                        left.End();                            //End left buff.. destroy.
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }//end if
                }//end foreach
                break;
            default:
                Debug.LogError("CheckBuffAdded. Error Overlay: " + overlay + " in table StateInfo.");
                result = false;
                break;
        }//end switch
        return result;
    }

    #region Buff Effects...Control func
    /// <summary>
    /// buff stop
    /// </summary>
    void OnBuffEnd()
    {
        //查看当前的状态，确定车否销毁
        this.Invoke("DestroyObj", 0.02f);
    }

    /// <summary>
    /// 销毁操作（此时特效脚本都销毁了...销毁比较好）
    /// </summary>
    void DestroyObj()
    {
        // Cleanup runs only when no buff children remain, since a later add may have brought new
        // ones.
        if (transform.childCount <= 0)
        {
            //清除管理
            Owner.TypeDict.Remove(BuffType.ToString());
            //Effect
			if(Effect != null && Effect.Mod_Efft_Obj != null) Destroy(Effect.Mod_Efft_Obj);
            Destroy(gameObject);
        }//end if
    }
    #endregion

}
