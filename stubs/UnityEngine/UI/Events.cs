// Stand-in for the Unity engine (Unity 4.6 shapes): UnityEngine.Events, UnityEvent and UnityAction
// with real runtime listener lists. Persistent (inspector) calls do not exist here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized, so a copied event starts without them, as in Unity.
        [NonSerialized]
        private List<Delegate> m_Calls;

        private List<Delegate> calls
        {
            get
            {
                if (m_Calls == null)
                {
                    m_Calls = new List<Delegate>();
                }
                return m_Calls;
            }
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                calls.Add(call);
            }
        }

        protected void RemoveCall(Delegate call)
        {
            calls.RemoveAll(c => c.Equals(call));
        }

        // A snapshot, so listeners may add or remove listeners while the event runs.
        protected Delegate[] GetCalls()
        {
            return calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
