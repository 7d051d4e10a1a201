/*
 * Drives the modal level-failure panel. Init finds the named children, sets localized labels,
 * caches the score texts, wires the Home and Start buttons and builds one paused slide-in tween.
 * Show fills in the scores and plays the tween forward. Either button plays it backward and waits
 * out its 0.3 s before hiding the window, then returns home or restarts the level; Start first
 * checks the role and spends one energy point.
 */
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Scenes;
using MiniGame.VO;
using MiniGame.Windows;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.Game.Windows.CheckPoint
{
    using DataBase = MiniGame.DataBase;
    public class MapfailWndView : BasicWindow
    {
        /// <summary>
        /// InitTransform and SetInfoData address these by index, so reordering this array changes
        /// which child gets which role.
        /// </summary>
        readonly string[] _transformStrings = new string[] {
            "ScoreValue",
            "ScoreText",
            "Home",
            "Start"
        };
        /// <summary>
        /// Filled by GetTransformInChild in Init, then read by InitTransform.
        /// </summary>
        readonly List<Transform> _transformTransforms = new List<Transform>();
        readonly Dictionary<string, GameObject> _onGameObjects = new Dictionary<string, GameObject>();
        readonly Dictionary<string, Text> _texts = new Dictionary<string, Text>();
        /// <summary>
        /// Holds the single panel tween under viewName; auto-kill is off, so Dispose has to kill
        /// it.
        /// </summary>
        readonly Dictionary<string, Tweener> _tweeners = new Dictionary<string, Tweener>();

        public override int layer
        {
            get
            {
                return WindowsLayer.WindowLayer_3;
            }
        }

        protected override bool ismodel
        {
            get { return true; }
        }

        public override string viewName
        {
            get
            {
                return "Mapfail";
            }
        }

        public override void Init()
        {
            base.Init();
            panel.GetTransformInChild(_transformStrings, _transformTransforms);
            InitButtonName();
            InitTransform();
        }

        public override void SetData(object obj)
        {
        }

        public override void Show()
        {
            // Scores are written on each Show rather than in Init, so they reflect the result when
            // the window opens.
            base.Show();
            SetInfoData();
            PlayPanelAnim(true);
        }

        public override void Dispose()
        {
            foreach (var item in _onGameObjects.Values)
            {
                // Removes the click delegates added in InitTransform so the buttons stop calling
                // into this view.
                EventTriggerListener.Get(item).onClick = null;
            }
            foreach (var item in _tweeners.Values)
            {
                // The tween was created with auto-kill off, so it is not released unless killed
                // here.
                item.Kill();
            }
            _transformTransforms.Clear();
            _onGameObjects.Clear();
            _texts.Clear();
            _tweeners.Clear();
            base.Dispose();

        }

        #region Function

        void InitButtonName()
        {
            panel.Find("Name").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("MapFailName");
            panel.Find("Result/ScoreName").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("MapScore");
            panel.Find("Result/word").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("MapFailTask");
        }

        void InitTransform()
        {
            if (!_transformTransforms.Any()) return;

            // From() starts the panel 2000 units below its local Y and slides it up in 0.3 s;
            // auto-kill off plus Pause let PlayForward and PlayBackwards replay it.
            _tweeners[viewName] = panel.DOLocalMoveY(-2000, 0.3f).From();
            _tweeners[viewName].SetAutoKill(false);
            _tweeners[viewName].Pause();

            for (int i = 0, imax = _transformTransforms.Count; i < imax; i++)
            {
                // Indices 0 and 1 become score texts, 2 the home button and 3 the start button;
                // other names are ignored.
                if (_transformTransforms[i].name.Equals(_transformStrings[0]) ||
                    _transformTransforms[i].name.Equals(_transformStrings[1]))
                {
                    _texts[_transformTransforms[i].name] = _transformTransforms[i].GetComponent<Text>();
                }
                else if (_transformTransforms[i].name.Equals(_transformStrings[2]))
                {
                    EventTriggerListener.Get(_transformTransforms[i].gameObject).onClick += OnHomeClick;
                    _onGameObjects[_transformTransforms[i].name] = _transformTransforms[i].gameObject;
                }
                else if (_transformTransforms[i].name.Equals(_transformStrings[3]))
                {
                    EventTriggerListener.Get(_transformTransforms[i].gameObject).onClick += OnStartClick;
                    _onGameObjects[_transformTransforms[i].name] = _transformTransforms[i].gameObject;
                }
            }
        }

        void SetInfoData()
        {
            // ScoreValue shows the current score and ScoreText the three-star score; both keys
            // exist only if InitTransform found those children.
            _texts[_transformStrings[0]].text = ResultManager.Instance.tscore.ToString();
            _texts[_transformStrings[1]].text = CheckPointManager.Instance.Star3Score.ToString();
        }

        void PlayPanelAnim(bool isForward)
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

        System.Collections.IEnumerator WaitPanelAnim(bool isHome)
        {
            PlayPanelAnim(false);
            // Matches the 0.3 s tween, so the window hides only after the panel has slid out.
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.CHECKPOINT_MAP_FAIL);
            // ReStart runs on both paths, before any scene or window change.
            ResultManager.Instance.ReStart();
            if (isHome)
            {
                if (ComUtils.IsHideAllButton != null)
                {
                    ComUtils.IsHideAllButton(true);
                }
                ScenesManager.Instance.ShowScene(SceneID.StartSceneID);
                WindowsManager.Instance.HideWindow(WindowsType.GAME_START_WINDOW);
                WindowsManager.Instance.ShowWindow(WindowsType.LOADDING_WINDOW, 0);
                WindowsManager.Instance.ShowWindow(WindowsType.LIMIT_WINDOW);
            }
            else
            {
                // The retry path clears the resurgence flag and skill-use count before the game
                // window is shown and the fight restarts.
                ComUtils.IsResurgence = false;
                ComUtils.UseSkillCount = 0;
                WindowsManager.Instance.ShowWindow(WindowsType.GAME_START_WINDOW);
                FightDelegate.Instance.RunReStart();
            }
        }

        System.Collections.IEnumerator WaitEnery()
        {
            PlayPanelAnim(false);
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.CHECKPOINT_MAP_FAIL);
            WindowsManager.Instance.ShowWindow(WindowsType.ENERGY_WINDOW, WindowsType.CHECKPOINT_MAP_FAIL);
        }

        #endregion

        #region Event

        void OnHomeClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // Runs as a coroutine so the slide-out can finish before the window hides.
            FrameRefreshManager.Instance.StartCoroutine(WaitPanelAnim(true));
        }

        void OnStartClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            var role = RoleInfoConfig.Instance.GetByIdRoleInfo(ResultManager.Instance.roleid);
            // An unknown role returns silently; a type 0 role or one with no database record shows
            // a tip; only then is energy read.
            if (role == null) return;
            if (role.type == 0)
            {
                ComUtils.Tips(panel, "角色没有开放");
                return;
            }

            var dbRoleVo = DataBase.DBRoleManager.Instance.GetDBRoleVOById(role.id);
            if (dbRoleVo == null)
            {
                ComUtils.Tips(panel, "请解锁角色");
                return;
            }

            // Energy is a comma-separated string whose first field is the count, so "3,t" becomes
            // "2,t".
            var energys = DataBase.DBUserManager.Instance.dbUserVO.energy.Split(',');
            if (int.Parse(energys[0]) <= 0)
            {
                ComUtils.Tips(panel, "体力不足！");
                // With no energy, the panel slides out and the energy window opens instead of a
                // restart.
                FrameRefreshManager.Instance.StartCoroutine(WaitEnery());
                return;
            }
            if (int.Parse(energys[0]) == 5)
            {
                // Only a count of exactly 5 before spending stamps the current time, so "5,t"
                // becomes "4,<now>".
                energys[1] = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            }
            energys[0] = (int.Parse(energys[0]) - 1).ToString();
            DataBase.DBUserManager.Instance.UpdateData(DataBase.DBUserEnum.Energy, string.Join(",", energys));
            FrameRefreshManager.Instance.StartCoroutine(WaitPanelAnim(false));
        }

        #endregion
    }
}
