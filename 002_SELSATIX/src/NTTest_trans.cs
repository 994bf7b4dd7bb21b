/*
 * Test hook that plays the move-to action, passing the position of Pos as the parameter.
 */
using UnityEngine;

public class NTTest_trans : NFTest<NActionManager>
{
    public Transform Pos;
    protected override void DoTest()
    {
        base.DoTest();
        Owner.Play(NAType.stMoveTo, Pos.position);
    }
}
