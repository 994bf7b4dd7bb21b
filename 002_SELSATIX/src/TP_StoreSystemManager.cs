/*
 * Plays queued entries one at a time. Update posts message 11500 with the next entry when none is
 * playing, and message 11501 marks the current one finished, posting 11502 once the queue is
 * empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

public class TP_StoreData
{
    public StoreTpye m_StoreType;
    public StoreShowTpye m_StoreShowType;
    public bool isFindHeros;
    public string StoreDescription;
    public Sprite SpeakerIcon;
    public GameObject SpeakerObj;
}

public class TP_StoreSystemManager : NMessageObject
{
    public Queue<TP_StoreData> StoreDatas = new Queue<TP_StoreData>();

    bool StorePlaying = false;
    protected override void Start()
    {
        base.Start();
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            int callid = _MessageID;
            switch (callid)
            {
                case 11501: //等待结束
                    CheckStoreOver();
                    break;
                default:
                    break;
            }
            // Returns false when the base accepts the message and true otherwise.
            return false;
        }
        return true;
    }

    void Update()
    {
        if (StoreDatas.Count <= 0)
            return;
        if (StorePlaying)
            return;

        TP_StoreData _store = StoreDatas.Dequeue();
        // A null entry is dropped without setting StorePlaying, so the next one goes out on the
        // following frame.
        if (_store != null)
        {
            StorePlaying = true;
            NFrame.MessagePool.Add(11500, "StoreSystem", IDALL, 0, 0, _store);
        }
    }

    protected void CheckStoreOver()
    {
        if (StoreDatas.Count <= 0)
            NFrame.MessagePool.Add(11502, "StoreSystem", IDALL, 0, 0, null);
        StorePlaying = false;
    }

    public void AddStores(TP_StoreData[] _Stores)
    {
        // A null array throws here; null entries are queued and later dropped.
        foreach (TP_StoreData sd in _Stores)
            StoreDatas.Enqueue(sd);
    }

    public void AddStore(TP_StoreData _Store)
    {
        StoreDatas.Enqueue(_Store);
    }
}
