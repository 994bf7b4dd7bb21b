/*
 * Test receiver that registers itself with the message pool in Start and logs a line for every
 * message it is handed.
 */
using UnityEngine;
using SELSATIX.Message;
using System.Collections.Generic;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;

public class NFTest_Reciver : MonoBehaviour, SELSATIX.Message.IMessageReceiver
{

    public int[] NeedMessageID;
    /// <summary>
    /// The interface method returns a copy of NeedMessageID, or an empty list when it is unset; the
    /// public method below returns the array itself.
    /// </summary>
    List<int> SELSATIX.Message.IMessageReceiver.GetInterestMSGsID()
    {
        return NeedMessageID != null ? new List<int>(NeedMessageID) : new List<int>();
    }

    public void OnHandleMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, object _Data)
    {
       NFrame.Debug.Log("AD");
    }

    public int[] GetInterestMSGsID()
    {
        return NeedMessageID;
    }
    void Start () {
        NFrame.MessagePool.Register(this);
	}
	
	void Update () {
	
	}
}
