/*
 * Base class for hit resolvers. Execute and ExecuteFb call the virtual Settle or Feedback only
 * when NUCamp.Relation accepts the caster and target camps for m_Camp, which subclasses such as
 * NKHealer set in their constructor.
 */
using UnityEngine;
using SELSATIX.U3D.Sprite;

public class NKHiter {

    protected NUCamp.CAMPRELATION m_Camp;

    public NKHiter()
    {

    }
    public void Execute(NUnit _caster, NSDOTweenSprite sprite, NUnit _target)
    {
        if(NUCamp.Relation(_caster.m_Camp, _target.m_Camp, m_Camp))
        {
            Settle(_caster, sprite, _target);
        }
    }

    protected virtual void Settle(NUnit _caster, NSDOTweenSprite sprite, NUnit _target)
    {
    }

    public void ExecuteFb(NUnit _caster, NUnit _target)
    {
        if (NUCamp.Relation(_caster.m_Camp, _target.m_Camp, m_Camp))
        {
            Feedback(_caster, _target);
        }
    }

    protected virtual void Feedback(NUnit caster, NUnit target)
    {

    }
}
