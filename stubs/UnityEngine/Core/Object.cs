// Stand-in for the Unity engine (UnityEngine.Object): Unity's "destroyed equals null", Instantiate,
// Destroy at the end of the frame, DestroyImmediate, DontDestroyOnLoad, FindObjectOfType.
using System;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSave = 4,
        NotEditable = 8,
        HideAndDontSave = 13
    }

    public class Object
    {
        private static int s_NextInstanceID = 1;

        internal int m_InstanceID;
        internal string m_Name = "";
        internal bool m_Destroyed;
        private HideFlags m_HideFlags;

        public Object()
        {
            m_InstanceID = s_NextInstanceID++;
        }

        public string name
        {
            get { return GetNameInternal(); }
            set { SetNameInternal(value); }
        }

        public HideFlags hideFlags
        {
            get { return m_HideFlags; }
            set { m_HideFlags = value; }
        }

        /// <summary>
        /// This returns the stored name even after the object is destroyed. In Unity, reading name
        /// on a destroyed object throws.
        /// </summary>
        internal virtual string GetNameInternal()
        {
            return m_Name;
        }

        internal virtual void SetNameInternal(string value)
        {
            m_Name = value;
        }

        // False once destroyed; components also need a live GameObject (a MonoBehaviour made with new has none).
        internal virtual bool IsAlive()
        {
            return !m_Destroyed;
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return IsAlive() ? name + " (" + GetType().FullName + ")" : "null";
        }

        public override bool Equals(object other)
        {
            Object obj = other as Object;
            if (obj == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, obj);
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = (object)lhs == null;
            bool rhsNull = (object)rhs == null;
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (rhsNull)
            {
                return !lhs.IsAlive();
            }
            if (lhsNull)
            {
                return !rhs.IsAlive();
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !CompareBaseObjects(exists, null);
        }

        public static Object Instantiate(Object original)
        {
            CheckNull(original);
            return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            CheckNull(original);
            return Cloner.Clone(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        private static void CheckNull(Object original)
        {
            if ((object)original == null || !original.IsAlive())
            {
                throw new ArgumentException("The thing you want to instantiate is null.");
            }
        }

        // Plain assets (Material, Sprite, TextAsset...): a field copy with its own containers.
        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = s_NextInstanceID++;
            copy.m_Destroyed = false;
            copy.m_Name = m_Name + "(Clone)";
            Cloner.CopyContainers(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).m_GameObject;
            }
            if ((object)go != null)
            {
                go.transform.root.gameObject.m_DontDestroyOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (!go.IsAlive() || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    return go;
                }
                Component c = go.GetComponent(type);
                if ((object)c != null)
                {
                    return c;
                }
            }
            return null;
        }
    }
}
