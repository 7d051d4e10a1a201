/*
 * Builds a modal exit-confirmation window on layer 5 that slides in from the left when shown.
 * While the window is visible, it calls FightDelegate.RunWTime and sets
 * FrameRefreshManager.stopAllUpdate. Init finds the "GoOnGame" and "ExitGame" children, wires
 * their click handlers and creates one paused tween keyed by viewName, which Show then plays
 * forward. Continuing reverses the time and update calls, plays the tween backwards and hides the
 * window after a delay. Exiting hands off to PayManager.OnExit.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniGame;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Windows;
using SDK.Pay;


namespace Assets.Script.Game.Windows.Exit
{
    public class ExitWndView : BasicWindow
    {

        private readonly string[] TransformStrings = new string[] {  "GoOnGame", "ExitGame" };
        private readonly List<Transform> Transforms = new List<Transform>();
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();

        public ExitWndView() { }

        public override string viewName
        {
            get
            {
                // Besides naming the view, this value is the key of the single entry in Tweeners.
                return "Fail";
            }
        }

        public override Int32 layer { get { return WindowsLayer.WindowLayer_5; } }

        protected override bool ismodel { get { return true; } }

        public override void Init()
        {
            base.Init();
            ComUtils.GetTransformInChild(panel, TransformStrings, Transforms);
            Inittransform();
            FullRect(panel.FindChild("background").GetComponent<RectTransform>());
        }
        public override void Show()
        {
            base.Show();
            PlayAnim(true);
            FightDelegate.Instance.RunWTime();
            FrameRefreshManager.Instance.stopAllUpdate = true;
        }
        public override void Dispose()
        {
            // Clicks are detached before the tweens are killed, so a click during teardown cannot
            // start WaitAnim on a dead tween.
            foreach (GameObject go in OnGameObjects.Values)
            {
                EventTriggerListener.Get(go).onClick = null;
            }
            foreach (Tweener tweener in Tweeners.Values)
            {
                tweener.Kill();
            }
            OnGameObjects.Clear();
            Tweeners.Clear();
            base.Dispose();
        }
        private void Inittransform()
        {
            // With no matching children, neither the tween nor the handlers are created.
            if (!Transforms.Any()) return;
            // From() makes the panel start 1000 units left of its current x and move back over 0.3
            // s. SetAutoKill(false) keeps the tween alive after it completes, so it can be
            // replayed forward and backward on later shows.
            Tweeners[viewName] = panel.DOLocalMoveX(panel.localPosition.x + -1000, 0.3f).From();
            Tweeners[viewName].Pause();
            Tweeners[viewName].SetAutoKill(false);
            for (int i = 0, max = Transforms.Count; i < max; i++)
            {
                if (Transforms[i].name.Equals(TransformStrings[0]))
                {
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject; EventTriggerListener.Get(OnGameObjects[Transforms[i].name]).onClick = OnGoOnGameClick; continue;
                }
                if (Transforms[i].name.Equals(TransformStrings[1]))
                {
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject; EventTriggerListener.Get(OnGameObjects[Transforms[i].name]).onClick = OnExitGameClick; continue;
                }

            }
        }
        private void PlayAnim(bool isForward)
        {
            if (isForward) Tweeners[viewName].PlayForward();
            else Tweeners[viewName].PlayBackwards();
        }
        IEnumerator WaitAnim()
        {
            PlayAnim(false);
            // The wait equals the tween duration, so the window hides only after the slide-out
            // finishes.
            yield return new WaitForSeconds(.3f);
            WindowsManager.Instance.HideWindow(WindowsType.EXIT_WINDOW);
        }

        void OnGoOnGameClick(GameObject go)
        {
            // This undoes both steps taken in Show before the closing animation begins.
            FightDelegate.Instance.RunUTime();
            FrameRefreshManager.Instance.stopAllUpdate = false;
            FrameRefreshManager.Instance.StartCoroutine(WaitAnim());
        }
        void OnExitGameClick(GameObject go)
        {
            SDK.Pay.PayManager.Instance.OnExit();
        }
    }
}
