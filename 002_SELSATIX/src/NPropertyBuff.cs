/*
 * Creates a buff that adds an attribute modifier group, parsed from str_BuffData, to the owner on
 * the first Begin and removes it on End when RemoveWhenEnd is set.
 */
using UnityEngine;
using System;
using SELSATIX;
using ObteTia;
using SELSATIX.U3D.Frame;

[AddComponentMenu("NFrame/Buff/PropertyBuff")]
public class NPropertyBuff : NBuff
{
    protected TPAAnnexGroup AnnexB;

    public string BuffData;
    public string str_BuffData;
    /// <summary>
    /// Buff结束是否移除Buff属性，只有当前buff属性非基础属性，如果是基础属性则设置为false：Buff消失时，不会再次减Buff生效时加的数值
    /// </summary>
    public bool RemoveWhenEnd = true;

    // Use this for initialization
    void Awake()
    {
    }
    protected override void Start()
    {
        base.Start();
    }
    protected override void OnBegin()
    {
        base.OnBegin();
        // BuffAffect is true during a Refresh, so the group is not added twice.
        if (BuffAffect == false && Manager.Owner != null)
        {
            AnnexB = TPAAnnexGroup.CreateFromNStr(str_BuffData);
            Manager.Owner.Attribute.AddAnnexGroup(AnnexB);
        }
    }

    protected override void OnEnd()
    {
        base.OnEnd();
        if (RemoveWhenEnd && Manager != null && Manager.Owner != null)
        {
            // AnnexB stays null if OnBegin never added a group.
            Manager.Owner.Attribute.RemoveAnnexGroup(AnnexB);
        }
    }
}
