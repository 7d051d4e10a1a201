/*
 * Shows a modal upgrade-purchase panel for one role level. SetData looks up that level's config by
 * its integer id. Init finds the named child transforms and wires up the intro text, the close
 * button and the buy button, and Show fills in the intro and slides the panel in. Buying opens the
 * pay-loading window, starts payment with one of two product ids chosen by ComUtils.IsMoreUpgrade,
 * then closes the panel through the same animated path as the close button. The slide tween is
 * built once, kept alive and replayed forwards or backwards, and the window is hidden only after a
 * 0.3 second wait that matches the tween's length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.VO;
using MiniGame.Windows;
using SDK.Pay;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.Game.Windows.RoleUpgrade
{
    public class UpgradePayWindowView : BasicWindow
    {
        #region Param
        private RoleLevelVO _roleLevelVo;

        /// <summary>
        /// Child names searched for under the panel. Index 0 becomes the intro Text, 1 the close
        /// button and 2 the buy button in InitTransform, and SetInfoData reads the Text back by
        /// index 0.
        /// </summary>
        private readonly string[] _transformStrings = { "Intro", "close", "get" };
        
        private readonly List<Transform> _transformTransforms = new List<Transform>();

        private readonly Dictionary<string, GameObject> _onGameObjects = new Dictionary<string, GameObject>();

        /// <summary>
        /// Keyed by viewName, it holds the single panel slide tween that both Show and the close
        /// path replay.
        /// </summary>
        private readonly Dictionary<string, Tweener> _tweeners = new Dictionary<string, Tweener>();

        private readonly Dictionary<string, Text> _texts = new Dictionary<string, Text>();
        #endregion

        #region Getter & Setter
        public override int layer { get { return WindowsLayer.WindowLayer_3; } }

        protected override bool ismodel { get { return true; } }

        public override string viewName { get { return "XJshengjijiaose"; } }
        #endregion

        #region StartUp
        public override void Init()
        {
            base.Init();
            // Fills _transformTransforms with the panel children whose names are in
            // _transformStrings. It must run before InitTransform, which builds nothing when the
            // list is empty.
            ComUtils.GetTransformInChild(panel, _transformStrings, _transformTransforms);
            InitTransform();
        }
        

        public override void SetData(object obj)
        {
            if (obj == null)
            {
                return;
            }

            // The cast expects a boxed int level id. A null obj returns early and leaves any
            // earlier VO in place.
            _roleLevelVo = RoleLevelConfig.Instance.GetRoleLeveVO((int) obj);
        }

        public override void Show()
        {
            base.Show();
            SetInfoData();
            PlayPanelAnim(true);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion

        #region PrivateMethod

        private void InitTransform()
        {
            if (!_transformTransforms.Any())
            {
                return;
            }

            // From() makes the panel start 1000 units below its set local Y and move up to it in
            // 0.3 s. SetAutoKill(false) and Pause keep the tween reusable, so it can be replayed
            // on every show and close.
            _tweeners[viewName] = panel.DOLocalMoveY(-1000, 0.3f).From();
            _tweeners[viewName].SetAutoKill(false);
            _tweeners[viewName].Pause();

            for (var i = 0; i < _transformTransforms.Count; i++)
            {
                if (_transformTransforms[i].name.Equals(_transformStrings[0]))
                {
                    _texts[_transformTransforms[i].name] = _transformTransforms[i].GetComponent<Text>();
                }
                else if (_transformTransforms[i].name.Equals(_transformStrings[1]))
                {
                    EventTriggerListener.Get(_transformTransforms[i].gameObject).onClick = OnCloseClick;
                    _onGameObjects[_transformTransforms[i].name] = _transformTransforms[i].gameObject;
                }
                else if (_transformTransforms[i].name.Equals(_transformStrings[2]))
                {
                    EventTriggerListener.Get(_transformTransforms[i].gameObject).onClick = OnBuyClick;
                    _onGameObjects[_transformTransforms[i].name] = _transformTransforms[i].gameObject;
                }
            }
        }

        private void SetInfoData()
        {
            if (_roleLevelVo == null)
            {
                return;
            }

            // Config intro strings use '|' as the line separator. intro2 is used when
            // ComUtils.IsMoreUpgrade is set, matching the pid2 choice in OnBuyClick.
            _texts[_transformStrings[0]].text = ComUtils.IsMoreUpgrade
                ? _roleLevelVo.intro2.Replace("|", "\n")
                : _roleLevelVo.intro1.Replace("|", "\n");
        }

        private void PlayPanelAnim(bool isForward)
        {
            if (isForward)
            {
                _tweeners[viewName].PlayForward();
            }
            else
            {
                _tweeners[viewName].PlayBackwards();
            }
        }

        #region ClickEvent

        private void OnBuyClick(GameObject go)
        {
            WindowsManager.Instance.ShowWindow(WindowsType.PAY_LOAD_WINDOW);
            // Product id follows the same IsMoreUpgrade flag as the intro text, so the price paid
            // matches the text shown.
            PayManager.Instance.Pay(ComUtils.IsMoreUpgrade ? _roleLevelVo.pid2 : _roleLevelVo.pid1);
            // The panel closes straight after payment starts; the payment result is not handled in
            // this view.
            OnCloseClick(null);
        }

        private void OnCloseClick(GameObject go)
        {
            // The coroutine runs on FrameRefreshManager so the delayed hide is driven from outside
            // this view.
            FrameRefreshManager.Instance.StartCoroutine(WaitPanelAnim());
        }

        #endregion
        #endregion

        #region Coroutines

        private IEnumerator WaitPanelAnim()
        {
            PlayPanelAnim(false);
            // 0.3 s equals the slide tween's duration, so the window hides once the panel has
            // moved back out.
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.UPGRADE_PAY_WINDOW);
        }
        #endregion
    }
}
