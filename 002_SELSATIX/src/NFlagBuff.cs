/*
 * Creates a buff whose OnEffect reports true on every step and that has no other effect.
 */
using UnityEngine;

public class NFlagBuff : NBuff
{
    protected override bool OnEffect()
    {
        return true;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnBegin()
    {
        base.OnBegin();
    }
}
