/*
 * MonoBehaviour whose Start and Update hooks contain no code, so it has no behaviour.
 */
using UnityEngine;
using SELSATIX;

public class testData : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{
		
	}
}
