// Stand-in for the Unity engine (UnityEngine.GameObject): components, activity, names, tags, layers, lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefab;
        internal bool m_DontDestroyOnLoad;
        internal bool m_BeingDestroyed;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, false)
        {
        }

        // prefab = an asset stand-in (or a clone under construction): outside the scene, gets no messages.
        internal GameObject(string name, bool prefab)
        {
            m_Name = name;
            m_IsPrefab = prefab;
            m_Transform = new Transform(true);
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!prefab)
            {
                Engine.s_Objects.Add(this);
            }
            else
            {
                Engine.s_Prefabs.Add(this);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public string tag
        {
            get { return m_Tag; }
            // This stub stores any string as the tag. Unity throws a UnityException when the tag
            // is not defined in the tag manager.
            set { m_Tag = value; }
        }

        public int layer
        {
            get { return m_Layer; }
            // This stub stores any int as the layer. Unity accepts only 0 to 31 and logs an error
            // for other values.
            set { m_Layer = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        // A prefab is never active in the hierarchy (it is not in the scene).
        public bool activeInHierarchy
        {
            get { return !m_IsPrefab && ActiveChain(); }
        }

        // activeSelf of this object and all its parents; used by the lookups, so they work on prefabs too.
        internal bool ActiveChain()
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.m_ActiveSelf)
                {
                    return false;
                }
            }
            return true;
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            Engine.RefreshTree(this);
        }

        // Unity-4 shortcut properties.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public T AddComponent<T>()
        {
            return (T)(object)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed)
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    m_Transform.ReplaceWith(new RectTransform());
                }
                return m_Transform;
            }
            // This stub does not check DisallowMultipleComponent. Unity refuses a second component
            // of such a type on the same object, logs the refusal and returns null.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                AddRequired(req.m_Type0);
                AddRequired(req.m_Type1);
            }
            Component comp = (Component)Cloner.CreateInstance(componentType);
            AttachComponent(comp);
            MonoBehaviour mb = comp as MonoBehaviour;
            if ((object)mb != null)
            {
                Engine.RefreshBehaviour(mb);
            }
            return comp;
        }

        private void AddRequired(Type type)
        {
            if (type != null && !type.IsAbstract && (object)GetComponent(type) == null)
            {
                AddComponent(type);
            }
        }

        internal void AttachComponent(Component comp)
        {
            comp.m_GameObject = this;
            m_Components.Add(comp);
            MonoBehaviour mb = comp as MonoBehaviour;
            if ((object)mb != null && !m_IsPrefab)
            {
                Engine.s_Behaviours.Add(mb);
            }
        }

        internal static bool Matches(Component c, Type type)
        {
            return !c.m_Destroyed && type.IsInstanceOfType(c);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (Matches(c, type))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            AddComponentsTo(typeof(T), results);
        }

        private void AddComponentsTo<T>(Type type, List<T> results)
        {
            foreach (Component c in m_Components)
            {
                if (Matches(c, type))
                {
                    results.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            if (ActiveChain())
            {
                Component c = GetComponent(type);
                if ((object)c != null)
                {
                    return c;
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                Component c = child.m_GameObject.GetComponentInChildren(type);
                if ((object)c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            CollectInChildren(typeof(T), false, results);
        }

        private void CollectInChildren<T>(Type type, bool includeInactive, List<T> results)
        {
            if (!includeInactive && !m_ActiveSelf)
            {
                return;
            }
            if (includeInactive || ActiveChain())
            {
                AddComponentsTo(type, results);
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectInChildren(type, includeInactive, results);
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.ActiveChain())
                {
                    Component c = t.m_GameObject.GetComponent(type);
                    if ((object)c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponentsInParent<T>()
        {
            List<T> list = new List<T>();
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.ActiveChain())
                {
                    t.m_GameObject.AddComponentsTo(typeof(T), list);
                }
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Engine.Deliver(this, methodName, value);
            Engine.CheckReceiver(received, methodName, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                received |= Engine.Deliver(t.m_GameObject, methodName, value);
            }
            Engine.CheckReceiver(received, methodName, options);
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Broadcast(methodName, value);
            Engine.CheckReceiver(received, methodName, options);
        }

        private bool Broadcast(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return false;
            }
            bool received = Engine.Deliver(this, methodName, value);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                received |= child.m_GameObject.Broadcast(methodName, value);
            }
            return received;
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (!go.IsAlive() || !go.activeInHierarchy || go.m_Name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if ((object)t == null || t.m_GameObject.m_Name != parts[i])
                    {
                        break;
                    }
                }
                if (i < 0 && (!rooted || (object)t.m_Parent == null))
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined simply finds nothing in this stub. Unity throws a
        /// UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (go.IsAlive() && go.activeInHierarchy && go.m_Tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
