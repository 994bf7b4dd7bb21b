/*
 * MonoBehaviour wrapper that owns a single MessageCenterCore. It creates the core in Awake, starts
 * the queue runner in Start and steps the core every Update. It also forwards registration and
 * sending: Add queues a message for a later frame, while Send delivers before returning.
 * QueueCount and PoolCount read the core's counts, which NFMessagePoolUI displays.
 */
using UnityEngine;

using SELSATIX.Message;

namespace SELSATIX.U3D.Frame
{
    [AddComponentMenu("NFrame/MessagePool")]
    public class NFMessagePool : MonoBehaviour
    {
        private MessageCenterCore m_Center;
        public int QueueCount
        {
            get
            {
                return m_Center.GetMessageQueueNumber();
            }
        }
        public int PoolCount
        {
            get
            {
                return m_Center.GetMessagePoolNumber();
            }
        }

        private void Awake()
        { 
            // Creating the core in Awake lets other components register or post during their own
            // Awake. Posted messages are held until Start starts the runner.
            m_Center = new MessageCenterCore(); 
        }
        private void Start()
        { 
            m_Center.InitCenter();
        }
        private void Update()
        {
            // An exception thrown by a receiver during queued delivery comes back out of this
            // Update.
            if (m_Center != null)
                m_Center.Update();
        }

        public void Register(IMessageReceiver _Receiver)
        {
            m_Center.Register(_Receiver);
        }

        public void Unregister(IMessageReceiver _Receiver)
        {
            m_Center.Unregister(_Receiver);
        }

        /// <summary>
        /// 发送异步消息
        /// </summary>
        public void Add(int _ID, string _Sender, string _Reciver, int _LParam = 0, int _HParam = 0, object _Data = null)
        {
            m_Center.PostMSG(_ID, _Sender, _Reciver, _LParam, _HParam, _Data);
        }

        /// <summary>
        /// 发送同步消息
        /// </summary>
        public void Send(int _ID, string _Sender, string _Reciver, int _LParam = 0, int _HParam = 0, object _Data = null)
        {
            m_Center.SendMSG(_ID, _Sender, _Reciver, _LParam, _HParam, _Data);
        }

        public void Clear()
        { 
        
        }
    }
}
