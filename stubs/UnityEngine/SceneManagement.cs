// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement.SceneManager). The game's
// scenes are not in the project, so every scene is empty: loading one, at the end of the frame, removes
// every root object not kept with DontDestroyOnLoad and raises sceneLoaded. Written for this project.
using System;
using System.Collections.Generic;
using UnityStubs;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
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
    }

    public static class SceneManager
    {
        private static readonly List<string> s_Pending = new List<string>();

        /// <summary>Raised after a scene has loaded (at the end of the frame of the LoadScene call).</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Loads the scene at the end of this frame.</summary>
        public static void LoadScene(string sceneName)
        {
            s_Pending.Add(sceneName);
        }

        /// <summary>The host, at the end of a frame: carries out the loads asked for.</summary>
        internal static void ProcessPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                string sceneName = s_Pending[0];
                s_Pending.RemoveAt(0);
                foreach (GameObject root in EngineState.Roots.ToArray())
                {
                    if (!root.m_DontDestroyOnLoad)
                    {
                        Object.DestroyNow(root);
                    }
                }
                Action<Scene, LoadSceneMode> handler = sceneLoaded;
                if (handler != null)
                {
                    try
                    {
                        handler(new Scene(sceneName), LoadSceneMode.Single);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
