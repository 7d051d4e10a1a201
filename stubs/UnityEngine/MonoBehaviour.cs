// Stand-in for the Unity engine's MonoBehaviour: the script base class with its message methods
// (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationPause,
// OnApplicationQuit, OnTriggerEnter, found by reflection, private ones too), Invoke by name and
// coroutines (yield null or any value, WaitForSeconds, nested IEnumerator). Written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStubs;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;
        internal bool m_StartQueued;
        internal bool m_DestroyCalled;

        internal MessageTable Messages
        {
            get { return MessageTable.For(GetType()); }
        }

        internal override void OnEnabledChanged()
        {
            RefreshState();
        }

        /// <summary>
        /// Brings the script in line with its object's state: Awake the first time the object is active
        /// in the scene, OnEnable/OnDisable when "active and enabled" changes, Start queued.
        /// </summary>
        internal void RefreshState()
        {
            if (m_Destroyed || (object)m_GameObject == null)
            {
                return;
            }
            bool active = m_GameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Call(Messages.Awake);
                if (m_Destroyed || (object)m_GameObject == null)
                {
                    return;
                }
                active = m_GameObject.activeInHierarchy;
            }
            bool shouldEnable = active && m_Enabled && m_Awoken;
            if (shouldEnable && !m_EnableCalled)
            {
                m_EnableCalled = true;
                if (!m_Started && !m_StartQueued)
                {
                    m_StartQueued = true;
                    EngineState.PendingStart.Add(this);
                }
                Call(Messages.OnEnable);
            }
            else if (!shouldEnable && m_EnableCalled)
            {
                CallDisable();
            }
            if (!active)
            {
                // Deactivating the GameObject stops its coroutines, as in Unity.
                Coroutines.StopAll(this);
            }
        }

        internal void CallDisable()
        {
            if (m_EnableCalled)
            {
                m_EnableCalled = false;
                Call(Messages.OnDisable);
            }
        }

        /// <summary>The end of the script: OnDisable, OnDestroy (if it ever woke), no more coroutines or invokes.</summary>
        internal void Shutdown()
        {
            CallDisable();
            if (m_Awoken && !m_DestroyCalled)
            {
                m_DestroyCalled = true;
                Call(Messages.OnDestroy);
            }
            Coroutines.StopAll(this);
            Invokes.CancelAll(this);
        }

        /// <summary>Runs Start once, if still active and enabled.</summary>
        internal void RunStart()
        {
            m_StartQueued = false;
            if (m_Started || m_Destroyed || !isActiveAndEnabled)
            {
                return;
            }
            m_Started = true;
            MethodInfo start = Messages.Start;
            if (start == null)
            {
                return;
            }
            object result = InvokeSafely(this, start, null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                StartCoroutine(routine);
            }
        }

        internal void Call(MethodInfo method)
        {
            if (method != null)
            {
                InvokeSafely(this, method, null);
            }
        }

        internal void Call(MethodInfo method, object arg)
        {
            if (method != null)
            {
                InvokeSafely(this, method, new object[] { arg });
            }
        }

        /// <summary>Calls a script method; an exception is logged and the game goes on, as in Unity.</summary>
        internal static object InvokeSafely(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // ------------------------------------------------------------------ invoke

        /// <summary>Calls the method of that name (no parameters, private too) after time seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            MethodInfo method = Invokes.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Invokes.Add(this, method, time);
        }

        // ------------------------------------------------------------------ coroutines

        /// <summary>Runs the routine at once up to its first yield, then frame by frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_Destroyed || (object)m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }
    }

    /// <summary>The message methods a script type has (most derived first, private ones included).</summary>
    internal sealed class MessageTable
    {
        private static readonly Dictionary<Type, MessageTable> s_Tables = new Dictionary<Type, MessageTable>();

        public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
        public MethodInfo OnApplicationPause, OnApplicationQuit, OnTriggerEnter;

        public static MessageTable For(Type type)
        {
            MessageTable table;
            if (!s_Tables.TryGetValue(type, out table))
            {
                table = new MessageTable();
                table.Awake = Find(type, "Awake");
                table.OnEnable = Find(type, "OnEnable");
                table.Start = Find(type, "Start");
                table.Update = Find(type, "Update");
                table.FixedUpdate = Find(type, "FixedUpdate");
                table.LateUpdate = Find(type, "LateUpdate");
                table.OnDisable = Find(type, "OnDisable");
                table.OnDestroy = Find(type, "OnDestroy");
                table.OnApplicationPause = Find(type, "OnApplicationPause", typeof(bool));
                table.OnApplicationQuit = Find(type, "OnApplicationQuit");
                table.OnTriggerEnter = Find(type, "OnTriggerEnter", typeof(Collider));
                s_Tables[type] = table;
            }
            return table;
        }

        private static MethodInfo Find(Type type, string name, params Type[] parameters)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, parameters, null);
                if (m != null && !m.ContainsGenericParameters)
                {
                    return m;
                }
            }
            return null;
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>Suspends a coroutine for the given seconds of game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal bool m_Done;
        internal MonoBehaviour m_Owner;

        internal Coroutine()
        {
        }
    }

    /// <summary>The coroutines of all scripts, stepped once a frame after Update.</summary>
    internal static class Coroutines
    {
        private sealed class State
        {
            public Coroutine Handle;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public int WaitFrame;
            public double WaitUntil = -1;
        }

        private static readonly List<State> s_Running = new List<State>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            State state = new State();
            state.Handle = new Coroutine();
            state.Handle.m_Owner = owner;
            state.Stack.Push(routine);
            Step(state);
            if (!state.Handle.m_Done)
            {
                s_Running.Add(state);
            }
            return state.Handle;
        }

        /// <summary>Moves the coroutine on until it yields something to wait for, or ends.</summary>
        private static void Step(State state)
        {
            state.WaitUntil = -1;
            while (!state.Handle.m_Done)
            {
                IEnumerator top = state.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    state.Handle.m_Done = true;
                    return;
                }
                if (state.Handle.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    state.Stack.Pop();
                    if (state.Stack.Count == 0)
                    {
                        state.Handle.m_Done = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                state.WaitFrame = EngineState.FrameCount;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    state.Stack.Push(nested);
                    continue;
                }
                // A yielded Coroutine handle is neither an IEnumerator nor a WaitForSeconds, so it
                // falls through to the next-frame case below and the caller resumes one frame
                // later; Unity instead holds the caller until that coroutine has finished.
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    state.WaitUntil = EngineState.Time + wait.m_Seconds;
                    return;
                }
                // null, a number or anything else: the next frame.
                return;
            }
        }

        private static bool Ready(State state)
        {
            if (EngineState.FrameCount <= state.WaitFrame)
            {
                return false;
            }
            if (state.WaitUntil >= 0 && EngineState.Time + EngineState.TimeEpsilon < state.WaitUntil)
            {
                return false;
            }
            return true;
        }

        /// <summary>Resumes every coroutine whose wait is over (those started this frame wait for the next).</summary>
        internal static void Process()
        {
            foreach (State state in s_Running.ToArray())
            {
                if (state.Handle.m_Done)
                {
                    continue;
                }
                MonoBehaviour owner = state.Handle.m_Owner;
                if (owner.m_Destroyed || (object)owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
                {
                    state.Handle.m_Done = true;
                    continue;
                }
                if (Ready(state))
                {
                    Step(state);
                }
            }
            s_Running.RemoveAll(s => s.Handle.m_Done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (State state in s_Running)
            {
                if ((object)state.Handle.m_Owner == owner)
                {
                    state.Handle.m_Done = true;
                }
            }
        }

    }

    /// <summary>Pending MonoBehaviour.Invoke calls, fired in the frame their time comes.</summary>
    internal static class Invokes
    {
        private sealed class Entry
        {
            public MonoBehaviour Owner;
            public MethodInfo Method;
            public double Due;
            public bool Cancelled;
        }

        private static readonly List<Entry> s_Entries = new List<Entry>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        internal static void Add(MonoBehaviour owner, MethodInfo method, float time)
        {
            Entry e = new Entry();
            e.Owner = owner;
            e.Method = method;
            e.Due = EngineState.Time + Math.Max(0f, time);
            s_Entries.Add(e);
        }

        internal static void CancelAll(MonoBehaviour owner)
        {
            foreach (Entry e in s_Entries)
            {
                if ((object)e.Owner == owner)
                {
                    e.Cancelled = true;
                }
            }
            s_Entries.RemoveAll(e => e.Cancelled);
        }

        internal static void Process()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.Cancelled || EngineState.Time + EngineState.TimeEpsilon < e.Due)
                {
                    continue;
                }
                e.Cancelled = true;
                s_Entries.Remove(e);
                if (e.Owner.m_Destroyed)
                {
                    continue;
                }
                MonoBehaviour.InvokeSafely(e.Owner, e.Method, null);
            }
        }
    }
}
