/*
 * Adds visibility and availability to a message-receiving object. It subscribes to MAKE_VISIBLE
 * and MAKE_AVAILABLE, and on a message addressed to its ID or IDALL it sets the matching property
 * from _L. Each setter runs a hook that can reject the change through _accept. Visibility switches
 * all child renderers and broadcasts ON_VISIBLE_NOTIFY. Availability switches the GameObject
 * active state and posts ON_AVAILABEL_NOTIFY. The object hides itself in OnInit and shows itself
 * when OnNormal runs a frame later.
 */
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;
using SELSATIX.Message;

public class NVisibleObject : NMessageObject
{
    protected bool mVisible = true;

    protected bool mAvailable = true;
    

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Messages for any other ID are ignored and reported as not handled.
        if (!IsMeByID(_Reciver))
        {
            return false;
        }
        switch (_MessageID)
        {
            case EM.MESSAGE_ACTION_TYPE.MAKE_VISIBLE:
                // Only _L == 1 makes the object visible; 0 or any other value hides it.
                Visible = (_L == 1); //1代表可见
                break;
            case EM.MESSAGE_ACTION_TYPE.MAKE_AVAILABLE:
                Available = (_L == 1); //1代表Available
                break;
        }
        return true;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        _ListOfID.Add(EM.MESSAGE_ACTION_TYPE.MAKE_VISIBLE);
        _ListOfID.Add(EM.MESSAGE_ACTION_TYPE.MAKE_AVAILABLE);
    }

    protected override void OnInit()
    {
        base.OnInit();
        // Hidden during the one-frame init so nothing renders before the object reaches the normal
        // state.
        Visible = false;
    }
    protected override void OnNormal()
    {
        base.OnNormal();
        Visible = true;
    }


    /// <summary>
    /// 变更可见性
    /// </summary>
    public bool Visible
    {
        get { return mVisible; }
        set
        { 
            SetVisible(value); 
        }
    }

    protected void SetVisible(bool _visible)
    {
        // The base hooks never reject. An override that sets _accept false leaves mVisible at its
        // old value.
        bool _accept = true;
        if (_visible)
            OnVisible(ref _accept);
        else
            OnDisvisible(ref _accept);
        if (_accept)
        {
            mVisible = _visible;
        }
    }

    protected virtual void OnVisible(ref bool _accept)
    {
        // GetComponentsInChildren includes renderers on this object and on inactive children
        // alike.
        Renderer[] rs = this.transform.GetComponentsInChildren<Renderer>();
        if (rs == null)
        {
            return;
        }
        for (int i = 0; i < rs.Length; i++)
        {
            rs[i].enabled = true;
        }
        // Broadcasts to IDALL with this object's NID as sender and data, and _L 1 for shown.
        NFrame.AddMessage(EM.MESSAGE_ACTION_TYPE.ON_VISIBLE_NOTIFY, NID, NObject.IDALL, 1, 0, NID);
    }
    protected virtual void OnDisvisible(ref bool _accept)
    {
        Renderer[] rs = this.transform.GetComponentsInChildren<Renderer>();
        if (rs == null)
        {
            return;
        }
        for (int i = 0; i < rs.Length; i++)
        {
            rs[i].enabled = false;
        }
        // Broadcasts to IDALL the same way with _L 0 for hidden.
        NFrame.AddMessage(EM.MESSAGE_ACTION_TYPE.ON_VISIBLE_NOTIFY, NID, NObject.IDALL, 0, 0, NID);
    }


    /// <summary>
    /// 可用状态
    /// </summary>
    public bool Available
    {
        get { return mAvailable; }
        set
        {
            SetAvailable(value);
        }
    }
    protected void SetAvailable(bool _available)
    {
        // As with visibility, an override that sets _accept false leaves mAvailable at its old
        // value.
        bool _accept = true;
        if (_available)
            OnAvailable(ref _accept);
        else
            OnDisavailable(ref _accept);
        if (_accept)
        {
            mAvailable = _available;
        }
    }
    protected virtual void OnAvailable(ref bool _accept)
    {
        // Availability acts on the whole GameObject, so its components and children go active or
        // inactive together.
        gameObject.SetActive(true);
        NFrame.MessagePool.Add(EM.MESSAGE_ACTION_TYPE.ON_AVAILABEL_NOTIFY, NID, NObject.IDALL, 1, 0, NID);
    }
    protected virtual void OnDisavailable(ref bool _accept)
    {
        gameObject.SetActive(false);
        // Posts the notification with _L 0 right after deactivation, the same way the available
        // hook posts _L 1.
        NFrame.MessagePool.Add(EM.MESSAGE_ACTION_TYPE.ON_AVAILABEL_NOTIFY, NID, NObject.IDALL, 0, 0, NID);
    }
}
