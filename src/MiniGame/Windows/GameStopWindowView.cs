using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MiniGame.Core;
using MiniGame.FrameWork;
using UnityEngine;

namespace MiniGame.Windows
{
    /// <summary>
    /// 暂停窗口. The HUD (GameStartWindowView.OnStopGameClick) has already stopped the run
    /// (ComUtils.IsGameStop, FightDelegate.RunGamePause) when this opens; "Continue" slides the
    /// panel out, hides it and shows the HUD with -10, which resumes the run.
    /// </summary>
    public class GameStopWindowView : BasicWindow
    {
        private readonly string[] NameStrings = new[] { "Continue" };
        private readonly List<Transform> Transforms = new List<Transform>();
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();

        /// <summary>
        /// Set once continue is pressed, so a second press during the slide-out does nothing.
        /// </summary>
        private bool _isContinue;

        public override int layer
        {
            get { return 3; }
        }

        public override string viewName
        {
            get { return "GameStopWindow"; }
        }

        protected override bool ismodel
        {
            get { return true; }
        }

        public override void Init()
        {
            base.Init();
            ComUtils.GetTransformInChild(panel, NameStrings, Transforms);
            InitTransform();
        }

        public override void Show()
        {
            _isContinue = false;
            base.Show();
            PlayAnim(true);
        }

        public override void Dispose()
        {
            foreach (var go in OnGameObjects.Values)
            {
                EventTriggerListener.Get(go).onClick = null;
            }
            foreach (var tweener in Tweeners.Values)
            {
                tweener.Kill();
            }
            Transforms.Clear();
            OnGameObjects.Clear();
            Tweeners.Clear();
            base.Dispose();
        }

        private void InitTransform()
        {
            if (!Transforms.Any()) return;
            // From() makes the panel drop in from above; paused and kept so it plays forward on
            // Show and backwards on continue.
            Tweeners[viewName] = panel.DOLocalMoveY(panel.localPosition.y + 2000, 0.3f).From();
            Tweeners[viewName].Pause();
            Tweeners[viewName].SetAutoKill(false);
            for (int i = 0, length = Transforms.Count; i < length; i++)
            {
                if (Transforms[i].name.Equals(NameStrings[0]))
                {
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnContinueClick;
                }
            }
        }

        private void PlayAnim(bool isForward)
        {
            if (!Tweeners.ContainsKey(viewName)) return;
            if (isForward)
            {
                Tweeners[viewName].PlayForward();
            }
            else
            {
                Tweeners[viewName].PlayBackwards();
            }
        }

        private IEnumerator WaitAnim()
        {
            PlayAnim(false);
            // The run stays paused until the panel has slid out.
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.GAME_STOP_WINDOW);
            WindowsManager.Instance.ShowWindow(WindowsType.GAME_START_WINDOW, -10);
        }

        private void OnContinueClick(GameObject go)
        {
            if (_isContinue) return;
            _isContinue = true;
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            FrameRefreshManager.Instance.StartCoroutine(WaitAnim());
        }
    }
}
