// Stand-in for the Unity engine (UnityEngine.Component, UnityEngine.Behaviour): forwarding to the GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public Component()
        {
        }

        internal override bool IsAlive()
        {
            return !m_Destroyed && (object)m_GameObject != null && !m_GameObject.m_Destroyed;
        }

        internal override string GetNameInternal()
        {
            return (object)m_GameObject != null ? m_GameObject.m_Name : m_Name;
        }

        internal override void SetNameInternal(string value)
        {
            if ((object)m_GameObject != null)
            {
                m_GameObject.m_Name = value;
            }
            else
            {
                m_Name = value;
            }
        }

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return (object)m_GameObject != null ? m_GameObject.m_Transform : null; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        // Unity-4 shortcut properties.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public void GetComponents<T>(List<T> results)
        {
            m_GameObject.GetComponents(results);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            m_GameObject.GetComponentsInChildren(results);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>()
        {
            return m_GameObject.GetComponentsInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            m_GameObject.SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            m_GameObject.SendMessage(methodName, value, options);
        }

        /// <summary>
        /// This stub has only the three-argument form of SendMessageUpwards; Unity also accepts
        /// just a name, a name and a value, or a name and options, and then defaults to a null
        /// value and RequireReceiver.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            m_GameObject.SendMessageUpwards(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            m_GameObject.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// In this stub, Component has no BroadcastMessage overload that takes a value. Unity's
        /// Component.BroadcastMessage also accepts a parameter that is passed to each receiver.
        /// </summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            m_GameObject.BroadcastMessage(methodName, null, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public Behaviour()
        {
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if ((object)mb != null)
                {
                    Engine.RefreshBehaviour(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && IsAlive() && m_GameObject.activeInHierarchy; }
        }
    }
}
