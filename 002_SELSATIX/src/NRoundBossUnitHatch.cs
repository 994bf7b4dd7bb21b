/*
 * A unit hatch variant that adds one integer weight field.
 */
using UnityEngine;

public class NRoundBossUnitHatch : NRoundUnitHatch
{
	public int m_UnitWeight;
	
}
