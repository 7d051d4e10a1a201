/*
 * Runs the window shown after a level is cleared. Init finds named children of panel and caches
 * their Text, Image, GameObject and tween handles in dictionaries keyed by child name. It also
 * wires the Home, Start and Next buttons. Each Show reads the finished run from ResultManager and
 * CheckPointManager, credits drops, totals and task progress to the user records, and picks which
 * buttons are visible. It then plays the Container slide-in, whose completion chains the NewNote
 * pulse and then the star coroutine. A button press plays the slide-in backwards, waits for it,
 * hides this window, and then returns to the start scene, replays, or starts the next level.
 */
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.VO;
using MiniGame.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MiniGame.FrameWork;
using MiniGame.Scenes;
using SDK.Reference;
using Assets.Script.Game.VO.Task;

namespace Assets.Script.Game.Windows.CheckPoint
{
    /// <summary>
    /// Cached entries are reached by index into _transformStrings, so its order must hold: 0
    /// ScoreValue, 1 GoldValue, 2 Reward, 3 Home, 4 Start, 5 Stars, 6 yanhua, 7 Next, 8 NewNote, 9
    /// Container. Init must run before Show, because every Show step indexes the caches Init fills.
    /// </summary>
    public class MapsuccessWndView : BasicWindow
    {
        /// <summary>
        /// 进行转换的String数组
        /// </summary>
        private readonly string[] _transformStrings = new[] { "ScoreValue", "GoldValue", "Reward", "Home", "Start", "Stars", "yanhua", "Next", "NewNote", "Container" };
        /// <summary>
        /// Names of the three star children under Stars. InitStar builds the star and effect lists
        /// in this order, so index i in those lists is Star(i+1), and WaitStarAnim lights them from
        /// Star1 upward.
        /// </summary>
        private readonly string[] _starStrings = new[] { "Star1", "Star2", "Star3" };
        /// <summary>
        /// 获取Tranform
        /// </summary>
        private readonly List<Transform> _transformsTransforms = new List<Transform>();
        /// <summary>
        /// 星星Transform
        /// </summary>
        private readonly List<Transform> _starTransforms = new List<Transform>();

        /// <summary>
        /// 记录TWeener
        /// </summary>
        private readonly Dictionary<string, Tweener> _tweeners = new Dictionary<string, Tweener>();
        /// <summary>
        /// 记录父gameObject，主要是存有点击事件
        /// </summary>
        private readonly Dictionary<string, GameObject> _onGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// 记录GameObject
        /// </summary>
        private readonly Dictionary<string, GameObject> _goGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// 记录Transform
        /// </summary>
        private readonly Dictionary<string, Transform> _goTransforms = new Dictionary<string, Transform>();
        /// <summary>
        /// 记录Text
        /// </summary>
        private readonly Dictionary<string, Text> _texts = new Dictionary<string, Text>();
        /// <summary>
        /// 记录Image
        /// </summary>
        private readonly Dictionary<string, Image> _images = new Dictionary<string, Image>();

        /// <summary>
        /// 星星GameObject集合
        /// </summary>
        private readonly List<GameObject> _starsGameObjects = new List<GameObject>();
        /// <summary>
        /// 星星覆盖对象
        /// </summary>
        private readonly List<GameObject> _starEffectsGameObjects = new List<GameObject>();

        /// <summary>
        /// 掉落物VO
        /// </summary>
        private List<DropItemVO> _dropItemVos;

        /// <summary>
        /// 关卡DB
        /// </summary>
        private DBMapVO _dbMapVo;
        /// <summary>
        /// 个人信息DB
        /// </summary>
        private DBUserVO _dbUserVo;
        /// <summary>
        /// 是否第一通过关卡
        /// </summary>
        private bool _isFirst;
        /// <summary>
        /// Set by a replay or next-level press, so one run is started per Show.
        /// </summary>
        private bool _isClick;

        /// <summary>
        /// 层级
        /// </summary>
        public override int layer
        {
            get { return WindowsLayer.WindowLayer_3; }
        }
        protected override bool ismodel
        {
            get { return true; }
        }
        public override string viewName
        {
            get { return "Mapsuccess"; }
        }
        /// <summary>
        /// Order matters. GetTransformInChild first fills _transformsTransforms from panel.
        /// InitTransform then fills _starTransforms from the Stars child, and InitStar reads that
        /// list. Swapping the last two calls would leave the star lists empty.
        /// </summary>
        public override void Init()
        {
            base.Init();
            ComUtils.GetTransformInChild(panel, _transformStrings, _transformsTransforms);
            InitButtonName();
            InitTransform();
            InitStar();
        }
        /// <summary>
        /// The argument is ignored; Show reads all its data from the manager singletons instead.
        /// </summary>
        public override void SetData(object obj) { }
        public override void Show()
        {
            base.Show();
            _isClick = false;
            PlaySound();
            // The DB record references are taken again on every Show. _dbMapVo then stays as the
            // map record that a later Next press hands to CheckPointManager.
            _dbMapVo = DBMapManager.Instance.dbMapVO;
            _dbUserVo = DBUserManager.Instance.dbUserVO;

            // SetStarData must run before PlayPanelAnim(true), because it installs the Container
            // onComplete that starts the NewNote pulse and the star coroutine. CheckTask reads the
            // stored bests from _dbUserVo before raising them.
            SetInfoData();
            SetStarData();
            CheckTask();
            CheckIsFirstCheckPoint();
            PlayPanelAnim(true);
        }
        /// <summary>
        /// The tweens were built with SetAutoKill(false), so finishing does not remove them. They
        /// are killed here after the click callbacks are unhooked, then the caches are cleared, and
        /// base.Dispose runs last.
        /// </summary>
        public override void Dispose()
        {
            foreach (var go in _onGameObjects.Values)
            {
                EventTriggerListener.Get(go).onClick = null;
            }
            foreach (var tweener in _tweeners.Values)
            {
                tweener.Kill();
            }
            _transformsTransforms.Clear();
            _tweeners.Clear();
            _onGameObjects.Clear();
            _goGameObjects.Clear();
            _texts.Clear();
            _images.Clear();
            _starsGameObjects.Clear();
            _dbMapVo = null;
            base.Dispose();
        }

        /// <summary>
        /// 初始化按钮名称
        /// </summary>
        private void InitButtonName()
        {
            // Paths are relative to panel and the texts come from LanguageConfig keys. Find
            // returns null for a missing path, so a renamed child throws here during Init.
            panel.Find("Container/Name").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("MapSuccessName");
            panel.Find("Container/Result/ScoreName").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("Score");
            panel.Find("Container/Result/GoldName").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("Coins");
        }

        /// <summary>
        /// 初始化Transform
        /// </summary>
        private void InitTransform()
        {
            if (!_transformsTransforms.Any()) return;

            // Each found child is routed by its name. The score and gold labels become Texts.
            // Reward caches its Icon image, Count text and object. The three buttons get click
            // handlers and are stored both in _onGameObjects, for Dispose to unhook, and in
            // _goGameObjects, for visibility. NewNote and Container get reusable tweens.
            for (int i = 0, len = _transformsTransforms.Count; i < len; ++i)
            {
                if (_transformsTransforms[i].name.Equals(_transformStrings[0]) || _transformsTransforms[i].name.Equals(_transformStrings[1]))
                {
                    _texts[_transformsTransforms[i].name] = _transformsTransforms[i].GetComponent<Text>();
                }
                else if (_transformsTransforms[i].name.Equals(_transformStrings[2]))
                {
                    _images[_transformsTransforms[i].name] = _transformsTransforms[i].FindChild("Icon").GetComponent<Image>();
                    _texts[_transformsTransforms[i].name] = _transformsTransforms[i].FindChild("Count").GetComponent<Text>();
                    _goGameObjects[_transformsTransforms[i].name] = _transformsTransforms[i].gameObject;
                }
                else if (_transformsTransforms[i].name.Equals(_transformStrings[3]))
                {
                    // Handlers are assigned with =, not added, so a repeated Init replaces them
                    // rather than stacking them.
                    EventTriggerListener.Get(_transformsTransforms[i].gameObject).onClick = OnHomeClick;
                    _onGameObjects[_transformsTransforms[i].name] = _transformsTransforms[i].gameObject;
                    _goGameObjects[_transformsTransforms[i].name] = _transformsTransforms[i].gameObject;
                }
                else if (_transformsTransforms[i].name.Equals(_transformStrings[4]))
                {
                    EventTriggerListener.Get(_transformsTransforms[i].gameObject).onClick = OnStartClick;
                    _onGameObjects[_transformsTransforms[i].name] = _transformsTransforms[i].gameObject;
                    _goGameObjects[_transformsTransforms[i].name] = _transformsTransforms[i].gameObject;
                }
                else if (_transformsTransforms[i].name.Equals(_transformStrings[5]))
                {
                    // Collects Star1, Star2 and Star3 under Stars into _starTransforms for
                    // InitStar.
                    ComUtils.GetTransformInChild(_transformsTransforms[i], _starStrings, _starTransforms);
                }
                else if (_transformsTransforms[i].name.Equals(_transformStrings[6]))
                {
                    _goGameObjects[_transformsTransforms[i].name] = _transformsTransforms[i].gameObject;
                }
                else if (_transformsTransforms[i].name.Equals(_transformStrings[7]))
                {
                    EventTriggerListener.Get(_transformsTransforms[i].gameObject).onClick = OnNextCheckPointClick;
                    _onGameObjects[_transformsTransforms[i].name] = _transformsTransforms[i].gameObject;
                    _goGameObjects[_transformsTransforms[i].name] = _transformsTransforms[i].gameObject;
                }
                else if (_transformsTransforms[i].name.Equals(_transformStrings[8]))
                {
                    // Scales NewNote to 1.5 over 0.3 s. SetAutoKill(false) plus Pause keep the
                    // tween built once here, so it can be replayed forward and backward on each
                    // Show.
                    _tweeners[_transformsTransforms[i].name] = _transformsTransforms[i].DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f);
                    _tweeners[_transformsTransforms[i].name].SetAutoKill(false);
                    _tweeners[_transformsTransforms[i].name].Pause();
                }
                else if (_transformsTransforms[i].name.Equals(_transformStrings[9]))
                {
                    // From() makes Container start at local Y -2000 and move to the position it
                    // has at Init. PlayForward therefore slides it up into place, and
                    // PlayBackwards slides it back down, over 0.3 s.
                    _tweeners[_transformsTransforms[i].name] = _transformsTransforms[i].DOLocalMoveY(-2000, 0.3f).From();
                    _tweeners[_transformsTransforms[i].name].SetAutoKill(false);
                    _tweeners[_transformsTransforms[i].name].Pause();
                }
            }
        }

        /// <summary>
        /// 初始化星星
        /// </summary>
        private void InitStar()
        {
            if (!_starTransforms.Any()) return;
            for (int i = 0, len = _starTransforms.Count; i < len; ++i)
            {
                // Each star is stored under its own name and its Effect child under the name plus
                // Effect, e.g. Star2 and Star2Effect.
                _goGameObjects[_starTransforms[i].name] = _starTransforms[i].gameObject;
                _goGameObjects[_starTransforms[i].name + "Effect"] = _starTransforms[i].FindChild("Effect").gameObject;
            }
            // The lists are built from _starStrings rather than _starTransforms, so their order
            // follows Star1, Star2, Star3 whatever order the children were found in. A missing
            // star throws KeyNotFoundException here.
            for (int i = 0, len = _starStrings.Length; i < len; ++i)
            {
                _starsGameObjects.Add(_goGameObjects[_starStrings[i]]);
                _starEffectsGameObjects.Add(_goGameObjects[_starStrings[i] + "Effect"]);
            }
        }

        /// <summary>
        /// 资料赋给
        /// </summary>
        private void SetInfoData()
        {
            // tscore and tcoins are the finished run's totals from ResultManager.
            _texts[_transformStrings[0]].text = ResultManager.Instance.tscore.ToString();
            _texts[_transformStrings[1]].text = ResultManager.Instance.tcoins.ToString();
            // Every drop is credited to the user records here, each time Show runs.
            _dropItemVos = CheckPointManager.Instance.DropItemVos;
            if (_dropItemVos != null && _dropItemVos.Any())
            {
                for (int i = 0, len = _dropItemVos.Count; i < len; ++i)
                {
                    // Type 1 adds num to COINS and type 3 adds it to CASH. Any other type is
                    // treated as goods and added by goodsid.
                    if (_dropItemVos[i].type == 1 || _dropItemVos[i].type == 3)
                    {
                        //捡到钻石跟戒指
                        DBUserManager.Instance.AddData((_dropItemVos[i].type == 1 ? DBUserEnum.COINS : DBUserEnum.CASH), _dropItemVos[i].num);
                    }
                    else
                    {
                        //捡到装备
                        DBGoodsManager.Instance.AddOrUpdate(_dropItemVos[i].goodsid, _dropItemVos[i].num);
                    }
                }
                // Only the first drop is displayed. Reward is hidden first and shown again only
                // once an icon is resolved, so a goods id with no GoodsVO or an empty icon name
                // leaves it hidden. With no drops at all, its active state is left as the last
                // Show set it.
                _goGameObjects[_transformStrings[2]].SetActive(false);
                string icon;
                // Type 1 shows gold_icon and type 3 shows diamond_icon. Type 2, and any other
                // type, takes the icon named in the goods config for goodsid.
                switch (_dropItemVos[0].type)
                {
                    case 1:
                        icon = "gold_icon";
                        break;
                    case 3:
                        icon = "diamond_icon";
                        break;
                    case 2:
                    default:
                        GoodsVO goodsVo = GoodsConfig.Instance.GetGoodsVOById(_dropItemVos[0].goodsid);
                        if (goodsVo == null) return;
                        icon = goodsVo.icon;
                        break;
                }
                if (string.IsNullOrEmpty(icon))
                    return;

                // The sprite path is Icon/ plus the name, e.g. Icon/gold_icon for a type 1 drop.
                // The count label shows the first drop's num.
                _images[_transformStrings[2]].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + icon);
                _texts[_transformStrings[2]].text = _dropItemVos[0].num.ToString();
                _goGameObjects[_transformStrings[2]].SetActive(true);
            }
        }

        /// <summary>
        /// 设置星级
        /// </summary>
        private void SetStarData()
        {
            // This step only hides the stars, their effects and the fireworks, and arms callbacks.
            // Nothing is shown until the Container slide-in finishes.
            if (!_starsGameObjects.Any()) return;
            //先隐藏所有星星
            _starsGameObjects.ForEach(x => x.SetActive(false));
            _starEffectsGameObjects.ForEach(x => x.SetActive(false));
            _goGameObjects[_transformStrings[6]].SetActive(false);
            // Reassigned on every Show, replacing the previous callback rather than adding one.
            // The chain runs: the Container slide-in ends, NewNote scales up, then NewNote scales
            // back while WaitStarAnim starts with the level's star count.
            _tweeners[_transformStrings[9]].onComplete = () =>
            {
                _tweeners[_transformStrings[8]].PlayForward();
                _tweeners[_transformStrings[8]].onComplete = () =>
                {
                    _tweeners[_transformStrings[8]].PlayBackwards();
                    //开始闪星星
                    FrameRefreshManager.Instance.StartCoroutine(WaitStarAnim(CheckPointManager.Instance.star));
                };
            };
        }

        /// <summary>
        /// 判定任务
        /// </summary>
        private void CheckTask()
        {
            // Best score and best extent are only raised, never lowered; the KILL, TSCORE, COINS
            // and TEXTENT totals accumulate.
            if (_dbUserVo.score < ResultManager.Instance.tscore)
                DBUserManager.Instance.UpdateData(DBUserEnum.SCORE, ResultManager.Instance.tscore);
            // extent is cast to int for both the comparison and the stored values, so the fraction
            // is dropped; e.g. 12.9 is compared and added as 12.
            if (_dbUserVo.extent < (int)ResultManager.Instance.extent)
                DBUserManager.Instance.UpdateData(DBUserEnum.EXTENT, (int)ResultManager.Instance.extent);
            DBUserManager.Instance.AddData(DBUserEnum.KILL, ResultManager.Instance.kill);
            DBUserManager.Instance.AddData(DBUserEnum.TSCORE, ResultManager.Instance.tscore);
            DBUserManager.Instance.AddData(DBUserEnum.COINS, ResultManager.Instance.tcoins);
            DBUserManager.Instance.AddData(DBUserEnum.TEXTENT, (int)ResultManager.Instance.extent);
            // The level-specific task checks below run only in checkpoint mode.
            if (ResultManager.Instance.model == ModeType.CHECKPOINT)
            {
                TaskVo taskVo = ComUtils.GetScoreTask();
                if (taskVo != null)
                {
                    // types holds #-separated entries of comma-separated ints. Each entry is a
                    // task kind followed by a level, e.g. "14,2#15,3" gives {{14,2},{15,3}}. A
                    // non-numeric part makes int.Parse throw.
                    int[][] types = taskVo.types.Split('#').Select(x=> x.Split(',').Select(int.Parse).ToArray()).ToArray();
                    for (int i = 0, length = types.Length; i < length; ++i)
                    {
                        // Kind 14 is met by clearing level types[i][1]. Kind 15 also needs tscore
                        // to reach Star3Score; e.g. for {15,3}, clearing level 3 with tscore at or
                        // above Star3Score calls SetScoreTask(15, 1). Other kinds are ignored
                        // here.
                        switch (types[i][0])
                        {
                            case 14:
                                if (CheckPointManager.Instance.Level == types[i][1])
                                    ComUtils.SetScoreTask(types[i][0], 1);
                                break;
                            case 15:
                                if (CheckPointManager.Instance.Level == types[i][1] && ResultManager.Instance.tscore >= CheckPointManager.Instance.Star3Score)
                                    ComUtils.SetScoreTask(types[i][0], 1);
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Passes the star value stored on the current map record in DBMapManager, not
                // CheckPointManager's star count.
                ComUtils.SetTargetTask(20, DBMapManager.Instance.dbMapVO.star, true);
            }
            // Each positive run total is reported to both a score task and a target task with
            // fixed numeric ids. A zero total reports nothing.
            if (ResultManager.Instance.kill > 0)
            {
                ComUtils.SetScoreTask(3, ResultManager.Instance.kill);
                ComUtils.SetTargetTask(4, ResultManager.Instance.kill);
            }
            if ((int)ResultManager.Instance.extent > 0)
            {
                ComUtils.SetScoreTask(5, (int)ResultManager.Instance.extent, true);
                ComUtils.SetTargetTask(6, (int)ResultManager.Instance.extent, true);
            }
            if (ResultManager.Instance.tscore > 0)
            {
                ComUtils.SetScoreTask(4, ResultManager.Instance.tscore, true);
                ComUtils.SetTargetTask(5, ResultManager.Instance.tscore, true);
            }
            if (ResultManager.Instance.tcoins > 0)
            {
                ComUtils.SetScoreTask(9, ResultManager.Instance.tcoins, true);
                ComUtils.SetTargetTask(10, ResultManager.Instance.tcoins, true);
            }
            // Runs after all the progress above is recorded. Target 12 is advanced by 1 on every
            // Show, whatever the mode.
            ComUtils.CheckSuccessScoreTask();
            ComUtils.SetTargetTask(12, 1);
        }

        /// <summary>
        /// 判定关卡
        /// </summary>
        private void CheckIsFirstCheckPoint()
        {
            // All three buttons start visible on each Show; only a first clear of level 2 or 3
            // hides some of them.
            _goGameObjects[_transformStrings[3]].SetActive(true);
            _goGameObjects[_transformStrings[4]].SetActive(true);
            _goGameObjects[_transformStrings[7]].SetActive(true);
            switch (CheckPointManager.Instance.Level)
            {
                // A first clear of level 2 hides Home and Start, leaving only Next visible.
                case 2:
                    _goGameObjects[_transformStrings[3]].SetActive(!CheckPointManager.Instance.isfirst);
                    _goGameObjects[_transformStrings[4]].SetActive(!CheckPointManager.Instance.isfirst);
                    break;
                // A first clear of level 3 hides Start and Next, leaving only Home, whose handler
                // then routes to WaitPush.
                case 3:
                    _goGameObjects[_transformStrings[4]].SetActive(!CheckPointManager.Instance.isfirst);
                    _goGameObjects[_transformStrings[7]].SetActive(!CheckPointManager.Instance.isfirst);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        private void PlaySound()
        {
            // Sound 1013 plays on panel's parent object on each Show.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1013), panel.parent.gameObject);
        }
        /// <summary>
        /// Both directions drive the same Container tween created in InitTransform.
        /// </summary>
        private void PlayPanelAnim(bool isForward)
        {
            if (isForward)
            {
                _tweeners[_transformStrings[9]].PlayForward();
            }
            else
            {
                _tweeners[_transformStrings[9]].PlayBackwards();
            }
        }

        #region 协程

        /// <summary>
        /// 等待星星动画完成
        /// </summary>
        /// <returns></returns>
        IEnumerator WaitStarAnim(int count)
        {
            // After a half-second pause, one star appears per half second. Each pops from 1.3
            // scale down to its own scale over 0.05 s, and its effect is shown.
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < count; ++i)
            {
                _starsGameObjects[i].SetActive(true);
                _starsGameObjects[i].transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.05f).From();
                _starEffectsGameObjects[i].SetActive(true);
                yield return new WaitForSeconds(0.5f);
                // Fireworks are shown only when count is at least the number of stars, i.e. a
                // three-star result. With fewer stars this line is skipped on every pass.
                if (count < _starsGameObjects.Count) continue;
                _goGameObjects[_transformStrings[6]].SetActive(true);/*显示烟花*/
            }
        }
        /// <summary>
        /// 面板退出动画
        /// </summary>
        /// <param name="isHome"></param>
        /// <returns></returns>
        IEnumerator WaitPanelAnim(bool isHome)
        {
            // The 0.3 s wait matches the Container tween length, so the window is hidden only
            // after it slides out. ResultManager.ReStart runs before either branch.
            PlayPanelAnim(false);
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.CHECKPOINT_MAP_SUCCESS);
            ResultManager.Instance.ReStart();
            // Home path: the optional IsHideAllButton callback gets true, then the start scene,
            // the loading window with argument 0 and the limit window are shown. Replay path: the
            // resurgence flag and skill count are cleared before RunReStart.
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
                ComUtils.IsResurgence = false;
                ComUtils.UseSkillCount = 0;
                WindowsManager.Instance.ShowWindow(WindowsType.GAME_START_WINDOW);
                FightDelegate.Instance.RunReStart();
            }
        }

        /// <summary>
        /// 等待到点了下一个关卡
        /// </summary>
        /// <returns></returns>
        IEnumerator WaitNextCheckPoint()
        {
            // Same exit as the replay path of WaitPanelAnim, except that it calls RunStartNew. The
            // click handler has already called CheckPointManager.SetData with the map record's
            // city and point.
            PlayPanelAnim(false);
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.CHECKPOINT_MAP_SUCCESS);
            ResultManager.Instance.ReStart();
            ComUtils.IsResurgence = false;
            ComUtils.UseSkillCount = 0;
            WindowsManager.Instance.ShowWindow(WindowsType.GAME_START_WINDOW);
            FightDelegate.Instance.RunStartNew();
        }
        /// <summary>
        /// 等待推送
        /// </summary>
        /// <returns></returns>
        IEnumerator WaitPush()
        {
            PlayPanelAnim(false);
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.CHECKPOINT_MAP_SUCCESS);
            ResultManager.Instance.ReStart();
            // Unlike the home path, IsHideAllButton gets false here.
            if (ComUtils.IsHideAllButton != null)
            {
                ComUtils.IsHideAllButton(false);
            }
            ScenesManager.Instance.ShowScene(SceneID.StartSceneID);
            WindowsManager.Instance.HideWindow(WindowsType.GAME_START_WINDOW);
            // Without a gift drop, only the loading window with 0 opens. With one on level 2, a
            // role-buy push is flagged, and the loading window opens with the first of
            // RoleEnum.艾尔瓦, 赫恩妮特 and 玛佛亚 that the player lacks, or does not open if all three are
            // owned. On level 3, a role below level 5 flags an upgrade push and level 5 or higher
            // flags a VIP push; e.g. role level 4 sets IsPushRoleUpgrade true and IsPushVip false.
            if (GiftManager.Instance.IsDropGift())
            {
                switch (CheckPointManager.Instance.Level)
                {
                    case 2:
                        ComUtils.IsPushRoleBuy = true;
                        if (DBRoleManager.Instance.GetDBRoleVOById((int)RoleEnum.艾尔瓦) == null)
                        {
                            WindowsManager.Instance.ShowWindow(WindowsType.LOADDING_WINDOW, (int)RoleEnum.艾尔瓦);
                        }
                        else if (DBRoleManager.Instance.GetDBRoleVOById((int)RoleEnum.赫恩妮特) == null)
                        {
                            WindowsManager.Instance.ShowWindow(WindowsType.LOADDING_WINDOW, (int)RoleEnum.赫恩妮特);
                        }
                        else if (DBRoleManager.Instance.GetDBRoleVOById((int)RoleEnum.玛佛亚) == null)
                        {
                            WindowsManager.Instance.ShowWindow(WindowsType.LOADDING_WINDOW, (int)RoleEnum.玛佛亚);
                        }
                        break;
                    case 3:
                        DBRoleVO roleVo = DBRoleManager.Instance.GetDBRoleVOById(ResultManager.Instance.roleid);
                        if (roleVo != null)
                        {
                            ComUtils.IsPushRoleUpgrade = roleVo.level < 5;
                            ComUtils.IsPushVip = roleVo.level >= 5;
                        }
                        WindowsManager.Instance.ShowWindow(WindowsType.LOADDING_WINDOW, 0);
                        break;
                    default:
                        // Any other level ends the coroutine after the scene switch, without
                        // opening a loading window.
                        yield break;
                }
            }
            else
            {
                WindowsManager.Instance.ShowWindow(WindowsType.LOADDING_WINDOW, 0);
            }
        }
        #endregion
        #region 事件

        /// <summary>
        /// 返回主页
        /// </summary>
        /// <param name="go"></param>
        private void OnHomeClick(GameObject go)
        {
            // Home neither tests nor sets _isClick.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            //第三章restart就推送
            if (CheckPointManager.Instance.Level == 3 && CheckPointManager.Instance.isfirst) 
            {
                // A first clear of level 3 exits through WaitPush instead of the plain home path.
                FrameRefreshManager.Instance.StartCoroutine(WaitPush());
            }
            else
            {
                FrameRefreshManager.Instance.StartCoroutine(WaitPanelAnim(true));
            }
        }
        /// <summary>
        /// 冒险开始
        /// </summary>
        /// <param name="go"></param>
        private void OnStartClick(GameObject go)
        {
            // Guard order: a press after a run has started is ignored, an unknown role id returns
            // silently, and a role with type 0 or one not owned shows a tip. Energy is checked
            // only after these.
            if (_isClick) return;
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            RoleInfoVO roleInfoVo = RoleInfoConfig.Instance.GetByIdRoleInfo(ResultManager.Instance.roleid);
            if (roleInfoVo == null) return;
            if (roleInfoVo.type == 0)
            {
                ComUtils.Tips(panel, "角色没有开放");
                return;
            }
            DBRoleVO roleVo = DBRoleManager.Instance.GetDBRoleVOById(roleInfoVo.id);
            if (roleVo == null)
            {
                ComUtils.Tips(panel, "请解锁角色");
                return;
            }
            // energy is stored as a count and a time string joined by a comma; index 0 is the
            // count.
            string[] energys = DBUserManager.Instance.dbUserVO.energy.Split(',');
            // Zero or less energy blocks the replay and opens the energy window over this one,
            // which stays open: -1 asks for nothing to be reopened, as a second Show would credit
            // the run again.
            if (int.Parse(energys[0]) <= 0)
            {
                ComUtils.Tips(panel, "体力不足！");
                WindowsManager.Instance.ShowWindow(WindowsType.ENERGY_WINDOW, -1);
            }
            else
            {
                // At 5, the time is restamped before spending, e.g. "5,t" is saved as "4,<now>".
                // From 4 down, the stored time is kept, e.g. "3,t" becomes "2,t".
                if (int.Parse(energys[0]) == 5)
                {
                    //从最大满体力开始就刷新恢复时间
                    energys[1] = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                }
                // _isClick is set before the coroutine starts, so further Start or Next presses
                // during the 0.3 s exit are ignored.
                _isClick = true;
                energys[0] = (int.Parse(energys[0]) - 1).ToString();
                DBUserManager.Instance.UpdateData(DBUserEnum.Energy, string.Join(",", energys));
                FrameRefreshManager.Instance.StartCoroutine(WaitPanelAnim(false));
            }
        }
        /// <summary>
        /// 点击下一关
        /// </summary>
        /// <param name="go"></param>
        private void OnNextCheckPointClick(GameObject go)
        {
            if (_isClick) return;
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // A gift drop on a first clear of level 2 goes to WaitPush without spending energy.
            if (GiftManager.Instance.IsDropGift() && CheckPointManager.Instance.Level == 2 && CheckPointManager.Instance.isfirst)
            {
                _isClick = true;
                FrameRefreshManager.Instance.StartCoroutine(WaitPush());
                return;
            }
            string[] energys = DBUserManager.Instance.dbUserVO.energy.Split(',');
            if (int.Parse(energys[0]) <= 0)
            {
                ComUtils.Tips(panel, "体力不足！");
                // -1 as for the replay: without it, the energy window would reopen the last window
                // another caller gave it.
                WindowsManager.Instance.ShowWindow(WindowsType.ENERGY_WINDOW, -1);
                return;
            }
            if (int.Parse(energys[0]) == 5)
            {
                //从最大满体力开始就刷新恢复时间
                energys[1] = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            }
            _isClick = true;
            energys[0] = (int.Parse(energys[0]) - 1).ToString();
            DBUserManager.Instance.UpdateData(DBUserEnum.Energy, string.Join(",", energys));
            // _dbMapVo was captured at Show. Its city and point are handed to CheckPointManager
            // before WaitNextCheckPoint calls RunStartNew.
            CheckPointManager.Instance.SetData(_dbMapVo.city, _dbMapVo.point);
            FrameRefreshManager.Instance.StartCoroutine(WaitNextCheckPoint());
        }
        #endregion
    }
}
