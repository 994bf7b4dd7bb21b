/*
 * Serializable entry holding three integer indices for one unit.
 */
using System;
using UnityEngine;

[Serializable]
public class NRoundHatchUnitConfig
{
	public int UnitPrefaIndex;
	public int UnitPropretyIndex;
	public int UnitDropIndex;
}
