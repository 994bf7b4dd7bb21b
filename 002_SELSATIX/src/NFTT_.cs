/*
 * Test component for an NFSystem owner; pressing its key runs the base DoTest.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D;

public class NFTT_ : NFTest<NFSystem>
{
    protected override void DoTest()
    {
        base.DoTest();
    }
}
