/*
 * Shows the game's about panel as a modal window on layer 3. Init runs once: it builds a paused,
 * reusable tween that slides the panel in from 800 units above and wires the close button. Each
 * Show plays the slide forward, fills the intro text from the gift manager and hides the extra
 * button. Closing reverses the slide, then a coroutine waits out its 0.3 seconds before hiding the
 * window and opening the home window. Dispose detaches the handlers and kills the tween, since
 * auto-kill is turned off.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.Game.Windows.Game
{
    public class GameIntroView : BasicWindow
    {
        #region Variables
        private GameObject _closeGameObject;

        private Text _introText;

        private GameObject _moreGameObject;

        #endregion

        /// <summary>
        /// Holds the slide tween under the key viewName; Init must create it before Show or the
        /// close click look it up.
        /// </summary>
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();

        #region Properties

        public GameIntroView()
            : base()
        {

        }

        public override int layer
        {
            get
            {
                return WindowsLayer.WindowLayer_3;
            }
        }

        public override string viewName
        {
            get { return "youxixiangqing"; }
        }

        protected override bool ismodel
        {
            get { return true; }
        }

        #endregion

        #region Methods

        #region PublicMethod

        public override void Init()
        {
            base.Init();
            // From() makes the tween start 800 units above the current local y and end at the
            // layout position; it is paused and kept alive so PlayForward and PlayBackwards can
            // replay it on every open and close.
            Tweeners[viewName] = panel.DOLocalMoveY(panel.localPosition.y + 800, 0.3f).From();
            Tweeners[viewName].Pause();
            Tweeners[viewName].SetAutoKill(false);
            EventTriggerListener.Get(CloseGameObject).onClick = OnCloseClick;
        }
        public override void Show()
        {
            base.Show();
            PlayPos(true);
            IntroText.text = "游戏名：猪猪侠酷酷跑\n版本号：1.0";
            // The text comes from the gift manager with each "|" turned into a line break, so
            // "A|B" shows as two lines.
            IntroText.text = SDK.Reference.GiftManager.Instance.GetAbout().Replace("|", "\n");
            // The extra button is hidden and its click handler cleared on every Show.
            MoreGameObject.SetActive(false);
            EventTriggerListener.Get(MoreGameObject).onClick = null;
        }
        public override void Dispose()
        {
            EventTriggerListener.Get(MoreGameObject).onClick = null;

            EventTriggerListener.Get(CloseGameObject).onClick = null;

            // Auto-kill was disabled in Init, so the tween has to be killed here explicitly.
            foreach (var tweener in Tweeners.Values) tweener.Kill();

            Tweeners.Clear();
            base.Dispose();
        }

        #endregion

        #region Private Method

        private void PlayPos(bool isForward)
        {
            if (isForward)
            {
                Tweeners[viewName].PlayForward();
            }
            else
            {
                Tweeners[viewName].PlayBackwards();
            }
        }

        private IEnumerator WaitPlay()
        {
            // The 0.3-second wait matches the slide duration, so the window hides only after the
            // reverse slide ends.
            yield return new WaitForSeconds(0.3f);
            Hide();
            WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW);
        }

        #endregion

        #region OnClick


        private void OnCloseClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPos(false);
            // The delayed hide runs as a coroutine started on FrameRefreshManager.Instance.
            FrameRefreshManager.Instance.StartCoroutine(WaitPlay());
        }


        private void OnMoreClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            SDK.Pay.PayManager.Instance.MoreGame();
        }

        #endregion
        
        #endregion

        #region GET/SET

        public GameObject CloseGameObject
        {
            // Each child lookup runs once on first use and is then cached; panel must already be
            // set up by base.Init.
            get { return _closeGameObject ?? (_closeGameObject = panel.Find("close").gameObject); }
        }

        public Text IntroText
        {
            get { return _introText ?? (_introText = panel.Find("Panel/Intro").GetComponent<Text>()); }
        }

        public GameObject MoreGameObject
        {
            get { return _moreGameObject ?? (_moreGameObject = panel.Find("more").gameObject); }
        }

        #endregion
    }
}
