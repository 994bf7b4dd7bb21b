/*
 * Test hook that plays the face-to action on its owner manager, with Target as the parameter.
 */
using UnityEngine;

public class NAtest_faceTO : NFTest<NActionManager>
{
    public NUnit Target;
    protected override void DoTest()
    {
        base.DoTest();
        Owner.Play(NAType.stFaceTo, Target);
    }
}
