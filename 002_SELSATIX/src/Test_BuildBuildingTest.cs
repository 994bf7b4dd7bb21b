/*
 * Builds the inspector-assigned formula through the owner's BuildingFormula when the test runs.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
 
public class Test_BuildBuildingTest : NFTest<TP_BuildingSystem>
{
	public NFormula m_BuildFormula; 
	protected override void DoTest()
	{
		if(Owner != null)
		{
			Owner.BuildingFormula(m_BuildFormula);
		}
	}
}
