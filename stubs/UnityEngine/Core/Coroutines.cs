// Stand-in for the Unity engine: YieldInstruction, WaitFor*, Coroutine, AsyncOperation, ResourceRequest,
// and the coroutine and Invoke scheduler of the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        internal AsyncOperation(bool done)
        {
            m_IsDone = done;
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        /// <summary>
        /// This stub reports progress as either 0 or 1. Unity reports fractional progress while the
        /// operation is still running.
        /// </summary>
        public float progress
        {
            get { return m_IsDone ? 1f : 0f; }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        /// <summary>
        /// A request in this stub is complete as soon as it is created. In Unity, a ResourceRequest
        /// from Resources.LoadAsync finishes asynchronously and only then is isDone true.
        /// </summary>
        internal ResourceRequest(Object asset)
            : base(true)
        {
            m_Asset = asset;
        }

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    internal enum WaitKind
    {
        NextFrame,
        Seconds,
        FixedUpdate,
        EndOfFrame,
        Routine,
        Async,
        Www
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal WaitKind m_Wait;
        internal object m_WaitObject;
        internal double m_ResumeAt;
        internal int m_YieldFrame;
        internal Coroutine m_Child;
        internal List<Coroutine> m_Waiters;

        internal Coroutine()
        {
        }
    }

    internal sealed class Invocation
    {
        internal MonoBehaviour m_Target;
        internal string m_Name;
        internal double m_Due;
        internal float m_Rate;
        internal bool m_Cancelled;
    }

    internal static partial class Engine
    {
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        private const double kTimeEpsilon = 1e-5;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.IsAlive() || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_MethodName = methodName;
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs one step of the coroutine and records what it waits for.
        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.m_Done)
            {
                return;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            SetWait(co, co.m_Routine.Current);
        }

        private static void SetWait(Coroutine co, object y)
        {
            co.m_YieldFrame = Time.s_FrameCount;
            co.m_WaitObject = y;
            co.m_Wait = WaitKind.NextFrame;
            if (y is WaitForSeconds)
            {
                co.m_Wait = WaitKind.Seconds;
                co.m_ResumeAt = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is WaitForFixedUpdate)
            {
                co.m_Wait = WaitKind.FixedUpdate;
            }
            else if (y is WaitForEndOfFrame)
            {
                co.m_Wait = WaitKind.EndOfFrame;
            }
            else if (y is AsyncOperation)
            {
                co.m_Wait = WaitKind.Async;
            }
            else if (y is WWW)
            {
                co.m_Wait = WaitKind.Www;
            }
            else if (y is Coroutine || y is IEnumerator)
            {
                Coroutine target = y as Coroutine;
                if (target == null)
                {
                    target = StartCoroutine(co.m_Owner, (IEnumerator)y, null);
                    co.m_Child = target;
                }
                if (target != null && !target.m_Done)
                {
                    co.m_Wait = WaitKind.Routine;
                    co.m_WaitObject = target;
                    if (target.m_Waiters == null)
                    {
                        target.m_Waiters = new List<Coroutine>();
                    }
                    target.m_Waiters.Add(co);
                }
            }
        }

        // A finished coroutine resumes the ones waiting for it at once.
        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
            if (co.m_Waiters == null)
            {
                return;
            }
            foreach (Coroutine waiter in co.m_Waiters.ToArray())
            {
                if (!waiter.m_Done && waiter.m_WaitObject == co)
                {
                    waiter.m_Child = null;
                    Advance(waiter);
                }
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
            if (co.m_Child != null)
            {
                StopCoroutine(co.m_Child);
            }
        }

        // Stops the owner's coroutines: all of them, or those of that enumerator or method name.
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner != owner || co.m_Done)
                {
                    continue;
                }
                if ((routine == null && methodName == null) || (routine != null && co.m_Routine == routine) || (methodName != null && co.m_MethodName == methodName))
                {
                    StopCoroutine(co);
                }
            }
        }

        internal static void ResumeCoroutines(WaitKind phase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (!co.m_Owner.IsAlive() || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    StopCoroutine(co);
                    continue;
                }
                if (IsReady(co, phase))
                {
                    Advance(co);
                }
            }
        }

        private static bool IsReady(Coroutine co, WaitKind phase)
        {
            if (co.m_Wait == WaitKind.FixedUpdate || co.m_Wait == WaitKind.EndOfFrame)
            {
                return co.m_Wait == phase;
            }
            if (phase != WaitKind.NextFrame || co.m_YieldFrame >= Time.s_FrameCount)
            {
                return false;
            }
            switch (co.m_Wait)
            {
                case WaitKind.Seconds:
                    return Time.s_Time + kTimeEpsilon >= co.m_ResumeAt;
                case WaitKind.Async:
                    return ((AsyncOperation)co.m_WaitObject).isDone;
                case WaitKind.Www:
                    return ((WWW)co.m_WaitObject).isDone;
                case WaitKind.Routine:
                    return ((Coroutine)co.m_WaitObject).m_Done;
                default:
                    return true;
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string methodName, float time, float rate)
        {
            Invocation inv = new Invocation();
            inv.m_Target = target;
            inv.m_Name = methodName;
            inv.m_Due = Time.s_Time + time;
            inv.m_Rate = rate;
            s_Invokes.Add(inv);
        }

        internal static void CancelInvokes(MonoBehaviour target, string methodName)
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (inv.m_Target == target && (methodName == null || inv.m_Name == methodName))
                {
                    inv.m_Cancelled = true;
                    s_Invokes.Remove(inv);
                }
            }
        }

        internal static void RunInvokes()
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (inv.m_Cancelled)
                {
                    continue;
                }
                if (!inv.m_Target.IsAlive())
                {
                    s_Invokes.Remove(inv);
                    continue;
                }
                if (Time.s_Time + kTimeEpsilon < inv.m_Due)
                {
                    continue;
                }
                if (inv.m_Rate >= 0f)
                {
                    inv.m_Due += Math.Max(inv.m_Rate, 0.0001f);
                }
                else
                {
                    s_Invokes.Remove(inv);
                }
                MethodInfo method = FindMethod(inv.m_Target.GetType(), inv.m_Name, null);
                if (method == null || method.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.m_Target.GetType().Name + "." + inv.m_Name + " couldn't be called.");
                    continue;
                }
                Call(inv.m_Target, method, null);
            }
        }
    }
}
