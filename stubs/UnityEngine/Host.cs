// Stand-in for the Unity engine's player loop: the host (stubs/Player or a test) drives the engine
// through UnityStubs.Host, one frame of 1/60 s game time at a time. Written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStubs
{
    /// <summary>
    /// The host's handle on the engine. A frame: the host's Later actions, this frame's input, pending
    /// Start, Update, coroutines, Invoke timers, Tick, FixedUpdate, trigger contacts, LateUpdate, then the
    /// frame's end (Destroy, scene loads).
    /// </summary>
    public static class Host
    {
        private static readonly List<Action> s_Later = new List<Action>();
        private static bool s_QuitRequested;
        private static bool s_Quitting;

        /// <summary>Each frame after the scripts' Update and coroutines: per-frame work of other stand-ins (tweens ...).</summary>
        public static event Action Tick;

        /// <summary>Set once Application.Quit has been called: the host should end its loop.</summary>
        public static bool QuitRequested
        {
            get { return s_QuitRequested; }
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            EngineState.FrameCount++;
            EngineState.Time = EngineState.FrameCount * (double)EngineState.DeltaTime;

            Action[] later = s_Later.ToArray();
            s_Later.Clear();
            foreach (Action action in later)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }

            Input.BeginFrame();
            EngineState.RunPendingStarts();

            List<MonoBehaviour> scripts = EngineState.LiveScripts();
            foreach (MonoBehaviour mb in scripts)
            {
                if (EngineState.Runs(mb))
                {
                    mb.Call(mb.Messages.Update);
                }
            }

            Coroutines.Process();
            Invokes.Process();

            Action tick = Tick;
            if (tick != null)
            {
                try
                {
                    tick();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }

            foreach (MonoBehaviour mb in scripts)
            {
                if (EngineState.Runs(mb))
                {
                    mb.Call(mb.Messages.FixedUpdate);
                }
            }

            TriggerContacts.ProcessTriggers();

            foreach (MonoBehaviour mb in scripts)
            {
                if (EngineState.Runs(mb))
                {
                    mb.Call(mb.Messages.LateUpdate);
                }
            }

            EngineState.EndOfFrame();
        }

        /// <summary>Runs frames for that much game time (60 a second); stops early once quit is requested.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames && !s_QuitRequested; i++)
            {
                Frame();
            }
        }

        /// <summary>That key is down during the next frame only.</summary>
        public static void KeyDown(KeyCode key)
        {
            Input.QueueKey(key);
        }

        /// <summary>
        /// The mouse/touch: the position changes at once; pressing shows in GetMouseButtonDown
        /// during the next frame.
        /// </summary>
        public static void SetMouse(Vector3 position, bool down)
        {
            Input.SetMouse(position, down);
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause on every script.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in EngineState.LiveScripts())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                {
                    mb.Call(mb.Messages.OnApplicationPause, paused);
                }
            }
        }

        /// <summary>
        /// The app closes: OnApplicationQuit on every script, the preferences saved, then every object
        /// destroyed (OnDisable, OnDestroy).
        /// </summary>
        public static void ApplicationQuit()
        {
            if (s_Quitting)
            {
                return;
            }
            s_Quitting = true;
            try
            {
                foreach (MonoBehaviour mb in EngineState.LiveScripts())
                {
                    if (!mb.m_Destroyed && mb.m_Awoken)
                    {
                        mb.Call(mb.Messages.OnApplicationQuit);
                    }
                }
                PlayerPrefs.Save();
                foreach (GameObject root in EngineState.Roots.ToArray())
                {
                    UnityEngine.Object.DestroyNow(root);
                }
                s_QuitRequested = true;
            }
            finally
            {
                s_Quitting = false;
            }
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        public static void Later(Action action)
        {
            if (action != null)
            {
                s_Later.Add(action);
            }
        }

        internal static void RequestQuit()
        {
            s_QuitRequested = true;
        }
    }

    /// <summary>The engine's shared state: the scene's roots, time, and what waits for the frame.</summary>
    internal static class EngineState
    {
        internal const float DeltaTime = 1f / 60f;

        // Slack for comparing times made of sums of 1/60.
        internal const double TimeEpsilon = 1e-5;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<UnityEngine.Object> PendingDestroy = new List<UnityEngine.Object>();
        internal static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();

        internal static int FrameCount;
        internal static double Time;

        /// <summary>After a change of active state under go: Awake/OnEnable/OnDisable for the scripts below it.</summary>
        internal static void RefreshActivation(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject node in tree)
            {
                foreach (Component c in node.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && !mb.m_Destroyed && (object)mb.m_GameObject == node)
                    {
                        mb.RefreshState();
                    }
                }
            }
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Collect(child.m_GameObject, list);
            }
        }

        /// <summary>Start for the scripts enabled since the last frame (and those those Starts enable).</summary>
        internal static void RunPendingStarts()
        {
            while (PendingStart.Count > 0)
            {
                MonoBehaviour[] batch = PendingStart.ToArray();
                PendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.RunStart();
                }
            }
        }

        /// <summary>Every script of the scene: roots in order, depth first, components in order.</summary>
        internal static List<MonoBehaviour> LiveScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in Roots.ToArray())
            {
                AddScripts(root, list);
            }
            return list;
        }

        private static void AddScripts(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    list.Add(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                AddScripts(child.m_GameObject, list);
            }
        }

        /// <summary>Whether a script gets Update/FixedUpdate/LateUpdate now: started, active and enabled.</summary>
        internal static bool Runs(MonoBehaviour mb)
        {
            return mb.m_Started && !mb.m_Destroyed && mb.m_EnableCalled && mb.isActiveAndEnabled;
        }

        /// <summary>The frame's end: what was destroyed goes, then the scene loads asked for.</summary>
        internal static void EndOfFrame()
        {
            while (PendingDestroy.Count > 0)
            {
                UnityEngine.Object[] batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (UnityEngine.Object obj in batch)
                {
                    obj.m_DestroyQueued = false;
                    UnityEngine.Object.DestroyNow(obj);
                }
            }
            SceneManager.ProcessPendingLoads();
            while (PendingDestroy.Count > 0)
            {
                UnityEngine.Object[] batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (UnityEngine.Object obj in batch)
                {
                    obj.m_DestroyQueued = false;
                    UnityEngine.Object.DestroyNow(obj);
                }
            }
        }
    }
}
