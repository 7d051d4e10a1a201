// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement.SceneManager) and
// AsyncOperation. The game's scenes are not in the project, so every scene is empty: loading one, at
// the end of the frame, removes every root object not kept with DontDestroyOnLoad, makes the scene the
// active one and raises sceneLoaded. Written for this project.
using System;
using System.Collections.Generic;
using UnityStubs;

namespace UnityEngine
{
    /// <summary>The progress of a scene load; a coroutine that yields it resumes once it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_IsDone ? 1f : 0f; }
        }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_IsDone = true;
            Action<AsyncOperation> handler = completed;
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly string m_Name;

        internal Scene(string name)
        {
            m_Name = name;
        }

        public string name
        {
            get { return m_Name; }
        }

        public bool isLoaded
        {
            get { return m_Name != null; }
        }

        public bool IsValid()
        {
            return m_Name != null;
        }
    }

    public static class SceneManager
    {
        private static Scene s_Active = new Scene(string.Empty);
        private static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

        /// <summary>Raised after a scene has loaded (at the end of the frame of the LoadScene call).</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        /// <summary>Loads the scene at the end of this frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Queue(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Queue(sceneName);
        }

        private static AsyncOperation Queue(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
            return operation;
        }

        /// <summary>The host, at the end of a frame: carries out the loads asked for.</summary>
        internal static void ProcessPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> load = s_Pending[0];
                s_Pending.RemoveAt(0);
                foreach (GameObject root in EngineState.Roots.ToArray())
                {
                    if (!root.m_DontDestroyOnLoad)
                    {
                        Object.DestroyNow(root);
                    }
                }
                s_Active = new Scene(load.Key);
                load.Value.Complete();
                Action<Scene, LoadSceneMode> handler = sceneLoaded;
                if (handler != null)
                {
                    try
                    {
                        handler(s_Active, LoadSceneMode.Single);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        internal static void Clear()
        {
            s_Pending.Clear();
            s_Active = new Scene(string.Empty);
        }
    }
}
