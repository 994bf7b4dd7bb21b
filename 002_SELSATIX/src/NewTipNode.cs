/*
 * Registers two message IDs and, when a message carries this node's SelfNode as its Transform
 * payload, forwards an "OpenNewPoint" or "CloseNewPoint" call to each non-null entry of
 * RelationNodes through Unity's SendMessage. InterestAdd adds the IDs to the subscription list,
 * and HandleMessage dispatches them only after the base handler accepts the message.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewTipNode : NMessageObject
{
    private const int NewTipCheckNewNode = 11751;
    private const int NewTipNodeCloseNewdNode = 11750;

    public Transform[] RelationNodes;
    public Transform SelfNode;

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // When the base handler rejects the message nothing here runs and false is returned.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case NewTipCheckNewNode:  //更新检查新的节点
                    // A null or non-Transform payload is ignored, yet the message still reports as
                    // handled.
                    if (_Data != null && _Data is Transform)
                        CheckNodeIsNew((Transform)_Data);
                    break;
                case NewTipNodeCloseNewdNode:
                    if (_Data != null && _Data is Transform)
                        CheckNodeCloseNew((Transform)_Data);
                    break;
            }
            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(NewTipCheckNewNode);
        _ListOfID.Add(NewTipNodeCloseNewdNode);
    }

    public void CheckNodeIsNew(Transform Transe)
    {
        // Payloads naming any other node are ignored, so only the matching node's relations are
        // touched.
        if (SelfNode.Equals(Transe))
        {
            if (RelationNodes != null)
            {
                foreach (Transform _res in RelationNodes)
                {
                    if (_res != null)
                    {
                        // DontRequireReceiver lets related objects without the named method be
                        // skipped without an error.
                        _res.SendMessage("OpenNewPoint", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }

        }
    }
    public void CheckNodeCloseNew(Transform Transe)
    {
        if (SelfNode.Equals(Transe))
        {
            if (RelationNodes != null)
            {
                foreach (Transform _res in RelationNodes)
                {
                    if (_res != null)
                    {
                        _res.SendMessage("CloseNewPoint", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
}
