/*
 * Calls Init on the owner's building system when the test runs.
 */
using UnityEngine;
		  
public class Test_BuildingSysTest : NFTest<TP_BuildingSystem>
{
	protected override void DoTest()
	{
		if(Owner != null)
		{
			Owner.Init();
		}
	}
}
