/*
 * Gathers target Transforms for a skill into Collection. Init reads the target mode and count from
 * the owner's skill object, Start takes the unit manager as selector, and Collect asks the
 * selector to prepare a target list for the owner's unit and then fills Collection by mode.
 * Available reports whether the last collection holds at least one target. Init and Start must
 * both have run before Collect can fill anything.
 */
using System;
using UnityEngine;

/// <summary>
/// 目标收集器
/// </summary>
public class NKCollecter : NKSub
{
    /// <summary>
    /// 目标模式
    /// </summary>
    public enum NKTargetModel
    {
        /// <summary>
        /// 无要求
        /// </summary>
        tmNone  = 0xFFFF,
        /// <summary>
        /// 伤害所有（默认）
        /// </summary>
        tmAny   = 0x00,
        //
        // 摘要:
        //     伤害类目标。
        tmDamage         = 0x00FF,
        /// <summary>
        /// 针对伤害 最高仇恨的一方。 
        /// </summary>
        tmHatest = 0x01,
        //
        // 摘要:
        //     针对伤害 随机对象。
        tmRandomEmeny = 0x02,
        //
        // 摘要:
        //     针对伤害 最近对象。
        tmNearestEmeny = 0x03,
        //
        // 摘要:
        //     针对伤害 最远对象。
        tmFarestEmeny = 0x04,
        //
        // 摘要:
        //     针对伤害 最需要治疗对象
        tmWeakestEmeny = 0x05,

        tmEmenyAll = 0x06,

        //
        // 摘要:
        //     治疗类目标。
        tmHeal               = 0xFF00,
        //
        // 摘要:
        //     针对治疗[最近队员]
        tmFriendest = 1 << 8,
        //
        // 摘要:
        //     针对治疗随机队员。
        tmRandomFriend = 2 << 8,
        //
        // 摘要:
        //     针对治疗 最近队员。
        tmNearestFriend = 3 << 8,
        //
        // 摘要:
        //     针对治疗 最远队员。
        tmFarestFriend = 4 << 8,
        //
        // 摘要:
        //     针对治疗 最残血队员。
        tmWeakestFriend = 5 << 8,

        //
        // 摘要:
        //     自己；
        tmSelfAll = 6 << 8,
    }

     /// <summary>
     /// Parsed by Init from the skill object's mode name; it drives the switch in Collect.
     /// </summary>
     public NKTargetModel mTargetModel;

     public IUSelector<Transform> mSelector;

     public Transform[] Collection;

    public float Range= float.MaxValue;

    public int MaxCount = 1;

    private bool mAvailable = true;
    /// <summary>
    /// Recomputed on each read from Collection, so it reflects the most recent Collect.
    /// </summary>
    public bool Available
    {
        get { return CheckCollect(); }
    }

    public void Init()
    {
        // Enum.Parse throws if the configured name is not a member of NKTargetModel.
        mTargetModel = (NKTargetModel)Enum.Parse(typeof(NKTargetModel), Owner.SkillObject.TargetModel);
        MaxCount = Owner.SkillObject.TargetCount;
    }


    protected void Start()
    {
        mSelector = NFUnitManager.Instance;
    }
    /// <summary>
    /// 收集到的集合数
    /// </summary>
    private int CollectCount
    {
        get { if (Collection != null)
            {
                return Collection.Length;
            }
            return 0; }
    }
    private bool CheckCollect()
    {
        if (Collection == null||CollectCount<1)
        {
            return false;
        }
        return true;

    }
    /// <summary>
    /// 按照目标进行筛选
    /// </summary>
    public void Collect()
    {
        // Until Start has run mSelector is null, and Collect leaves Collection untouched.
        if (mSelector!=null)
        {
            // tmNone skips the selector entirely, so Collection keeps whatever it held.
            if (mTargetModel == NKTargetModel.tmNone)
            {
                return;
            }
            //此处向选择器器申请返回设定好的目标组
            mSelector.Selection.SetTargetList(mTargetModel,Owner.AM.Owner);
            // Only these five modes assign Collection; any other mode, such as tmHatest or a heal
            // mode, keeps the previous value.
            switch (mTargetModel)
            {
                case NKTargetModel.tmSelfAll:Collection = mSelector.Selection.GetSelfAll();break;
                // tmAny, the zero value, gathers the same list as tmEmenyAll.
                case NKTargetModel.tmAny: 
                    Collection = mSelector.Selection.GetEmenyAll(); break;
                case NKTargetModel.tmEmenyAll: 
                    Collection = mSelector.Selection.GetEmenyAll(); break;
                case NKTargetModel.tmFarestEmeny:
                    // Passes the owner's position with Range and MaxCount; after Init, MaxCount
                    // holds the skill's TargetCount.
                    Collection = mSelector.Selection.GetByFarestDistance(
                        Owner.AM.Owner.transform.position,
                        Range,MaxCount); break;
                case NKTargetModel.tmNearestEmeny:
                    Collection = mSelector.Selection.GetByNearestDistance(
                        Owner.AM.Owner.transform.position,
                        Range, MaxCount); break;
            }
        }
    }
}
