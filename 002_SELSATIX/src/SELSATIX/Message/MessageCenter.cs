/*
 * Message hub that combines a subscription table with a queued and pooled delivery pipeline.
 * Receivers register for the IDs returned by GetInterestMSGsID. SendMSG delivers at once, while
 * PostMSG enqueues the message for later delivery. The enumerator created by InitCenter drains the
 * queue as Update steps it, handling at most ten messages per step, and returns cleared messages
 * to a capped pool that MakeNewMSG reuses. Until InitCenter runs, Update does nothing and posted
 * messages accumulate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SELSATIX.Message
{
    /// <summary>
    /// 消息中心核心类
    /// 用于消息发送
    /// </summary>
    public class MessageCenterCore
    {
        /// <summary>
        /// Posted messages waiting for delivery, in first-in first-out order.
        /// </summary>
        private Queue<MSG> m_MSGQueue;
        /// <summary>
        /// Cleared MSG objects kept for reuse by MakeNewMSG.
        /// </summary>
        private Queue<MSG> m_MSGPool;
        /// <summary>
        /// Maps a message ID to its receivers in registration order.
        /// </summary>
        private Dictionary<int, List<IMessageReceiver>> m_ReceiverDict;

        /// <summary>
        /// 消息的处理
        /// </summary>
        private IEnumerator<int> m_ProcessRunner;
        /// <summary>
        /// 单次消息的最大处理数
        /// </summary>
        private readonly int m_MaxSyncMSG = 10;
        /// <summary>
        /// 消息对象Pool的最大缓存数
        /// </summary>
        private readonly int m_MaxPoolCount = 100;
        /// <summary>
        /// 构造
        /// </summary>
        public MessageCenterCore()
        {
            m_MSGQueue = new Queue<MSG>(20);
            m_MSGPool = new Queue<MSG>(20);
            m_ReceiverDict = new Dictionary<int, List<IMessageReceiver>>(20);
        }

        public void InitCenter()
        {
            // Calling this again replaces the runner and resets its per-burst counter; already
            // queued messages are kept.
            m_ProcessRunner = __PorcessRecvQueue();
        }
        /// <summary>
        /// 消息的接收对象的注册
        /// </summary>
        /// <param name="_Recvr"></param>
        public void Register(IMessageReceiver _Recvr)
        {
            if (_Recvr == null) return;

            // Interest IDs are read here and read again in Unregister. A receiver whose list
            // changes in between leaves entries under IDs it no longer reports.
            List<int> _interestIDs = _Recvr.GetInterestMSGsID();
            foreach (var ID in _interestIDs)
            {
                List<IMessageReceiver> _recvrlist = null;
                if (m_ReceiverDict.TryGetValue(ID, out _recvrlist))
                {
                    if (_recvrlist == null)
                        _recvrlist = new List<IMessageReceiver>();
                }
                else
                {
                    _recvrlist = new List<IMessageReceiver>();
                    m_ReceiverDict.Add(ID, _recvrlist);
                }

                // A receiver that registers twice still appears at most once per ID.
                if (!_recvrlist.Contains(_Recvr))
                    _recvrlist.Add(_Recvr);
            }
        }

        /// <summary>
        /// 消息的接收对象的注册取消
        /// </summary>
        /// <param name="_Recvr"></param>
        public void Unregister(IMessageReceiver _Recvr)
        {
            if (_Recvr == null) return;

            List<int> _interestIDs = _Recvr.GetInterestMSGsID();
            foreach (var ID in _interestIDs)
            {
                List<IMessageReceiver> _recvrlist = null;
                if (m_ReceiverDict.TryGetValue(ID, out _recvrlist))
                {
                    if (_recvrlist == null)
                        _recvrlist = new List<IMessageReceiver>();

                    if (_recvrlist.Contains(_Recvr))
                        _recvrlist.Remove(_Recvr);
                }
            }
        }
        /// <summary>
        /// 发送异步消息
        /// </summary>
        public void PostMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, object _Data)
        {
            MSG newmsg = MakeNewMSG(_ID, _Sender, _Reciver, _LParam, _HParam, _Data);
            if ( newmsg != null )
            {
                m_MSGQueue.Enqueue(newmsg);
            }
        }
        /// <summary>
        /// 发送同步消息
        /// </summary>
        public void SendMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, object _Data)
        {
            MSG newmsg = MakeNewMSG(_ID, _Sender, _Reciver, _LParam, _HParam, _Data);
            if (newmsg != null)
            {
                // Receivers run on the caller's stack before SendMSG returns.
                ProcessMSG(newmsg);
            }
        }
        private MSG MakeNewMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, object _Data)
        {
            MSG newmsg = null;
            // A pooled instance has all six fields overwritten, so no data from its previous use
            // remains.
            if (m_MSGPool.Count > 0)
            {
                newmsg = m_MSGPool.Dequeue();
                newmsg.ReSetValue(_ID, _Sender, _Reciver, _LParam, _HParam, _Data);
            }
            else
            {
                newmsg = new MSG(_ID, _Sender, _Reciver, _LParam, _HParam, _Data);
            }
            return newmsg;
        }
        private void ProcessMSG(MSG _msg)
        {
            if (_msg == null) return;

            List<IMessageReceiver> _recvlist = null;
            // A message with no registered receivers is dropped without any notice.
            if (m_ReceiverDict.TryGetValue(_msg.m_ID, out _recvlist))
            {
                if (_recvlist != null && _recvlist.Count>0)
                {
                    // A receiver that registers or unregisters for the same ID from inside
                    // OnHandleMSG changes the list, so the loop runs over a copy.
                    foreach (var c in _recvlist.ToArray())
                    {
                        if (c != null)
                        {
                            c.OnHandleMSG(_msg.m_ID, _msg.m_Sender, _msg.m_Reciver, _msg.m_LParam, _msg.m_HParam, _msg.m_Data);
                        }
                    }
                }
            }
        }
        public void Update()
        {
            if(m_ProcessRunner != null)
            {
                try
                {
                    // An exception thrown by a receiver lands here. The runner is replaced by a
                    // fresh one, so the queue keeps draining on later Updates, and the exception
                    // is rethrown to the caller.
                    if (!m_ProcessRunner.MoveNext())
                        m_ProcessRunner = null;
                }
                catch (Exception)
                {
                    m_ProcessRunner = __PorcessRecvQueue();
                    throw;
                }
            }
        }
        private IEnumerator<int> __PorcessRecvQueue()
        {
            int MSGCount = 0;
            while (true)
            {
                if (m_MSGQueue.Count > 0)
                {
                    MSG temp = m_MSGQueue.Dequeue();
                    // IDs of 0 or below are dequeued and discarded. The continue moves on to the
                    // next message without yielding.
                    if (temp.m_ID <= 0) continue;

                    ProcessMSG(temp);
                    MSGCount++;

                    // With 25 messages queued, the runner yields after the 10th and the 20th,
                    // handles the last 5 on the third step, and then yields on the empty queue. A
                    // message that triggers a yield is cleared and pooled only when the runner
                    // resumes.
                    if (MSGCount % m_MaxSyncMSG == 0)
                    {
                        yield return 0;
                    }

                    temp.ClearValue();
                    m_MSGPool.Enqueue(temp);
                }
                else
                {
                    // Resetting here makes the ten-per-step count start again with each burst.
                    MSGCount = 0;
                    
                    // While idle, the pool sheds one entry per pass whenever it holds more than
                    // 100, so 103 pooled messages shrink to 100 over three passes of two steps
                    // each.
                    if (m_MSGPool.Count > m_MaxPoolCount)
                    {
                        m_MSGPool.Dequeue();
                        yield return 0;
                        m_MSGPool.TrimExcess();
                    }
                    yield return 0;
                }
            }
        }

        public int GetMessageQueueNumber()
        {
            return m_MSGQueue.Count;
        }

        public int GetMessagePoolNumber()
        {
            return m_MSGPool.Count;
        }
    }

    /// <summary>
    /// 中心对象的消息结构
    /// </summary>
    class MSG
    {
        /// <summary>
        /// Values of 0 or below mark an empty message: ClearValue sets 0 and EmptyMSG uses
        /// int.MinValue, and the queue runner skips both.
        /// </summary>
        public int m_ID;
        public string m_Sender = string.Empty;
        public string m_Reciver = string.Empty;
        public int m_LParam;
        public int m_HParam;
        public object m_Data;


        public MSG(int _ID, string _Sender, string _Receiver, int _LParam, int _HParam, object _Data)
        {
            m_ID = _ID;
            m_Sender = _Sender;
            m_Reciver = _Receiver;
            m_LParam = _LParam;
            m_HParam = _HParam;
            m_Data = _Data;
        }

        public void ReSetValue(int _ID, string _Sender, string _Receiver, int _LParam, int _HParam, object _Data)
        {
            m_ID = _ID;
            m_Sender = _Sender;
            m_Reciver = _Receiver;
            m_LParam = _LParam;
            m_HParam = _HParam;
            m_Data = _Data;
        }
        public void ClearValue()
        {
            m_ID = 0;
            m_Sender = string.Empty;
            m_Reciver = string.Empty;
            m_LParam = 0;
            m_HParam = 0;
            m_Data = null;
        }

        public static MSG EmptyMSG
        {
            get
            {
                return new MSG(int.MinValue, string.Empty, string.Empty ,0, 0, null);
            }
        }
    }
}
