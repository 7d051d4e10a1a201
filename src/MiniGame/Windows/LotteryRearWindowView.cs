/*
 * Runs the end-of-round results window. Init finds named child objects, builds the paused slide
 * and pulse tweens and hooks the Home and Start buttons. Show saves the round's stats once, slides
 * the panel in, sets the flags that the per-frame Update uses to count the results up, and queues
 * target-task notices in coroutines. Update and the show methods share the count and flag fields,
 * and ResultManager supplies the round's values. Each button slides the panel out, and WaitAnim
 * then hides the window and moves to the home screen, a restarted game or the energy window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.DataBase.Common;
using Assets.Script.DataBase.VO;
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.Fb;
using Assets.Script.Game.VO.Task;
using DG.Tweening;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Windows
{
    public class LotteryRearWindowView : BasicWindow
    {
        /// <summary>
        /// Indices into this array act as keys everywhere: 0 is the NewNote badge, 1 the Result
        /// container, 2 and 3 the Home and Start buttons, 4 the Overtake text, 5 yanhua and 6 the
        /// TargetTasks list.
        /// </summary>
        private readonly string[] TransNameStrings = new[]{ "NewNote", "Result", "Home", "Start", "Overtake", "yanhua", "TargetTasks" };
        /// <summary>
        /// Update writes index 0 as score, 1 as coins and 2 as distance, so the order must match
        /// those child names.
        /// </summary>
        private readonly string[] ResultNameStrings = new[]{ "ScoreValue", "GoldValue", "JourneyValue" };
        private readonly List<Transform> Transforms = new List<Transform>();
        private readonly List<Transform> ResultTransforms = new List<Transform>();
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, GameObject> GoGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Holds the panel slide under viewName and the badge pulse under the NewNote name. Both
        /// keep auto-kill off so they can be replayed forward and back.
        /// </summary>
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();
        /// <summary>
        /// Shares one key space between the Overtake text and the result texts, so their object
        /// names must differ.
        /// </summary>
        private readonly Dictionary<string, Text> Texts = new Dictionary<string, Text>();
        /// <summary>
        /// CheCkTargetTask fills this and WaitTargetTask empties it once its notices have played.
        /// </summary>
        private readonly List<TaskVo> SuccessTaskVos = new List<TaskVo>();
        private readonly List<GameObject> SuccessTaskItemGameObjects = new List<GameObject>();

        private OvertakeExtentVo[] _overtakeExtentVos;

        private DBUserVO _dbUserVo;
        /// <summary>
        /// The stored best distance from before this round's save. Update compares it with the
        /// round's distance to decide whether to show the record badge.
        /// </summary>
        private int _extent;
        /// <summary>
        /// Set once Show has saved this round; the Show on the way back from the energy window,
        /// the round not yet reset, saves it no second time.
        /// </summary>
        private bool _saved;
        /// <summary>
        /// Each count and flag pair drives one result's count-up: while the flag is set, Update
        /// raises the count and clears the flag once the count reaches the total.
        /// </summary>
        private int _tscoreCount;
        private bool _tscoreIs;
        private int _tcoinsCount;
        private bool _tcoinsIs;
        private int _textentCount;
        private bool _textentIs;

        /// <summary>
        /// Each of these is set when its count-up finishes. The record check needs all three at
        /// once.
        /// </summary>
        private bool _tscoreIsAnim;
        private bool _tcoinsIsAnim;
        private bool _extentIsAnim;
        public override int layer
        {
            get
            {
                return WindowsLayer.WindowLayer_3;
            }
        }
        /// <summary>
        /// The same name also keys the panel slide tween in Tweeners.
        /// </summary>
        public override string viewName
        {
            get
            {
                return "LotteryRearWindow";
            }
        }
        protected override bool ismodel
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// InitResultTransform must run after InitTransform, because ResultTransforms is only
        /// filled when InitTransform reaches the Result child.
        /// </summary>
        public override void Init()
        {
            base.Init();

            InitButtonName();

            // Update is registered here once and removed in Dispose. It runs every frame for the
            // life of the window but only acts while the counter flags are set.
            FrameRefreshManager.Instance.AddUpdate(Update);

            _overtakeExtentVos = OvertakeExtentConfig.Instance.GetOvertakeExtentVos;

            //遍历面板控件
            ComUtils.GetTransformInChild(panel, TransNameStrings, Transforms);
            //初始化控件状态
            InitTransform();
            InitResultTransform();
        }
        /// <summary>
        /// _dbUserVo is read before SetInfoData, so _extent captures the best distance from before
        /// this round is saved.
        /// </summary>
        public override void Show()
        {
            _dbUserVo = DBUserManager.Instance.dbUserVO;

            if (!_saved)
            {
                CheckTask();

                SetInfoData();
            }
            _saved = true;

            base.Show();

            // The slide tween was built with From(), so playing it forward moves the panel up from
            // local y -900 to where it sits in the layout.
            PlayPosition(true);

            ShowInfoData();

            // Runs on every Show. The showNotes record keeps a completed task from being queued
            // twice.
            CheCkTargetTask();
        }
        public override void Hide()
        {
            base.Hide();
        }
        /// <summary>
        /// Removing Update stops the frame manager from calling into this view after disposal.
        /// </summary>
        public override void Dispose()
        {
            FrameRefreshManager.Instance.RemoveUpdate(Update);
            foreach (var go in OnGameObjects.Values)
            {
                EventTriggerListener.Get(go).onClick = null;
            }

            // The tweens have auto-kill off, so they stay alive until they are killed here.
            foreach (var tweener in Tweeners.Values)
            {
                tweener.Kill();
            }

            Transforms.Clear();
            ResultTransforms.Clear();
            OnGameObjects.Clear();
            GoGameObjects.Clear();
            Texts.Clear();
            Tweeners.Clear();

            base.Dispose();
        }
        /// <summary>
        /// 初始化按钮名字
        /// </summary>
        private void InitButtonName()
        {
            // Each label is looked up by a fixed child path and filled with localized text by key.
            panel.Find("Name").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("YouXiJieSuan");
            panel.Find("Result/ScoreName").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("Score");
            panel.Find("Result/GoldName").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("Coins");
            panel.Find("Result/JourneyName").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("BengPaoJuLi");
            panel.Find("NewNote/Name").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("XinJiLu");
            panel.Find("NewNote/Happy").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("GongXiNiHuoDei");
            
        }
        /// <summary>
        /// 遍历控件转换
        /// </summary>
        private void InitTransform()
        {
            // If no named children were found, no tweens or handlers are built.
            if (!Transforms.Any())
            {
                return;
            }
            // Paused and kept alive so that PlayPosition can run it forward on Show and backward
            // on either button.
            Tweeners[viewName] = panel.DOLocalMoveY(-900, 0.3f).From();
            Tweeners[viewName].Pause();
            Tweeners[viewName].SetAutoKill(false);

            // Each child is matched by name against TransNameStrings. Children with any other name
            // are ignored.
            for (int i = 0, j = Transforms.Count; i < j; i++)
            {
                if (Transforms[i].name.Equals(TransNameStrings[0]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;

                    // Grows the badge to 1.3 times its size over 0.3 s. WaitNewNoteAnim plays this
                    // forward and then back, which makes a single pulse.
                    Tweeners[Transforms[i].name] = Transforms[i].DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f);
                    Tweeners[Transforms[i].name].SetEase(Ease.InCubic);
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                }
                else if (Transforms[i].name.Equals(TransNameStrings[1]))
                {
                    // Gathers the score, gold and distance children so that InitResultTransform
                    // can store their Text components.
                    ComUtils.GetTransformInChild(Transforms[i], ResultNameStrings, ResultTransforms);
                }
                else if (Transforms[i].name.Equals(TransNameStrings[2]))
                {
                    // Recorded in OnGameObjects so that Dispose can clear the handler.
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnHomeClick;

                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                }
                else if (Transforms[i].name.Equals(TransNameStrings[3]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnStartClick;

                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                }
                else if (Transforms[i].name.Equals(TransNameStrings[4]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;

                    // Overtake is both switched on or off and given text in ShowInfoData, so it
                    // needs both entries.
                    Texts[Transforms[i].name] = Transforms[i].GetComponent<Text>();
                }
                else if (Transforms[i].name.Equals(TransNameStrings[5]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                }
                else if (Transforms[i].name.Equals(TransNameStrings[6]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                }
            }
        }
        /// <summary>
        /// 遍历控件转换
        /// </summary>
        private void InitResultTransform()
        {
            if (!ResultTransforms.Any())
            {
                return;
            }
            // The texts are keyed by child name, which lets Update find them through
            // ResultNameStrings.
            for (int i = 0, j = ResultTransforms.Count; i < j; i++)
            {
                Texts[ResultTransforms[i].name] = ResultTransforms[i].GetComponent<Text>();
            }
        } 
        /// <summary>
        /// 检测任务成功
        /// </summary>
        private void CheckTask()
        {
            // Only positive values are reported. Each stat goes to one score task and one target
            // task.
            if (ResultManager.Instance.kill > 0)
            {
                ComUtils.SetScoreTask(3, ResultManager.Instance.kill, false);
                ComUtils.SetTargetTask(4, ResultManager.Instance.kill, false);
            }
            // The distance is truncated to int, so a distance such as 0.7 becomes 0 and is not
            // reported.
            if ((int)ResultManager.Instance.extent > 0)
            {
                ComUtils.SetScoreTask(5, (int)ResultManager.Instance.extent, true);
                ComUtils.SetTargetTask(6, (int)ResultManager.Instance.extent, true);
            }
            //本局得分
            if (ResultManager.Instance.tscore > 0)
            {
                ComUtils.SetScoreTask(4, ResultManager.Instance.tscore, true);
                ComUtils.SetTargetTask(5, ResultManager.Instance.tscore, true);
            }
            //本局金币
            if (ResultManager.Instance.tcoins > 0)
            {
                ComUtils.SetScoreTask(9, ResultManager.Instance.tcoins, true);
                ComUtils.SetTargetTask(10, ResultManager.Instance.tcoins, true);
            }

            // This runs after all four stats have been reported, so the check sees this round's
            // values.
            ComUtils.CheckSuccessScoreTask();

            //已完成的目标任务
            ComUtils.SetTargetTask(12, 1, false);
        }
        /// <summary>
        /// 检测成功目标任务
        /// </summary>
        private void CheCkTargetTask()
        {
            // Each undone task's types string holds "id,threshold". The id is matched against a
            // stored target record, whose progress must reach the threshold.
            var taskVos = ComUtils.GetUndoneTargeTask();
            if (taskVos == null || !taskVos.Any()) { return; }

            for (int i = 0, j = taskVos.Length; i < j; i++)
            {
                if (string.IsNullOrEmpty(taskVos[i].types)) { continue; }

                // With types "3,100", a stored record with progress "120" counts as done because
                // 100 ≤ 120. Progress "80" skips the task.
                var types = taskVos[i].types.Split(',').Select(x => int.Parse(x)).ToArray();

                var vos = DBTaskManager.Instance.GetAllDbTaskVos; 
                if (vos == null || !vos.Any()) { continue; }

                var vo = vos.FirstOrDefault(x => x.type == TaskEnum.Target && x.taskId == types[0] && !string.IsNullOrEmpty(x.progress));
                if (vo == null || types[1] > int.Parse(vo.progress)) { continue; }

                // showNotes is a comma-ended list of ids already shown. For example, "3,7," parses
                // to [3, 7], so id 3 is skipped; a new id is appended as "id," and saved, so each
                // notice shows once.
                var shownIds = vo.showNotes.Split(new []{','}, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToArray();
                if (shownIds.Contains(types[0])) { continue; }

                SuccessTaskVos.Add(taskVos[i]);
                vo.showNotes += types[0] + ",";
                DBTaskManager.Instance.SetTaskVo(vo);
            }

            // This is reached only when undone tasks exist. WaitTargetTask ends at once if none of
            // them qualified.
            FrameRefreshManager.Instance.StartCoroutine(WaitTargetTask());
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void SetInfoData()
        {
            //太空船历史最高得分
            if (_dbUserVo.score < ResultManager.Instance.tscore)
            {
                DBUserManager.Instance.UpdateData(DBUserEnum.SCORE, ResultManager.Instance.tscore);
            }

            //太空船历史最高径
            if ((_extent = _dbUserVo.extent) < (int)ResultManager.Instance.extent)
            {
                DBUserManager.Instance.UpdateData(DBUserEnum.EXTENT, (int)ResultManager.Instance.extent);
            }
            //大空船历史总杀怪
            DBUserManager.Instance.AddData(DBUserEnum.KILL, ResultManager.Instance.kill);
            //太空船历史总得分
            DBUserManager.Instance.AddData(DBUserEnum.TSCORE, ResultManager.Instance.tscore);
            //大空船历史总金币
            DBUserManager.Instance.AddData(DBUserEnum.COINS, ResultManager.Instance.tcoins);
            //大空船历史总距
            DBUserManager.Instance.AddData(DBUserEnum.TEXTENT, (int)ResultManager.Instance.extent);
        } 
        /// <summary>
        /// 显示数据
        /// </summary>
        private void ShowInfoData()
        {
            // Shows the entry with the highest threshold the round reached. With thresholds 100,
            // 500 and 1000 and a distance of 620, the 500 entry's intro is used; with no match,
            // Overtake is hidden.
            var overtakeExtentVos = _overtakeExtentVos.Where(x => x.extent <= (int)ResultManager.Instance.extent).ToArray();
            if (overtakeExtentVos.Any())
            {
                Texts[TransNameStrings[4]].text = overtakeExtentVos.OrderByDescending(x => x.extent).First().intro;
            }
            GoGameObjects[TransNameStrings[4]].SetActive(overtakeExtentVos.Any());
            // The record badge and the fireworks stay hidden until the count-up finishes.
            GoGameObjects[TransNameStrings[0]].SetActive(false);
            GoGameObjects[TransNameStrings[5]].SetActive(false);

            // The counts are not reset here. After a return from the energy window they already
            // equal the totals, so each count-up finishes on the next frame.
            _tscoreIsAnim = _tcoinsIsAnim = _extentIsAnim = false;
            _tscoreIs = true;
            _tcoinsIs = true;
            _textentIs = true;
        }
        /// <summary>
        /// Called every frame through FrameRefreshManager, but it only does work while a count or
        /// record flag is set.
        /// </summary>
        private void Update()
        {
            if (_tscoreIs)
            {
                int tscore = ResultManager.Instance.tscore;
                if (tscore > 0)
                {
                    // Totals up to 60 rise by 1 per frame; larger totals rise by total/60, about
                    // 60 frames in all. With 250 the step is 4 and the count hits 252 on frame 63,
                    // which is clamped to 250.
                    _tscoreCount += tscore <= 60 ? 1 : tscore / 60;
                    if (_tscoreCount >= ResultManager.Instance.tscore)
                    {
                        _tscoreCount = ResultManager.Instance.tscore;
                        _tscoreIs = false;
                        _tscoreIsAnim = true;
                    }
                    // Shows the running count followed by mscore in a green rich-text tag.
                    Texts[ResultNameStrings[0]].text = _tscoreCount + " <color=#00CD00> (+" + ResultManager.Instance.mscore + ") </color>";
                }
                else
                {
                    // A total of zero or less shows "0" and finishes at once, so the record check
                    // is not held up.
                    _tscoreIs = false;
                    _tscoreIsAnim = true;
                    Texts[ResultNameStrings[0]].text = "0";
                }
            }

            if (_tcoinsIs)
            {
                int tcoins = ResultManager.Instance.tcoins;
                if (tcoins > 0)
                {
                    _tcoinsCount += tcoins <= 60 ? 1 : tcoins / 60;
                    if (_tcoinsCount >= ResultManager.Instance.tcoins)
                    {
                        _tcoinsCount = ResultManager.Instance.tcoins;
                        _tcoinsIs = false;
                        _tcoinsIsAnim = true;
                    }
                    Texts[ResultNameStrings[1]].text = _tcoinsCount + " <color=#00CD00> (+" + ResultManager.Instance.mcoins + ") </color>";
                }
                else
                {
                    _tcoinsIs = false;
                    _tcoinsIsAnim = true;
                    Texts[ResultNameStrings[1]].text = "0";
                }
            }
            if (_textentIs)
            {
                int extent = (int)ResultManager.Instance.extent;
                if (extent > 0)
                {
                    // Uses the same step rule, on the distance truncated to int.
                    _textentCount += extent <= 60 ? 1 : extent / 60;
                    if (_textentCount >= (int)ResultManager.Instance.extent)
                    {
                        _textentCount = (int)ResultManager.Instance.extent;
                        _textentIs = false;
                        _extentIsAnim = true;
                    }
                    Texts[ResultNameStrings[2]].text = _textentCount + "m";
                }
                else
                {
                    _textentIs = false;
                    _extentIsAnim = true;
                    Texts[ResultNameStrings[2]].text = "0";
                }
            }

            // Only a new distance record triggers the badge. A higher score alone does not.
            if (_tscoreIsAnim && _tcoinsIsAnim && _extentIsAnim && _extent < (int)ResultManager.Instance.extent)
            {
                SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1013), panel.parent.gameObject);

                GoGameObjects[TransNameStrings[0]].SetActive(true);

                //播放打破纪录的动画
                FrameRefreshManager.Instance.StartCoroutine(WaitNewNoteAnim());

                // Clearing the flags makes the badge fire only once per Show.
                _tscoreIsAnim = _tcoinsIsAnim = _extentIsAnim = false;
            }
        }
        /// <summary>
        /// 等待任务条目上移动画
        /// </summary>
        IEnumerator WaitTaskItem()
        {
            // Moves each current item up 140 units, one every 0.2 s, to make room for the next
            // notice.
            for (int i = 0, j = SuccessTaskItemGameObjects.Count; i < j; i++)
            {
                SuccessTaskItemGameObjects[i].transform.DOLocalMoveY(SuccessTaskItemGameObjects[i].transform.localPosition.y + 140f, 0.2f);
                yield return new WaitForSeconds(0.2f);
            }
        }
        /// <summary>
        /// 等待任务
        /// </summary>
        IEnumerator WaitTargetTask()
        {
            if (!SuccessTaskVos.Any()) { yield break; }
            for(int i = 0, j = SuccessTaskVos.Count; i < j; i++)
            {
                // Starts the upward shift, then waits 0.5 s when items exist so they move before
                // the new one appears.
                FrameRefreshManager.Instance.StartCoroutine(WaitTaskItem());

                if (SuccessTaskItemGameObjects.Any())
                {
                    yield return new WaitForSeconds(0.5f);
                }

                // Clones the TargetTaskItem child and places it under TargetTasks, keeping its
                // local transform, then scales it from zero to full size over 0.3 s.
                var item = UnityEngine.Object.Instantiate(GoGameObjects[TransNameStrings[6]].transform.FindChild("TargetTaskItem").gameObject);
                if (item == null) { continue; }

                item.SetActive(true);
                item.name = SuccessTaskVos[i].id.ToString();
                item.transform.SetParent(GoGameObjects[TransNameStrings[6]].transform, false);
                item.transform.localScale = Vector3.zero;
                item.transform.DOScale(Vector3.one, 0.3f);

                var types = SuccessTaskVos[i].types.Split(',').Select(x => int.Parse(x)).ToArray();
                var taskType = TaskTypeConfig.Instance.GetByIdTaskTypeVo(TaskEnum.Target, types[0]);

                // Every "x" in the task type's intro is replaced by the threshold. For example, an
                // intro with "x" and a threshold of 100 shows 100 there.
                item.transform.FindChild("Value").GetComponent<Text>().text = taskType.intro.Replace("x", types[1].ToString());

                SuccessTaskItemGameObjects.Add(item);

                yield return new WaitForSeconds(0.3f);

                // Items are trimmed after every addition, so at most three exist here. The loop
                // removes the one before the last two, leaving the newest two.
                if (SuccessTaskItemGameObjects.Count <= 2) { continue; }

                var destroys = new List<GameObject>();
                for (int ii = 0, jj = SuccessTaskItemGameObjects.Count; ii < jj; ii++)
                {
                    if (ii >= SuccessTaskItemGameObjects.Count - 2) { continue; }

                    destroys.Add(SuccessTaskItemGameObjects[ii]);
                    SuccessTaskItemGameObjects.RemoveAt(ii);
                }
                for (int ii = 0, jj = destroys.Count; ii < jj; ii++)
                {
                    UnityEngine.Object.Destroy(destroys[ii]);
                }
            }
            // The notices that remain are destroyed one per second.
            if (SuccessTaskItemGameObjects.Any())
            {
                for (int i = 0, j = SuccessTaskItemGameObjects.Count; i < j; i++)
                {
                    UnityEngine.Object.Destroy(SuccessTaskItemGameObjects[i]);
                    yield return new WaitForSeconds(1f);
                }
            }

            // Clearing both lists lets the next Show start with no pending notices.
            SuccessTaskItemGameObjects.Clear();
            SuccessTaskVos.Clear();
        }
        /// <summary>
        /// 等待打破记录动画
        /// </summary>
        IEnumerator WaitNewNoteAnim()
        {
            // Yielding a plain value waits one frame before the pulse starts.
            yield return 1;

            Tweeners[TransNameStrings[0]].PlayForward();
            // The handler that switches on yanhua is attached only inside onComplete, so it is not
            // in place during the forward pass.
            Tweeners[TransNameStrings[0]].onComplete = () =>
            {
                Tweeners[TransNameStrings[0]].PlayBackwards();
                Tweeners[TransNameStrings[0]].onStepComplete = () =>
                {
                    GoGameObjects[TransNameStrings[5]].SetActive(true);
                };
            };
        }

        /// <summary>
        /// 播放过动画
        /// </summary>
        /// <param name="isStart">是否开始游戏</param>
        IEnumerator WaitAnim(bool isStart, bool isBuyEnergy = false)
        {
            // Waits 0.3 s, the length of the slide-out, before hiding the window.
            yield return new WaitForSeconds(0.3f);

            WindowsManager.Instance.HideWindow(WindowsType.LOTTERY_REAR_WINDOW);

            if (isBuyEnergy)
            {
                // The round is not reset on this path. _saved stays true, so the Show on return
                // does not save again, and the counts stay full.
                WindowsManager.Instance.ShowWindow(WindowsType.ENERGY_WINDOW, WindowsType.LOTTERY_REAR_WINDOW);
            }
            else
            {
                // Resetting the counts and _saved lets the next round count up from zero and save
                // its stats.
                _tscoreCount = 0;
                _tcoinsCount = 0;
                _textentCount = 0;
                _saved = false;

                ResultManager.Instance.ReStart();

                if (isStart)
                {
                    //进入游戏场景
                    WindowsManager.Instance.ShowWindow(WindowsType.GAME_START_WINDOW);
                    //初始化
                    FightDelegate.Instance.RunReStart();
                }
                else
                {
                    //显示主场景
                    ScenesManager.Instance.ShowScene(SceneID.StartSceneID);
                    //显示主菜单
                    WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW, 0);
                }
            }

        }

        /// <summary>
        /// 播放面板位移动画
        /// </summary>
        private void PlayPosition(bool isForward)
        {
            // Forward slides the panel in; backward returns it to local y -900.
            if (isForward)
            {
                Tweeners[viewName].PlayForward();
            }
            else
            {
                Tweeners[viewName].PlayBackwards();
            }
        }

        /// <summary>
        /// Home按钮的回调
        /// </summary>
        private void OnHomeClick(GameObject go)
        {
            //播放动画
            PlayPosition(false);

            //完成动画
            FrameRefreshManager.Instance.StartCoroutine(WaitAnim(false));
        }
        /// <summary>
        /// Start按钮的回调
        /// </summary>
        private void OnStartClick(GameObject go)
        {
            // The energy value is a comma-separated string whose first field is the current count.
            // Only that field changes, so "3,…" becomes "2,…" and the other fields keep their
            // values.
            var energys = _dbUserVo.energy.Split(',');
            if (int.Parse(energys[0]) <= 0)
            {
                // With no energy, the panel is not slid out before WaitAnim opens the energy
                // window.
                ComUtils.Tips(panel, "体力不足！");

                FrameRefreshManager.Instance.StartCoroutine(WaitAnim(false, true));
                return;
            }
            else
            {
                energys[0] = (int.Parse(energys[0]) - 1).ToString();
                DBUserManager.Instance.UpdateData(DBUserEnum.Energy, string.Join(",", energys));
            }
            //播放动画
            PlayPosition(false);

            //完成动画
            FrameRefreshManager.Instance.StartCoroutine(WaitAnim(true));

            // The skill-use counter is reset only when a new game actually starts.
            ComUtils.UseSkillCount = 0;
        }

        private void Tips(string tips)
        {
            // Takes a pooled MessagePanel, parents it under the panel keeping its local transform,
            // and sets its first child Text.
            var go = PoolManager.Instance.GetHUDPrefab("MessagePanel");
            go.transform.SetParent(panel, false);
            go.GetComponentInChildren<Text>().text = tips;
        }
    }
}
