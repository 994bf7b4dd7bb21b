/*
 * Test components: NUTT_Trans moves its owning unit to Dest's position; NUTT_TransTurn only runs
 * the base test.
 */
using UnityEngine;
using SELSATIX.U3D;


public class NUTT_Trans : NFTest<NUnit>
{
    public Transform Dest;
    protected override void DoTest()
    {
        base.DoTest();
        Owner.MoveTo(Dest.position);
    }
}

public class NUTT_TransTurn : NFTest<NPTranser>
{
    public Vector3 Dir;

    protected override void DoTest()
    {
        base.DoTest();
    }
}
