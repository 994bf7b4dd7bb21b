/*
 * Creates a repeating buff that applies negative RepeatHP to the owner's attributes at Begin and
 * again on every Interval tick.
 */
using UnityEngine;
using ObteTia;

/// <summary>
/// 重复型Buff
/// </summary>
[AddComponentMenu("NFrame/Buff/RepeatingBuff_HP")]
public class NRepeatingBuff_HP : NRepeatingBuff
{
    public float RepeatHP;

    public float RandomMax = 1f;

    public float RandomMin = 1f;

    protected override void Start()
    {
        base.Start();
        if (Manager != null)
        {
        }
    }

    protected override void OnBegin()
    {
        base.OnBegin();
        if (Manager.Owner != null)
        {
            TPHurt hurt = new TPHurt();
            // RepeatHP 10 with the default range 1 to 1 gives DamgeBase -10.
            hurt.DamgeBase = -1 * RepeatHP * UnityEngine.Random.Range(RandomMin, RandomMax);
            hurt.isHited = true;
            hurt.Dodged = false;
            Manager.Owner.Attribute.Effect(hurt);
        }//end if
    }

    protected override bool OnEffect()
    {
        // The base call gates the tick and also records its time, so it must run first.
        if (base.OnEffect() == false) return false;
        if (Manager.Owner != null)
        {
            TPHurt hurt = new TPHurt();
            hurt.DamgeBase = -1 * RepeatHP * UnityEngine.Random.Range(RandomMin, RandomMax);
            hurt.isHited = true;
            hurt.Dodged = false;
            Manager.Owner.Attribute.Effect(hurt);
        }
        return true;
    }
}
