/*
 * Serializable pairing of a float rate array with a list of unit configs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class NRoundHatchDifficultConfig
{
	public float[] m_UnitRate;
	public List<NRoundHatchUnitConfig> m_UnitConfig;
}
