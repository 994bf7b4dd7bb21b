/*
 * MonoBehaviour for the shop list whose Start and Update hooks contain no code.
 */
using UnityEngine;
using SELSATIX;
using SELSATIX.U3D.Frame;

public class NShopList : MonoBehaviour
{
	//商店列表
	void Start()
	{

	}

	void Update()
	{
		
	}
}
