/*
 * Settles a hit from an opposing unit as damage. After the base settle step, CalcDamage looks up
 * the profession restraint rate and divides the caster's attack by the target's defence to get a
 * hurt. It negates the hurt and applies it to the target's attributes. It then adds hate, records
 * the damage, places the hit effect, applies any state buff and forwards a heal request for BLOOD
 * executers.
 */
using System;
using UnityEngine;
using SELSATIX.U3D;
using SELSATIX.U3D.Sprite;

public class NKDamager : NKHiter
{
    public NKDamager()
    {
        // Sets the camp relation this hitter works with to crOppose.
        m_Camp = NUCamp.CAMPRELATION.crOppose;
    }

    //攻击结算
    protected override void Settle(NUnit caster, NSDOTweenSprite sprite, NUnit target)
    {
        base.Settle(caster, sprite, target);
        CalcDamage(caster, sprite, target);
    }
    /// <summary>
    /// 计算伤害
    /// </summary>
    /// <param name="caster"></param>
    /// <param name="sprite"></param>
    /// <param name="target"></param>
    void CalcDamage(NUnit caster, NSDOTweenSprite sprite, NUnit target)
    {
        if (caster == null || caster.Attribute == null || target == null || target.Attribute == null)
        {
            return;
        }
        int _prof = (int)caster.Attribute.iPropDict[TP_IPropType.IPT_PROF].value;
        int _targetprof = (int)target.Attribute.iPropDict[TP_IPropType.IPT_PROF].value;
        //按双方职业查询克制关系
        RestrainObject _RestrainObj = caster.m_SkillManager.mRestrainConfig.GetItem(_prof, _targetprof);

        float _restrain_rate = _RestrainObj.restrain_rate;
        ObteTia.TPAttacky _att = caster.Attribute.GetAtt(_restrain_rate);
        ObteTia.TPDefency _def = target.Attribute.GetDef();
        ObteTia.TPHurt _hurt = _att / _def;
        //伤害取负值，作为生命的减少量
        _hurt.DamgeBase *= -1;
        _hurt.DamgeCC *= -1;

        if (sprite != null && sprite.m_Executer != null)
        {
            // When the sprite has an executer, its DmgPercent is passed along with the hurt.
            target.Attribute.Effect(_hurt, sprite.m_Executer.DmgPercent);
        }
        else
        {
            target.Attribute.Effect(_hurt);
        }
        //来自谁的伤害 (negated above, so a hit is below 0)
        if (_hurt.Damage < 0)
        {
            //被伤害增加仇恨
            if (target.m_AIManager != null && target.m_AIManager.m_TargetSelector != null)
            {
                target.m_AIManager.m_TargetSelector.AddHate(caster, -_hurt.Damage);
            }
            TP_RaidBattle_DataCollector.AddDamageRecord(sprite.FromActionType, -_hurt.Damage, caster, target);
        }

        //如是受击
        if (_hurt.isHited && sprite.Mod_TargetMountEff != null)
        {
            GameObject _targeteff = null;
            //如果已有实例
            if (sprite.m_InstaneMod_TargeMountEff != null)
            {
                _targeteff = sprite.m_InstaneMod_TargeMountEff;
            }
            else
            {
                _targeteff = (GameObject)GameObject.Instantiate(sprite.Mod_TargetMountEff);
                sprite.m_InstaneMod_TargeMountEff = _targeteff;
            }
            Transform _mymout = target.GetMount(sprite.MountEff_TargetMount.ToString());
            _targeteff.transform.position = _mymout.position;
            _targeteff.transform.rotation = _mymout.rotation;
            if (!_targeteff.activeInHierarchy)
            {
                _targeteff.SetActive(true);
            }
        }
        //如果有状态
        if (!string.IsNullOrEmpty(sprite.m_Executer.state) && target != null && target.BuffManager != null)
        {


            //获得技能攻击方或者作用方的状态
            NKStateObject _stateobj = caster.m_SkillManager.mStateConfig[sprite.m_Executer.state];
            target.BuffManager.AddBuff(caster, _stateobj);
        }
        //如果该执行器执行的动作为回血
        if ("BLOOD".Equals(sprite.m_Executer.flag))
        {
            // The receiving component's DamageFeedback, if it has one, gets the caster;
            // NKExecuter's version heals every living unit friendly to the caster.
            sprite.m_Executer.SendMessage("DamageFeedback", caster, SendMessageOptions.DontRequireReceiver);
        }
    }


}
