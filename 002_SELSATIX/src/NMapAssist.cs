/*
 * Finds the sibling NRoundeDataUtil on Awake if none is assigned, starts its local read coroutine
 * with the Address key and an empty callback, and stores a control interface set from outside.
 */
using UnityEngine.UI;
using UnityEngine;

[UnityEngine.RequireComponent(typeof(NRoundeDataUtil))]
public class NMapAssist : MonoBehaviour
{
	public NRoundeDataUtil DataUtil;
	public NRoundManagerControlInterface RoundInterface;
	
	private string Address = "Test01";

	void Awake() 
	{
		if(DataUtil == null)
		{
			DataUtil = GetComponent<NRoundeDataUtil>();
			StartCoroutine(DataUtil.ReadRoundDataLocal(Address,this.DataUtilRead));
		}
	}
	
	protected void DataUtilRead(bool IsRead)
	{
		
	}
	
	public void SetControlInterface(NRoundManagerControlInterface _RoundInterface)
	{
		RoundInterface = _RoundInterface;
	}

}
