// Stand-in for the Unity engine: Instantiate's deep clone of a GameObject hierarchy. Fields are copied the
// way Unity serialization does; references into the original hierarchy point at the matching clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Here a game class stops being copied past this nesting level: a class comes out null and
        /// a struct is kept as it stands. Unity's own serialization depth limit is 10.
        /// </summary>
        private const int kMaxDepth = 7;
        private const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

        private sealed class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }

        internal static object CreateInstance(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return FormatterServices.GetUninitializedObject(type);
            }
        }

        internal static Object Clone(Object original, bool setPose, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject;
            if ((object)src == null && original is Component)
            {
                src = ((Component)original).m_GameObject;
            }
            if ((object)src == null)
            {
                return original.CloneAsset();
            }
            Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
            List<Component> sources = new List<Component>();
            GameObject root = CloneTree(src, map, sources);
            root.m_Name = src.m_Name + "(Clone)";
            Transform rt = root.m_Transform;
            rt.m_LocalPosition = setPose ? position : src.m_Transform.position;
            rt.m_LocalRotation = setPose ? rotation : src.m_Transform.rotation;
            foreach (Component c in sources)
            {
                CopyFields(c, map[c], c.GetType(), map, 0);
            }
            Engine.SetLive(root, true);
            Engine.RefreshTree(root);
            return (Object)map[original];
        }

        // Builds the clone outside the scene (as a prefab part), so no message runs before the fields are set.
        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.m_Name, true);
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            go.m_ActiveSelf = src.m_ActiveSelf;
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed)
                {
                    continue;
                }
                Transform t = c as Transform;
                if ((object)t != null)
                {
                    if (t is RectTransform)
                    {
                        go.m_Transform.ReplaceWith(new RectTransform());
                    }
                    go.m_Transform.CopyFrom(t);
                    map[c] = go.m_Transform;
                    continue;
                }
                Component copy = (Component)CreateInstance(c.GetType());
                Behaviour b = copy as Behaviour;
                if ((object)b != null)
                {
                    b.m_Enabled = ((Behaviour)c).m_Enabled;
                }
                go.AttachComponent(copy);
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.m_GameObject, map, sources);
                childCopy.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(childCopy.m_Transform);
            }
            return go;
        }

        private static bool IsCoreBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        // Engine types keep all their fields; game types the serialized ones (public or [SerializeField],
        // not [NonSerialized], not readonly).
        private static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == s_EngineAssembly;
                foreach (FieldInfo f in t.GetFields(kDeclared))
                {
                    if (f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
                    {
                        continue;
                    }
                    object value;
                    if (Convert(f.FieldType, f.GetValue(src), engine, map, depth, out value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == s_EngineAssembly)
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !t.IsArray
                && t.Assembly != typeof(object).Assembly;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // Gives the value the clone's field gets; false = the field keeps what the constructor set.
        private static bool Convert(Type type, object value, bool engine, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type) || (engine && value is Object))
            {
                result = Remap(value, map);
                return true;
            }
            if (type.IsArray || IsList(type))
            {
                Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                if (!engine && (!IsSerializable(elem) || (type.IsArray && type.GetArrayRank() != 1)))
                {
                    return false;
                }
                if (value == null)
                {
                    result = engine ? null : (type.IsArray ? (object)Array.CreateInstance(elem, 0) : CreateInstance(type));
                    return true;
                }
                IList srcList = (IList)value;
                IList copy = type.IsArray ? (IList)Array.CreateInstance(elem, srcList.Count) : (IList)CreateInstance(type);
                for (int i = 0; i < srcList.Count; i++)
                {
                    object item;
                    if (!Convert(elem, srcList[i], engine, map, depth + 1, out item))
                    {
                        item = srcList[i];
                    }
                    if (type.IsArray)
                    {
                        copy[i] = item;
                    }
                    else
                    {
                        copy.Add(item);
                    }
                }
                result = copy;
                return true;
            }
            if (engine)
            {
                if (value is Delegate)
                {
                    result = RemapDelegate((Delegate)value, map);
                }
                else if (value is IDictionary)
                {
                    IDictionary dict = (IDictionary)CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in (IDictionary)value)
                    {
                        dict[Remap(e.Key, map)] = Remap(e.Value, map);
                    }
                    result = dict;
                }
                else if (value != null && !value.GetType().IsValueType && value.GetType().IsDefined(typeof(SerializableAttribute), false))
                {
                    result = DeepCopy(value, value.GetType(), true, map, depth);
                }
                return true;
            }
            if (type.Assembly == s_EngineAssembly)
            {
                if (value != null && !type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false))
                {
                    result = DeepCopy(value, value.GetType(), true, map, depth);
                }
                return true;
            }
            // Below, a game class instance is rebuilt as its runtime type. Unity's serializer,
            // without SerializeReference, rebuilds it as the field's declared type, so a subclass
            // is cut down to its base.
            if (!IsSerializable(type) || type.IsInterface)
            {
                return false;
            }
            // A [Serializable] class or struct of the game: copied member by member (a null one becomes new).
            result = DeepCopy(value, value != null ? value.GetType() : type, false, map, depth);
            return true;
        }

        private static object DeepCopy(object value, Type type, bool engine, Dictionary<object, object> map, int depth)
        {
            if (depth >= kMaxDepth || type.IsAbstract)
            {
                return type.IsValueType ? value : null;
            }
            object copy = CreateInstance(type);
            if (value != null)
            {
                CopyFields(value, copy, type, map, depth + 1);
            }
            return copy;
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value != null && map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            return value;
        }

        // A listener on an object of the original hierarchy is moved to the matching clone.
        private static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                object target = Remap(part.Target, map);
                Delegate moved = target == part.Target || target == null ? part : Delegate.CreateDelegate(part.GetType(), target, part.Method);
                result = Delegate.Combine(result, moved);
            }
            return result;
        }

        // After MemberwiseClone of an asset: arrays, lists and dictionaries get their own copy.
        internal static void CopyContainers(Object copy)
        {
            for (Type t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(kDeclared))
                {
                    object value = f.GetValue(copy);
                    if (value is Array)
                    {
                        // Array.Clone is shallow, so any class instances held in the array stay
                        // shared with the original. Unity's Instantiate of a ScriptableObject
                        // makes separate copies of serialized nested class instances.
                        f.SetValue(copy, ((Array)value).Clone());
                    }
                    else if (value != null && value.GetType().IsGenericType && (value is IList || value is IDictionary))
                    {
                        f.SetValue(copy, Activator.CreateInstance(value.GetType(), value));
                    }
                }
            }
        }
    }
}
