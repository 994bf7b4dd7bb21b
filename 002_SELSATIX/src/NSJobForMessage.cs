/*
 * Job that ends when a matching message arrives. It registers with the message pool after the base
 * Start, and its JobRuner polls every 0.1 seconds until OnHandleMSG sets mGetMessage.
 */
using System.Collections.Generic;
using System.Collections;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;
using UnityEngine;
using SELSATIX.Message;

public class NSJobForMessage : NSJob , IMessageReceiver
{
    public int MessageID;
    public string SenderNamle;
    public int Param;

    protected bool mGetMessage;
    #region Message

    public void OnHandleMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, object _Data)
    {
        if(_ID != MessageID)
        {
            return;
        }
        // An empty SenderNamle accepts any sender.
        if(!string.IsNullOrEmpty(SenderNamle))
        {
            if(SenderNamle != _Sender)
            {
                return;
            }
        }

        // A negative Param accepts any LParam; e.g. Param 3 accepts only LParam 3.
        if(Param >= 0)
        {
            if(Param != _LParam)
            {
                return;
            }
        }

        

        mGetMessage = true;
    }

    public List<int> GetInterestMSGsID()
    {
        // A one-item list holding MessageID.
        List<int> _lSingleList = new List<int>();
        _lSingleList.Add(MessageID);
        return _lSingleList;
    }
    #endregion

    #region Unity
    protected override void Start()
    {
        base.Start();
        NFrame.MessagePool.Register(this);
    }
    private void OnDestroy()
    {
        NFrame.MessagePool.Unregister(this);
    }
    #endregion

    #region Override
    public override System.Collections.IEnumerator JobRuner()
    {
        // The job's runner steps through here and calls OnDoing at each poll.
        while(!mGetMessage)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    
    #endregion

}
