using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Core
{
    /// <summary>
    /// The windows by id (WindowsType). A window's controller is initialised on its first show
    /// (the windows are registered before the data they read is loaded); every show hands the
    /// data on and shows it, open or not, so a view that hid itself comes back.
    /// </summary>
    public class WindowsManager
    {
        private static readonly WindowsManager _instance = new WindowsManager();

        public static WindowsManager Instance
        {
            get { return _instance; }
        }

        private readonly Dictionary<int, BaseWindowController> _controllers = new Dictionary<int, BaseWindowController>();

        /// <summary>
        /// The ids whose controller has been initialised.
        /// </summary>
        private readonly HashSet<int> _inited = new HashSet<int>();

        public void RegisterWindow(int type, BaseWindowController controller)
        {
            _controllers[type] = controller;
        }

        /// <summary>
        /// Initialises the window the first time, then SetData(data) and Show.
        /// </summary>
        public void ShowWindow(int type, object data = null)
        {
            BaseWindowController controller;
            if (!_controllers.TryGetValue(type, out controller))
            {
                Debug.LogError("WindowsManager: no window " + type);
                return;
            }
            if (_inited.Add(type))
            {
                controller.Init();
            }
            controller.SetData(data);
            controller.Show();
        }

        /// <summary>
        /// Hides the window; one never shown has nothing to hide.
        /// </summary>
        public void HideWindow(int type)
        {
            BaseWindowController controller;
            if (!_controllers.TryGetValue(type, out controller))
            {
                Debug.LogError("WindowsManager: no window " + type);
                return;
            }
            if (!_inited.Contains(type))
            {
                return;
            }
            controller.Hide();
        }
    }
}
