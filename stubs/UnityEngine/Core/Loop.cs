// Stand-in for the Unity engine: the scene registry and the frame loop (messages found by reflection,
// activation, destruction, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only these messages are sent in this stub; Unity also sends others, such as
    /// OnApplicationFocus and OnGUI.
    /// </summary>
    internal enum Msg
    {
        Awake,
        OnEnable,
        OnDisable,
        Start,
        Update,
        LateUpdate,
        FixedUpdate,
        OnDestroy,
        OnApplicationPause,
        OnApplicationQuit,
        OnLevelWasLoaded
    }

    internal sealed class PendingDestroy
    {
        internal Object m_Object;
        internal double m_Due;
    }

    internal static partial class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<GameObject> s_Prefabs = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<PendingDestroy> s_DestroyQueue = new List<PendingDestroy>();
        internal static AsyncOperation s_PendingLevel;
        internal static int s_PendingLevelIndex;
        internal static string s_PendingLevelName;
        private static double s_FixedAccumulator;

        private const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Type[] s_NoArgs = new Type[0];
        private static readonly Type[][] s_MsgArgs =
        {
            s_NoArgs, s_NoArgs, s_NoArgs, s_NoArgs, s_NoArgs, s_NoArgs, s_NoArgs, s_NoArgs,
            new Type[] { typeof(bool) }, s_NoArgs, new Type[] { typeof(int) }
        };
        private static readonly Dictionary<Type, MethodInfo[]> s_MessageCache = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_MethodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // The most-derived declaration of each message, public or not, below MonoBehaviour.
        private static MethodInfo GetMessage(Type type, Msg msg)
        {
            MethodInfo[] methods;
            if (!s_MessageCache.TryGetValue(type, out methods))
            {
                methods = new MethodInfo[s_MsgArgs.Length];
                for (int i = 0; i < methods.Length; i++)
                {
                    for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        methods[i] = t.GetMethod(((Msg)i).ToString(), kDeclared, null, s_MsgArgs[i], null);
                        if (methods[i] != null)
                        {
                            break;
                        }
                    }
                }
                s_MessageCache[type] = methods;
            }
            return methods[(int)msg];
        }

        internal static object Send(MonoBehaviour mb, Msg msg, object arg)
        {
            MethodInfo method = GetMessage(mb.GetType(), msg);
            return method == null ? null : Call(mb, method, arg);
        }

        // Calls a method; an exception is logged as Unity does and the loop goes on.
        internal static object Call(MonoBehaviour mb, MethodInfo method, object arg)
        {
            try
            {
                return method.Invoke(mb, method.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        // A method by name for SendMessage/Invoke/StartCoroutine(string): 0 parameters, or 1 taking value.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_MethodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_MethodCache[type] = byName;
            }
            MethodInfo[] candidates;
            if (!byName.TryGetValue(name, out candidates))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(kDeclared))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                }
                candidates = list.ToArray();
                byName[name] = candidates;
            }
            MethodInfo zero = null;
            MethodInfo one = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    zero = zero ?? m;
                }
                else if (one == null && Accepts(ps[0].ParameterType, value))
                {
                    one = m;
                }
            }
            return value == null ? (zero ?? one) : (one ?? zero);
        }

        private static bool Accepts(Type type, object value)
        {
            if (value == null)
            {
                return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            }
            return type.IsInstanceOfType(value);
        }

        internal static bool Deliver(GameObject go, string methodName, object value)
        {
            if (!go.IsAlive() || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                MethodInfo method = FindMethod(mb.GetType(), methodName, value);
                if (method != null)
                {
                    received = true;
                    Call(mb, method, value);
                }
            }
            return received;
        }

        internal static void CheckReceiver(bool received, string methodName, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (mb.m_Destroyed || (object)go == null)
            {
                return;
            }
            bool active = !go.m_Destroyed && go.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, Msg.Awake, null);
                if (mb.m_Destroyed)
                {
                    return;
                }
                active = !go.m_Destroyed && go.activeInHierarchy;
            }
            bool on = active && mb.m_Enabled;
            if (on && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Send(mb, Msg.OnEnable, null);
            }
            else if (!on && mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Send(mb, Msg.OnDisable, null);
            }
            if (!active)
            {
                StopCoroutines(mb, null, null);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    RefreshBehaviour(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                RefreshTree(child.m_GameObject);
            }
        }

        // A child put under a prefab becomes a prefab part; a prefab part put under a scene object goes live.
        internal static void OnParentChanged(GameObject go)
        {
            Transform parent = go.m_Transform.m_Parent;
            bool prefab = (object)parent != null ? parent.m_GameObject.m_IsPrefab : go.m_IsPrefab;
            if (prefab != go.m_IsPrefab)
            {
                SetLive(go, !prefab);
            }
            RefreshTree(go);
        }

        internal static void SetLive(GameObject go, bool live)
        {
            go.m_IsPrefab = !live;
            if (live)
            {
                s_Prefabs.Remove(go);
                s_Objects.Add(go);
            }
            else
            {
                s_Objects.Remove(go);
                s_Prefabs.Add(go);
            }
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && !mb.m_Destroyed)
                {
                    if (live)
                    {
                        s_Behaviours.Add(mb);
                    }
                    else
                    {
                        s_Behaviours.Remove(mb);
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                SetLive(child.m_GameObject, live);
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            PendingDestroy p = new PendingDestroy();
            p.m_Object = obj;
            p.m_Due = t > 0f ? Time.s_Time + t : double.NegativeInfinity;
            s_DestroyQueue.Add(p);
        }

        internal static void FlushDestroyQueue()
        {
            for (int pass = 0; pass < 100 && s_DestroyQueue.Count > 0; pass++)
            {
                bool any = false;
                foreach (PendingDestroy p in s_DestroyQueue.ToArray())
                {
                    if (p.m_Due <= Time.s_Time + kTimeEpsilon)
                    {
                        s_DestroyQueue.Remove(p);
                        DestroyNow(p.m_Object);
                        any = true;
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject)
            {
                DestroyGameObject((GameObject)obj, true);
            }
            else if (obj is Component)
            {
                DestroyComponent((Component)obj, true);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        internal static void DestroyGameObject(GameObject go, bool messages)
        {
            if (go.m_Destroyed || go.m_BeingDestroyed)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
            {
                g.m_BeingDestroyed = true;
            }
            if (messages)
            {
                foreach (MonoBehaviour mb in BehavioursOf(tree))
                {
                    if (mb.m_EnableCalled)
                    {
                        mb.m_EnableCalled = false;
                        Send(mb, Msg.OnDisable, null);
                    }
                }
                foreach (MonoBehaviour mb in BehavioursOf(tree))
                {
                    if (mb.m_Awoken)
                    {
                        Send(mb, Msg.OnDestroy, null);
                    }
                }
            }
            Transform parent = go.m_Transform.m_Parent;
            if ((object)parent != null)
            {
                parent.m_Children.Remove(go.m_Transform);
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components)
                {
                    ForgetComponent(c);
                }
                g.m_Destroyed = true;
                s_Objects.Remove(g);
                s_Prefabs.Remove(g);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectTree(child.m_GameObject, tree);
            }
        }

        private static List<MonoBehaviour> BehavioursOf(List<GameObject> tree)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components)
                {
                    if (c is MonoBehaviour && !c.m_Destroyed)
                    {
                        list.Add((MonoBehaviour)c);
                    }
                }
            }
            return list;
        }

        internal static void DestroyComponent(Component c, bool messages)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (messages && (object)mb != null)
            {
                if (mb.m_EnableCalled)
                {
                    mb.m_EnableCalled = false;
                    Send(mb, Msg.OnDisable, null);
                }
                if (mb.m_Awoken)
                {
                    Send(mb, Msg.OnDestroy, null);
                }
            }
            if ((object)c.m_GameObject != null)
            {
                c.m_GameObject.m_Components.Remove(c);
            }
            ForgetComponent(c);
        }

        private static void ForgetComponent(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                mb.m_EnableCalled = false;
                s_Behaviours.Remove(mb);
                StopCoroutines(mb, null, null);
                CancelInvokes(mb, null);
            }
        }

        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_EnableCalled && !mb.m_Started && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    IEnumerator routine = Send(mb, Msg.Start, null) as IEnumerator;
                    if (routine != null && mb.IsAlive() && mb.m_GameObject.activeInHierarchy)
                    {
                        StartCoroutine(mb, routine, "Start");
                    }
                }
            }
        }

        internal static void RunUpdates(Msg msg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_EnableCalled && mb.m_Started && !mb.m_Destroyed)
                {
                    Send(mb, msg, null);
                }
            }
        }

        internal static void RunFixedSteps()
        {
            float step = Time.s_FixedDeltaTime;
            if (step <= 0f)
            {
                return;
            }
            s_FixedAccumulator += Time.s_DeltaTime;
            // Every whole fixed step owed is run here, with no upper bound. Unity is different:
            // Time.maximumDeltaTime caps the time that FixedUpdate catches up in one frame.
            while (s_FixedAccumulator + kTimeEpsilon >= step)
            {
                s_FixedAccumulator -= step;
                Time.s_InFixedStep = true;
                RunUpdates(Msg.FixedUpdate);
                ResumeCoroutines(WaitKind.FixedUpdate);
                Time.s_InFixedStep = false;
            }
        }

        // Sends a message to every awake behaviour on an active scene object.
        internal static void SendToAll(Msg msg, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Awoken && mb.IsAlive() && mb.m_GameObject.activeInHierarchy)
                {
                    Send(mb, msg, arg);
                }
            }
        }

        internal static AsyncOperation RequestLevel(int index, string name)
        {
            if (s_PendingLevel == null)
            {
                s_PendingLevel = new AsyncOperation(false);
            }
            s_PendingLevelIndex = index;
            s_PendingLevelName = name;
            return s_PendingLevel;
        }

        // Ends every root object not kept by DontDestroyOnLoad, asks the host to build the scene,
        // then sends OnLevelWasLoaded.
        internal static void LoadPendingLevel()
        {
            AsyncOperation op = s_PendingLevel;
            if (op == null)
            {
                return;
            }
            s_PendingLevel = null;
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
                {
                    DestroyGameObject(go, true);
                }
            }
            Application.s_LoadedLevel = s_PendingLevelIndex;
            Application.s_LoadedLevelName = s_PendingLevelName;
            if (StandIn.SceneLoader != null)
            {
                try
                {
                    StandIn.SceneLoader(s_PendingLevelName);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            SendToAll(Msg.OnLevelWasLoaded, s_PendingLevelIndex);
            op.m_IsDone = true;
        }

        internal static void ResetAll()
        {
            List<GameObject> all = new List<GameObject>(s_Objects);
            all.AddRange(s_Prefabs);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null)
                    {
                        mb.m_EnableCalled = false;
                    }
                }
                go.m_Destroyed = true;
            }
            foreach (Coroutine co in s_Coroutines)
            {
                co.m_Done = true;
            }
            s_Objects.Clear();
            s_Prefabs.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_PendingLevel = null;
            s_FixedAccumulator = 0;
        }
    }
}
