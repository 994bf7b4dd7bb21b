/*
 * Step event that asks the caster's NKSkill to release. Start caches the component, but Do looks
 * it up again from the caster on every call. Because of this, the cached value, or one set through
 * RequestSetSkill, is replaced before it is used.
 */
using UnityEngine;

public class NAStepEvent_SkillRelease : NAStepEvent
{
    protected NKSkill SkillOWner;
    
    protected override void Start()
    {
        base.Start();
        if (Step != null && Step.Action != null&&Step.Action.Caster!=null)
        {
            SkillOWner = Step.Action.Caster.GetComponent<NKSkill>();
        }
    }
    public override void Do()
    {
        if (Step != null && Step.Action != null && Step.Action.Caster != null)
        {
            // Overwrites SkillOWner, so the value from RequestSetSkill does not reach
            // RequestRelease.
            SkillOWner = Step.Action.Caster.GetComponent<NKSkill>();
            if (SkillOWner != null) {
                SkillOWner.RequestRelease();
            }
        }
    }

    //设置本次应用技能
    protected void RequestSetSkill(NKSkill _skill) {
        SkillOWner = _skill;
    }

}
