using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.FrameWork
{
    /// <summary>
    /// The game's frame loop for objects that are not MonoBehaviours: GameMain calls RunUpdate,
    /// RunLateUpdate and RunFixedUpdate from its own Update, LateUpdate and FixedUpdate, and its
    /// coroutines run on GameMain. The lists may change while they run: a function added runs from
    /// the next frame, one removed does not run again, not even later in the same frame.
    /// </summary>
    public class FrameRefreshManager
    {
        private static readonly FrameRefreshManager _instance = new FrameRefreshManager();

        public static FrameRefreshManager Instance
        {
            get { return _instance; }
        }

        private readonly List<UpdateEvent> _updates = new List<UpdateEvent>();
        private readonly List<UpdateEvent> _lateUpdates = new List<UpdateEvent>();

        private MonoBehaviour _mainMonoScript;

        /// <summary>
        /// The MonoBehaviour (GameMain) that runs the coroutines.
        /// </summary>
        public MonoBehaviour MainMonoScript
        {
            get { return _mainMonoScript; }
            set { _mainMonoScript = value; }
        }

        private bool _stopAllUpdate;

        /// <summary>
        /// While true nothing of the lists runs: the game stands still (the exit dialog).
        /// </summary>
        public bool stopAllUpdate
        {
            set { _stopAllUpdate = value; }
        }

        public void AddUpdate(UpdateEvent func)
        {
            if (!_updates.Contains(func))
            {
                _updates.Add(func);
            }
        }

        public void RemoveUpdate(UpdateEvent func)
        {
            _updates.Remove(func);
        }

        public void AddLateUpdate(UpdateEvent func)
        {
            if (!_lateUpdates.Contains(func))
            {
                _lateUpdates.Add(func);
            }
        }

        public void RemoveLateUpdate(UpdateEvent func)
        {
            _lateUpdates.Remove(func);
        }

        public void RunUpdate()
        {
            if (_stopAllUpdate)
            {
                return;
            }
            Run(_updates);
        }

        public void RunLateUpdate()
        {
            if (_stopAllUpdate)
            {
                return;
            }
            Run(_lateUpdates);
        }

        /// <summary>
        /// Called every physics step; no part of the game registers fixed-step work here.
        /// </summary>
        public void RunFixedUpdate()
        {
        }

        public void StartCoroutine(IEnumerator routine)
        {
            _mainMonoScript.StartCoroutine(routine);
        }

        private static void Run(List<UpdateEvent> list)
        {
            UpdateEvent[] funcs = list.ToArray();
            for (int i = 0; i < funcs.Length; i++)
            {
                if (list.Contains(funcs[i]))
                {
                    funcs[i]();
                }
            }
        }
    }
}
