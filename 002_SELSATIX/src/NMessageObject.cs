using System.Collections.Generic;
using UnityEngine;
using SELSATIX.Message;
using SELSATIX.U3D.Frame;

/// <summary>
/// Registers itself with the message pool once on Start and unregisters on destroy; subclasses pick
/// messages by overriding InterestAdd and HandleMessage.
/// </summary>
public class NMessageObject : NObject, IMessageReceiver
{
    /// <summary>
    /// 是否已经将自己添加到消息池
    /// </summary>
    protected bool HaveRegisterMessagePool = false;

    public NMessageObject()
    {
    }


    


    /// <summary>
    /// 不需要做ID比较，消息派送器会判定
    /// </summary>
    /// <param name="_ID"></param>
    /// <param name="_Sender"></param>
    /// <param name="_Reciver"></param>
    /// <param name="_LParam"></param>
    /// <param name="_HParam"></param>
    /// <param name="_Data"></param>
    public void OnHandleMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, object _Data)
    {
        HandleMessage(_ID, _Sender, _Reciver, _LParam, _HParam, _Data);
    }

    /// <summary>
    /// 返回兴趣列表，消息派送器会把所有匹配这些ID的消息派送往HandleMessage
    /// </summary>
    /// <returns></returns>
    public List<int> GetInterestMSGsID()
    {
        List<int> _listd = new List<int>();
        // The interest list is built fresh on each call from the subclass override.
        this.InterestAdd(ref _listd);
        return _listd;
    }
    protected override void Start()
    {
        base.Start();
        // Registration is skipped if the pool does not exist yet at Start, and is not retried
        // later.
        if (SELSATIX.U3D.Frame.NFrame.MessagePool != null && (!HaveRegisterMessagePool))
        {
            SELSATIX.U3D.Frame.NFrame.MessagePool.Register(this);
            HaveRegisterMessagePool = true;
        }
        else
        {

        }
    }
    protected virtual void OnDestroy()
    {
        if (SELSATIX.U3D.Frame.NFrame.MessagePool != null)
        {
            SELSATIX.U3D.Frame.NFrame.MessagePool.Unregister(this);
        }
    }

           
    /// <summary>
    /// 处理接受到的消息,不需要做ID比较
    /// </summary>
    /// <param name="_MessageID"></param>
    /// <param name="_Sender"></param>
    /// <param name="_Reciver"></param>
    /// <param name="_L"></param>
    /// <param name="_H"></param>
    /// <param name="_Data"></param>
    /// <returns></returns>
    protected virtual bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        return true;
    }
    /// <summary>
    /// 将感兴趣的ID添加到边上，会根据不同的ID走不同的分支
    /// </summary>
    /// <param name="_ListOfID"></param>
    protected virtual void InterestAdd(ref List<int> _ListOfID)
    {

    }

}
