/*
 * A coroutine Start finds the NUnit on this object, waits one physics step, then polls each frame
 * until its state becomes niNormal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TP_UnitLinkSkillTrigger : MonoBehaviour 
{ 
	private NUnit m_TargetUnit;

	IEnumerator Start()
	{
		
		m_TargetUnit = GetComponent<NUnit>();
		
		if(m_TargetUnit == null)
		{
			yield break;
		}

		yield return new WaitForFixedUpdate();

		while(m_TargetUnit.m_ObState != NObject.NObjectState.niNormal)
		{
			yield return null;
		}
	 
	}		
}
