/*
 * Test hook that plays the approach action on its owner manager, passing Target as the parameter.
 */
using UnityEngine;

public class NATest_Apporach : NFTest<NActionManager>
{
    public NUnit Target;
    protected override void DoTest()
    {
        base.DoTest();
        Owner.Play(NAType.stApproach, Target);
    }
}
