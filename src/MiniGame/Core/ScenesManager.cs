using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MiniGame.Core
{
    /// <summary>
    /// The scenes by id (SceneID). Showing a scene hides and disposes the current one, initialises
    /// and shows the new one, loads its Unity scene and, once that has loaded, tells it SceneLoaded.
    /// </summary>
    public class ScenesManager
    {
        private static readonly ScenesManager _instance = new ScenesManager();

        public static ScenesManager Instance
        {
            get { return _instance; }
        }

        private readonly Dictionary<int, BaseSceneController> _controllers = new Dictionary<int, BaseSceneController>();

        private BaseSceneController _current;

        /// <summary>
        /// The current scene while its Unity scene is loading.
        /// </summary>
        private BaseSceneController _loading;

        public ScenesManager()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public void RegisterScene(int type, BaseSceneController controller)
        {
            _controllers[type] = controller;
        }

        public void ShowScene(int type)
        {
            BaseSceneController controller;
            if (!_controllers.TryGetValue(type, out controller))
            {
                Debug.LogError("ScenesManager: no scene " + type);
                return;
            }
            if (_current != null)
            {
                _current.Hide();
                _current.Dispose();
            }
            _current = controller;
            controller.Init();
            controller.Show();
            _loading = controller;
            SceneManager.LoadScene(controller.sceneName);
        }

        /// <summary>
        /// Passes the load of the current scene on, once; a load reported for a scene left again
        /// before it finished is not.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (_loading == null || scene.name != _loading.sceneName)
            {
                return;
            }
            BaseSceneController controller = _loading;
            _loading = null;
            controller.SceneLoaded();
        }
    }
}
