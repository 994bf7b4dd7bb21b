/*
 * Resolves a hit for the friendly camp. The constructor sets crFriendly as the relation NKHiter
 * checks, and Settle runs the base step and then CalcDamage. CalcDamage looks up the restraint
 * rate for the caster and target professions, builds a TPHurt from the caster's attack and the
 * target's defense, and applies it. It then places a reused hit effect at the target's mount and
 * may add a state buff. Feedback applies a flat hurt equal to the caster's FBHeal.
 */
using System;
using UnityEngine;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Sprite;
using ObteTia;

//治疗者
public class NKHealer:NKHiter
{
    public NKHealer()
    {
        m_Camp = NUCamp.CAMPRELATION.crFriendly;
    }

    //override var
    protected override void Settle(NUnit caster, NSDOTweenSprite sprite, NUnit target)
    {
        base.Settle(caster, sprite, target);
        CalcDamage(caster, sprite, target);
    }

    //private method
    private void CalcDamage(NUnit caster, NSDOTweenSprite sprite, NUnit target)
    {
       // Nothing is applied when caster, target or either attribute set is missing.
       if(caster == null || caster.Attribute == null || target == null || target.Attribute == null) return;

        int attacker_profession   = (int)caster.Attribute.iPropDict[TP_IPropType.IPT_PROF].value;
        int defencer_profession   = (int)target.Attribute.iPropDict[TP_IPropType.IPT_PROF].value;

        // A profession pair missing from the table gives rate 1 (see RestrainConfig.GetItem).
        RestrainObject restrainObject = caster.m_SkillManager.mRestrainConfig.GetItem(attacker_profession, defencer_profession);
        float restrain_rate = restrainObject.restrain_rate;
        TPAttacky aTPAttacky = caster.Attribute.GetAtt(restrain_rate);
        TPDefency aTPDefency = target.Attribute.GetDef();
        // The division operator defined on TPAttacky and TPDefency produces the hurt record.
        TPHurt aTPHurt = aTPAttacky / aTPDefency;


        // When the sprite has an executer, its DmgPercent is passed along with the hurt.
        if (sprite != null && sprite.m_Executer != null)
        {
            target.Attribute.Effect(aTPHurt, sprite.m_Executer.DmgPercent);
        }
        else
        {
            target.Attribute.Effect(aTPHurt);
        }
        if (aTPHurt.isHited && sprite != null && sprite.Mod_TargetMountEff != null)
        {
            GameObject beHitEffInstance = null;
            // The effect object is created once per sprite, stored on it and reused, so later hits
            // only move and re-activate it.
            if (sprite.m_InstaneMod_TargeMountEff != null)
            {
                beHitEffInstance  = sprite.m_InstaneMod_TargeMountEff;
            }
            else
            {
                beHitEffInstance = GameObject.Instantiate(sprite.Mod_TargetMountEff) as GameObject;
                sprite.m_InstaneMod_TargeMountEff = beHitEffInstance;

            }
            Transform mount = target.GetMount(sprite.MountEff_TargetMount.ToString());
            beHitEffInstance.transform.position = mount.position;
            beHitEffInstance.transform.rotation = mount.rotation;
            // The reused effect may have been hidden since the last hit.
            if (!beHitEffInstance.activeInHierarchy)
            {
                beHitEffInstance.SetActive(true);
            }
        }

        // The executer's state name is looked up in the caster's state table. An unknown name
        // gives null, which is passed to AddBuff as is.
        if(sprite != null && sprite.m_Executer != null && !string.IsNullOrEmpty(sprite.m_Executer.state) && target!=null && target.BuffManager != null)
        {
            NKStateObject state = caster.m_SkillManager.mStateConfig[sprite.m_Executer.state];
            target.BuffManager.AddBuff(caster, state);
        }
        if(sprite != null && sprite.DestroyWhenEffect)
        {
        }
    }

    protected override void Feedback(NUnit caster, NUnit target)
    {
        TPHurt aHurt = new TPHurt();
        aHurt.isHited = true;
        // The heal amount goes in as DamgeBase, with DamgeCC fixed at 0.
        aHurt.DamgeBase = caster.Attribute.FBHeal;
        aHurt.DamgeCC = 0;
        target.Attribute.Effect(aHurt);
    }

    private void ShowTips(NUnit target)
    {
        // Shows the game text stored under "feedback_hel" at the target's own transform.
        Transform aMountTransform = target.transform;
        WorldUIRoot.AddInfo(NFrame.GTConfig["feedback_hel"], 0, aMountTransform);
    }
}
