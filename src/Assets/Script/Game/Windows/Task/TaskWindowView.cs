/*
 * Drives a modal task window with two panels: a score-task panel ("Mubiaorenwu") with three
 * sub-goal rows, a progress bar and a buy-all button, and a target-task panel ("chengjiurenwu")
 * whose grid holds one pooled row per listed target task. Init must run first: it finds the
 * panels' children and caches their components in nested dictionaries keyed by panel name, then
 * row or element name, then part name. Show reads the user and task records again and fills both
 * panels from task config plus saved progress. Buying all score sub-goals spends cash, saves
 * finished progress, animates the ticks, then calls Show again. Claiming a target reward grants
 * it, slides the row out, drops its cache entries and rebuilds the list.
 */
using Assets.Script.DataBase;
using Assets.Script.DataBase.Common;
using Assets.Script.DataBase.VO;
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.Task;
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.Game.Windows.Task
{
    /// <summary>
    /// Every cache below is filled by Init or InitItem and read by name, so a renamed child in the
    /// prefab shows up as a missing-key or null-reference exception when the window fills.
    /// </summary>
    public class TaskWindowView : BasicWindow
    {
        /// <summary>
        /// All task config entries, loaded once in Init. SetScoreInfo falls back to the
        /// highest-coeff Score entry from this array.
        /// </summary>
        private TaskVo[] _taskVos;
        /// <summary>
        /// Score task whose sub-goals are shown. ComUtils.GetScoreTask sets it, and SetScoreInfo
        /// may reset it in the same statement that decides the button state.
        /// </summary>
        private TaskVo _scoreTaskVo;
        /// <summary>
        /// Undone target tasks from ComUtils, sorted by ascending coeff on each SetTragetInfo.
        /// </summary>
        private TaskVo[] _targetTaskVos;
        /// <summary>
        /// Saved task records, re-read on each Show. The click handlers use this snapshot, so it
        /// can lag behind what DBTaskManager has just saved.
        /// </summary>
        private DBTaskVO[] _dbTaskVos;
        private DBUserVO _dbUserVo;

        /// <summary>
        /// Index 0 is the close button, 1 the score panel, 2 the target panel. Indices 1 and 2 also
        /// serve as outer keys of the component dictionaries.
        /// </summary>
        private readonly string[] TransNameStrings = {"Close", "Mubiaorenwu", "chengjiurenwu" };
        /// <summary>
        /// Indices 0 to 2 are the sub-goal rows, matched by position to the score task's sub-goals.
        /// 3 is the buy-all button, 4 and 5 are the multiplier and coeff texts, 6 the progress bar,
        /// 7 the child holding the panel switch button.
        /// </summary>
        private readonly string[] ScoreNameStrings = {
            "renwuitem1", "renwuitem2", "renwuitem3", "GetAll", "defenjiacheng", "defendengji", "lab", "bg"
        };

        /// <summary>
        /// Part keys inside each target row. "lingqu" is the claim button and "weiwancheng" the
        /// not-finished marker, toggled against each other.
        /// </summary>
        private readonly string[] TargetItemNameStrings = {"Name", "GoodsReward", "TitleReward", "lab", "lingqu", "weiwancheng"};

        private readonly List<Transform> Transforms = new List<Transform>();
        private readonly List<Transform> ScoreTransforms = new List<Transform>(); 
        /// <summary>
        /// "Task" (viewName) holds the window's open and close scale tween. Each target task's id
        /// string holds that row's slide-out tween.
        /// </summary>
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>(); 
        /// <summary>
        /// Objects that carry a click handler, so Dispose can unhook them all.
        /// </summary>
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Panel roots plus the "wancheng" marker of each score row, keyed by their names.
        /// </summary>
        private readonly Dictionary<string, GameObject> GoGameObjects = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, GameObject>>> GoDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, GameObject>>>();
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, Image>>> ImageDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, Image>>>();
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, Text>>> TextDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, Text>>>(); 
        private readonly Dictionary<string, Dictionary<string, Toggle>> ToggleDictionary = new Dictionary<string, Dictionary<string, Toggle>>(); 
        /// <summary>
        /// Holds the score bar under "lab" and each target row's bar under its task id string.
        /// </summary>
        private readonly Dictionary<string, Slider> Sliders = new Dictionary<string, Slider>(); 
        private readonly Dictionary<string, Transform> GridtTransforms = new Dictionary<string, Transform>(); 
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, Button>>> ButtonDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, Button>>>(); 
        private readonly Dictionary<string, GridLayoutGroup> GiGridLayoutGroups = new Dictionary<string, GridLayoutGroup>(); 
 
        /// <summary>
        /// Row object per target task id. InitItem uses it to avoid building a second row for the
        /// same task.
        /// </summary>
        private readonly Dictionary<int, GameObject> TaskItemGameObjects = new Dictionary<int, GameObject>();
        /// <summary>
        /// Maps a row's claim button to its task, so the shared OnTragetRewardClick handler knows
        /// which task was claimed.
        /// </summary>
        private readonly Dictionary<GameObject, TaskVo> GoTaskVos = new Dictionary<GameObject, TaskVo>();

        /// <summary>
        /// Type ids (first value of a target task's types) that already have a row. Only one target
        /// task per type id is listed at a time, the lowest-coeff one because the list is sorted
        /// first. A claim frees the id for the next task.
        /// </summary>
        private readonly List<int> StartTaskIdsInts = new List<int>();

        /// <summary>
        /// These two lists persist across Show calls. Rows move from undone to success in
        /// CheckTargetTask and leave success only when claimed.
        /// </summary>
        private readonly List<TaskVo> SuccessTaskVos = new List<TaskVo>();
        private readonly List<TaskVo> UndoneTaskVos = new List<TaskVo>();


        public override int layer {
            get { return WindowsLayer.WindowLayer_3; }
        }

        public override string viewName {
            get { return "Task"; }
        }

        protected override bool ismodel {
            get { return true; }
        }

        /// <summary>
        /// InitTransform must run before InitScoreTask because it fills ScoreTransforms, which
        /// InitScoreTask walks.
        /// </summary>
        public override void Init() {
            base.Init();
            InitButtonName();
            _taskVos = TaskConfig.Instance.GetAllTaskVos;
            ComUtils.GetTransformInChild(panel, TransNameStrings, Transforms);
            InitTransform();
            InitScoreTask();
        }

        /// <summary>
        /// The records are read before SetScoreInfo and SetTragetInfo because both compare against
        /// them. WaitScoreTask calls Show again after a purchase to refresh everything.
        /// </summary>
        public override void Show() {
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            _dbTaskVos = DBTaskManager.Instance.GetAllDbTaskVos;
            SetScoreInfo();
            SetTragetInfo();
            base.Show();
            PlayAnim(true);
        }

        /// <summary>
        /// Unhooks click handlers and kills every cached tween, including the paused,
        /// non-auto-killed ones, then empties the caches.
        /// </summary>
        public override void Dispose() {
            foreach (var item in OnGameObjects.Values) {
                EventTriggerListener.Get(item).onClick = null;
            }
            foreach (var item in Tweeners.Values)
            {
                item.Kill();
            }
            Transforms.Clear();
            ScoreTransforms.Clear();
            Tweeners.Clear();
            OnGameObjects.Clear();
            GoGameObjects.Clear();
            GoDictionary.Clear();
            ImageDictionary.Clear();
            TextDictionary.Clear();
            ToggleDictionary.Clear();
            Sliders.Clear();
            GridtTransforms.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Sets static labels from LanguageConfig keys. Both panels carry the same two tab-button
        /// texts.
        /// </summary>
        private void InitButtonName() {
            panel.Find("Name").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("Task");
            panel.Find("Mubiaorenwu/bg/Score").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("ScoreJiaChen");
            panel.Find("Mubiaorenwu/bg/Level").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("TaskLevel");
            panel.Find("Mubiaorenwu/but/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("MuBiaoTask");
            panel.Find("Mubiaorenwu/bg/but/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("ChengJiuTask");

            panel.Find("chengjiurenwu/but/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("MuBiaoTask");
            panel.Find("chengjiurenwu/bg/but/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("ChengJiuTask");
        }

        /// <summary>
        /// With no matching children found, nothing is cached, and later lookups by name would
        /// fail.
        /// </summary>
        private void InitTransform() {
            if (!Transforms.Any()) {
                return;
            }
            // From() makes the panel grow from scale zero to its set scale. The tween is paused
            // and kept alive so PlayAnim can run it forward to open and backward to close as often
            // as needed.
            Tweeners[viewName] = panel.DOScale(Vector3.zero, 0.3f).From();
            Tweeners[viewName].Pause();
            Tweeners[viewName].SetAutoKill(false);
            for (int i = 0,ii = Transforms.Count; i < ii; i++)
            {
                if (Transforms[i].name.Equals(TransNameStrings[0])) {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnCloseClick;
                    // The close button goes into both maps: OnGameObjects so Dispose unhooks it,
                    // GoGameObjects for lookup by name.
                    GoGameObjects[Transforms[i].name] = OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                } else if (Transforms[i].name.Equals(TransNameStrings[1])) {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    ComUtils.GetTransformInChild(Transforms[i], ScoreNameStrings, ScoreTransforms);
                } else if (Transforms[i].name.Equals(TransNameStrings[2])) {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    // The target panel's switch button runs OnTargetClick, which shows the score
                    // panel.
                    var item = Transforms[i].FindChild("bg/but").gameObject;
                    EventTriggerListener.Get(item).onClick = OnTargetClick;
                    OnGameObjects[Transforms[i].name] = item;
                    // Parent grid of the target rows. Its layout group is kept so WaitEnabled can
                    // force a re-layout.
                    GridtTransforms[Transforms[i].name] = Transforms[i].FindChild("Items/Grid");
                    GiGridLayoutGroups[Transforms[i].name] = GridtTransforms[Transforms[i].name].GetComponent<GridLayoutGroup>();
                    if (!GoDictionary.ContainsKey(Transforms[i].name)) {
                        GoDictionary[Transforms[i].name] = new Dictionary<string, Dictionary<string, GameObject>>();
                    }
                    // The "Get" popup is keyed by the panel name at all three levels and read by
                    // WaitGet and OnTragetRewardClick. Dictionary.Add throws on a duplicate key,
                    // so these inner maps must be empty when Init runs, as Dispose leaves them.
                    GoDictionary[Transforms[i].name].Add(Transforms[i].name, new Dictionary<string, GameObject>() { { Transforms[i].name, Transforms[i].FindChild("Get").gameObject } });
                    if (!ImageDictionary.ContainsKey(Transforms[i].name)) {
                        ImageDictionary[Transforms[i].name] = new Dictionary<string, Dictionary<string, Image>>();
                    }
                    ImageDictionary[Transforms[i].name].Add(Transforms[i].name, new Dictionary<string, Image>() { { Transforms[i].name, Transforms[i].FindChild("Get/Icon").GetComponent<Image>() } });
                    if (!TextDictionary.ContainsKey(Transforms[i].name)) {
                        TextDictionary[Transforms[i].name] = new Dictionary<string, Dictionary<string, Text>>();
                    }
                    TextDictionary[Transforms[i].name].Add(Transforms[i].name, new Dictionary<string, Text>() { { Transforms[i].name, Transforms[i].FindChild("Get/Value").GetComponent<Text>() } });
                }
            }
        }

        /// <summary>
        /// Sorts the score panel's children by name into the caches that SetScoreInfo,
        /// SetScoreTaskGetAllClick and WaitScoreTask read.
        /// </summary>
        private void InitScoreTask() {
            if (!ScoreTransforms.Any()) {
                return;
            }
            for (int i = 0, ii = ScoreTransforms.Count; i < ii; i++)
            {
                // Each sub-goal row caches its "Intro" text, a toggle made non-interactive with no
                // transition so it only displays done or not, and its "wancheng" marker, which
                // WaitScoreTask scales.
                if (ScoreTransforms[i].name.Equals(ScoreNameStrings[0]) || ScoreTransforms[i].name.Equals(ScoreNameStrings[1]) || ScoreTransforms[i].name.Equals(ScoreNameStrings[2])) {
                    if (!TextDictionary.ContainsKey(TransNameStrings[1])) {
                        TextDictionary[TransNameStrings[1]] = new Dictionary<string, Dictionary<string, Text>>();
                    }
                    TextDictionary[TransNameStrings[1]].Add(ScoreTransforms[i].name, new Dictionary<string, Text>{{"Intro", ScoreTransforms[i].FindChild("Intro").GetComponent<Text>()}});
                    if (!ToggleDictionary.ContainsKey(TransNameStrings[1])) {
                        ToggleDictionary[TransNameStrings[1]] = new Dictionary<string, Toggle>();
                    }
                    ToggleDictionary[TransNameStrings[1]].Add(ScoreTransforms[i].name, ScoreTransforms[i].FindChild("Image").GetComponent<Toggle>());
                    ToggleDictionary[TransNameStrings[1]][ScoreTransforms[i].name].interactable = false;
                    ToggleDictionary[TransNameStrings[1]][ScoreTransforms[i].name].transition = Selectable.Transition.None;
                    GoGameObjects[ScoreTransforms[i].name] = ScoreTransforms[i].FindChild("wancheng").gameObject;
                } else if (ScoreTransforms[i].name.Equals(ScoreNameStrings[3])) {
                    EventTriggerListener.Get(ScoreTransforms[i].gameObject).onClick = OnScoreAllClick;
                    OnGameObjects[ScoreTransforms[i].name] = ScoreTransforms[i].gameObject;
                    if (!ImageDictionary.ContainsKey(TransNameStrings[1])) {
                        ImageDictionary[TransNameStrings[1]] = new Dictionary<string, Dictionary<string, Image>>();
                    }
                    ImageDictionary[TransNameStrings[1]].Add(ScoreTransforms[i].name, new Dictionary<string, Image>{{ScoreTransforms[i].name, ScoreTransforms[i].FindChild("Icon").GetComponent<Image>()}, {"ButtonImage",ScoreTransforms[i].FindChild("ButtonImage").GetComponent<Image>() }});
                    if (!TextDictionary.ContainsKey(TransNameStrings[1])) {
                        TextDictionary[TransNameStrings[1]] = new Dictionary<string, Dictionary<string, Text>>();
                    }
                    TextDictionary[TransNameStrings[1]].Add(ScoreTransforms[i].name, new Dictionary<string, Text>{{ScoreTransforms[i].name, ScoreTransforms[i].FindChild("Value").GetComponent<Text>()}, {"Text", ScoreTransforms[i].FindChild("text").GetComponent<Text>() } });
                    if (!ButtonDictionary.ContainsKey(TransNameStrings[1])) {
                        ButtonDictionary[TransNameStrings[1]] = new Dictionary<string, Dictionary<string, Button>>();
                    }
                    ButtonDictionary[TransNameStrings[1]].Add(ScoreTransforms[i].name, new Dictionary<string, Button>{{ScoreTransforms[i].name, ScoreTransforms[i].GetComponent<Button>()}});
                } else if (ScoreTransforms[i].name.Equals(ScoreNameStrings[4]) || ScoreTransforms[i].name.Equals(ScoreNameStrings[5])) {
                    if (!TextDictionary.ContainsKey(TransNameStrings[1])) {
                        TextDictionary[TransNameStrings[1]] = new Dictionary<string, Dictionary<string, Text>>();
                    }
                    TextDictionary[TransNameStrings[1]].Add(ScoreTransforms[i].name, new Dictionary<string, Text>{{ScoreTransforms[i].name, ScoreTransforms[i].GetComponent<Text>()}});
                } else if (ScoreTransforms[i].name.Equals(ScoreNameStrings[6])) {
                    if (!TextDictionary.ContainsKey(TransNameStrings[1])) {
                        TextDictionary[TransNameStrings[1]] = new Dictionary<string, Dictionary<string, Text>>();
                    }
                    TextDictionary[TransNameStrings[1]].Add(ScoreTransforms[i].name, new Dictionary<string, Text>{{ScoreTransforms[i].name, ScoreTransforms[i].FindChild("jindu").GetComponent<Text>()}});
                    Sliders[ScoreTransforms[i].name] = ScoreTransforms[i].FindChild("Progress").GetComponent<Slider>();
                    Sliders[ScoreTransforms[i].name].interactable = false;
                    Sliders[ScoreTransforms[i].name].transition = Selectable.Transition.None;
                } else if (ScoreTransforms[i].name.Equals(ScoreNameStrings[7])) {
                    var item = ScoreTransforms[i].FindChild("but").gameObject;
                    EventTriggerListener.Get(item).onClick = OnScoreClick;
                    OnGameObjects[ScoreTransforms[i].name] = item;
                }
            }
        }

        /// <summary>
        /// Appends undone rows, then inserts success rows at indices 0, 1 and so on, so finished
        /// tasks sit at the top.
        /// </summary>
        private void InitTargetTask() {
            for (int i = 0, ii = UndoneTaskVos.Count; i < ii; i++)
            {
                InitItem(UndoneTaskVos[i]);
            }
            if (SuccessTaskVos.Any()) {
                for (int i = 0, ii = SuccessTaskVos.Count; i < ii; i++)
                {
                    InitItem(SuccessTaskVos[i], i);
                }
            }
        }

        /// <summary>
        /// Builds one target row unless the task already has one. The pooled "TargetItem" is
        /// renamed to the task id, and that id string then keys its tween, slider and part caches.
        /// </summary>
        private void InitItem(TaskVo task, int index = -1) {
            if (TaskItemGameObjects.ContainsKey(task.id)) {
                return;
            }
            var item = PoolManager.Instance.GetHUDPrefab("TargetItem");
            item.name = task.id.ToString();
            item.transform.SetParent(GridtTransforms[TransNameStrings[2]], false);
            // Only success rows pass an index. Undone rows stay at the end of the grid.
            if (index >= 0)
            {
                item.transform.SetSiblingIndex(index);
            }
            TaskItemGameObjects[task.id] = item;
            // Slides the row to local x = -500 when played on claim. It is paused and kept alive
            // until OnTragetRewardClick's completion kills it.
            Tweeners[item.name] = item.transform.DOLocalMoveX(-500, 0.3f);
            Tweeners[item.name].Pause();
            Tweeners[item.name].SetAutoKill(false);
            if (!TextDictionary.ContainsKey(TransNameStrings[2])) {
                TextDictionary[TransNameStrings[2]] = new Dictionary<string, Dictionary<string, Text>>();
            }
            TextDictionary[TransNameStrings[2]].Add(item.name, new Dictionary<string, Text>{
                {TargetItemNameStrings[0], item.transform.FindChild(TargetItemNameStrings[0]).GetComponent<Text>()},
                {TargetItemNameStrings[1], item.transform.FindChild("GoodsReward/RewardValue").GetComponent<Text>()},
                {TargetItemNameStrings[2], item.transform.FindChild("TitleReward/Text").GetComponent<Text>()},
                {TargetItemNameStrings[3], item.transform.FindChild("lab/Text").GetComponent<Text>()},
            });
            if (!ImageDictionary.ContainsKey(TransNameStrings[2])) {
                ImageDictionary[TransNameStrings[2]] = new Dictionary<string, Dictionary<string, Image>>();
            }
            ImageDictionary[TransNameStrings[2]].Add(item.name, new Dictionary<string, Image>{
                {TargetItemNameStrings[1], item.transform.FindChild("GoodsReward/RewardIcon").GetComponent<Image>()},
            });
            if (!GoDictionary.ContainsKey(TransNameStrings[2])) {
                GoDictionary[TransNameStrings[2]] = new Dictionary<string, Dictionary<string, GameObject>>();
            }
            GoDictionary[TransNameStrings[2]].Add(item.name, new Dictionary<string, GameObject>{
                {TargetItemNameStrings[1], item.transform.FindChild(TargetItemNameStrings[1]).gameObject},
                {TargetItemNameStrings[2], item.transform.FindChild(TargetItemNameStrings[2]).gameObject},
                {TargetItemNameStrings[4], item.transform.FindChild(TargetItemNameStrings[4]).gameObject},
                {TargetItemNameStrings[5], item.transform.FindChild(TargetItemNameStrings[5]).gameObject},
            });
            Sliders[item.name] = item.transform.FindChild("lab/Progress").GetComponent<Slider>();
            Sliders[item.name].interactable = false;
            Sliders[item.name].transition = Selectable.Transition.None;
        }

        /// <summary>
        /// Success rows get sibling indices 0..n-1, moving an existing row or building it there.
        /// Undone rows are built at the end, and existing ones keep their place. For example, two
        /// success tasks land at indices 0 and 1 above every undone row.
        /// </summary>
        private void InitAllTasks() {
            if (SuccessTaskVos.Any()) {
                for (int i = 0, ii = SuccessTaskVos.Count; i < ii; i++)
                {
                    if (TaskItemGameObjects.ContainsKey(SuccessTaskVos[i].id))
                    {
                        TaskItemGameObjects[SuccessTaskVos[i].id].transform.SetSiblingIndex(i);
                    }
                    else
                    {
                        InitItem(SuccessTaskVos[i], i);
                    }
                }
            }
            if (UndoneTaskVos.Any())
            {
                for (int i = 0, ii = UndoneTaskVos.Count; i < ii; i++)
                {
                    InitItem(UndoneTaskVos[i]);
                }
            }
        }

        /// <summary>
        /// Fills the score panel: sub-goal intros with counts, ticks, percent bar, total cost of
        /// the undone sub-goals, multiplier and coeff.
        /// </summary>
        private void SetScoreInfo() {
            ComUtils.CheckSuccessScoreTask();
            // When ComUtils returns no current score task, the Score entry with the highest coeff
            // is shown instead. With no Score entries at all, the panel is left as is.
            _scoreTaskVo = ComUtils.GetScoreTask();
            if (_scoreTaskVo == null) {
                var tasks = _taskVos.Where(x => x.type == TaskEnum.Score).ToArray();
                if (!tasks.Any()) {
                    return;
                }
                _scoreTaskVo = tasks.OrderByDescending(x => x.coeff).First();
            }
            if (_scoreTaskVo == null || string.IsNullOrEmpty(_scoreTaskVo.types)) {
                return;
            }
            // types is "typeId,count,cost" entries joined by '#'. For example, "3,10,50#14,1,20"
            // gives [[3,10,50],[14,1,20]]: index 0 type id, 1 target count, 2 cash cost.
            int[][] types = _scoreTaskVo.types.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
            var typeVos = new List<TaskTypeVo>();
            for (int i = 0, ii = types.Length; i < ii; i++)
            {
                // Sub-goals whose type id has no TaskTypeConfig entry get no intro.
                var item = TaskTypeConfig.Instance.GetByIdTaskTypeVo(TaskEnum.Score, types[i][0]);
                if (item == null) {
                    continue;
                }
                typeVos.Add(item);
            }
            // Shows the role skill's skill5 value as an "x" multiplier.
            var roleSkillVo = RoleSkillConfig.Instance.GetRoleSkillById(_scoreTaskVo.roleskillId);
            if (roleSkillVo != null) {
                TextDictionary[TransNameStrings[1]][ScoreNameStrings[4]][ScoreNameStrings[4]].text = "x" + roleSkillVo.skill5;
            }
            TextDictionary[TransNameStrings[1]][ScoreNameStrings[5]][ScoreNameStrings[5]].text = _scoreTaskVo.coeff.ToString();
            // With no records at all, every sub-goal is open. An intro like "Kill x" with count 5
            // becomes "Kill 5(0/5)", and subtype 1 omits the count. The button shows the sum of
            // every cost column.
            if (_dbTaskVos == null || !_dbTaskVos.Any()) {
                Sliders[ScoreNameStrings[6]].value = 0;
                TextDictionary[TransNameStrings[1]][ScoreNameStrings[6]][ScoreNameStrings[6]].text = "0%";
                ToggleDictionary[TransNameStrings[1]][ScoreNameStrings[0]].isOn = false;
                ToggleDictionary[TransNameStrings[1]][ScoreNameStrings[1]].isOn = false;
                ToggleDictionary[TransNameStrings[1]][ScoreNameStrings[2]].isOn = false;
                for (int i = 0, ii = typeVos.Count; i < ii; i++)
                {
                    string intro = typeVos[i].intro.Replace("x", types[i][1].ToString());
                    if (typeVos[i].subtype != 1)
                    {
                        intro += "(0/" + types[i][1] + ")";
                    }
                    TextDictionary[TransNameStrings[1]][ScoreNameStrings[i]]["Intro"].text = intro;
                }
                TextDictionary[TransNameStrings[1]][ScoreNameStrings[3]][ScoreNameStrings[3]].text = types.Sum(t => t[2]).ToString();
            } else {
                // Looks up the saved record of this score task. A missing record or empty progress
                // is shown like no records at all.
                var task = _dbTaskVos.FirstOrDefault(x => x.type == TaskEnum.Score && x.taskId == _scoreTaskVo.id);
                if (task == null || string.IsNullOrEmpty(task.progress)) {
                    Sliders[ScoreNameStrings[6]].value = 0;
                    TextDictionary[TransNameStrings[1]][ScoreNameStrings[6]][ScoreNameStrings[6]].text = "0%";
                    ToggleDictionary[TransNameStrings[1]][ScoreNameStrings[0]].isOn = false;
                    ToggleDictionary[TransNameStrings[1]][ScoreNameStrings[1]].isOn = false;
                    ToggleDictionary[TransNameStrings[1]][ScoreNameStrings[2]].isOn = false;
                    for (int i = 0, ii = typeVos.Count; i < ii; i++)
                    {
                        string intro = typeVos[i].intro.Replace("x", types[i][1].ToString());
                        if (typeVos[i].subtype != 1)
                        {
                            intro += "(0/" + types[i][1] + ")";
                        }
                        TextDictionary[TransNameStrings[1]][ScoreNameStrings[i]]["Intro"].text = intro;
                    }
                    TextDictionary[TransNameStrings[1]][ScoreNameStrings[3]][ScoreNameStrings[3]].text = types.Sum(t => t[2]).ToString();
                } else {
                    // Saved progress has the same '#'-joined shape with "typeId,count" pairs. When
                    // the number of entries differs, every entry becomes [0,0], so the type-id
                    // check below marks all sub-goals undone.
                    var taskTypes = task.progress.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
                    if (taskTypes.Length != types.Length) {
                        taskTypes = types.Select(x => new int[2]).ToArray();
                    }
                    for (int i = 0, ii = typeVos.Count; i < ii; i++)
                    {
                        string intro = typeVos[i].intro.Replace("x", types[i][1].ToString());
                        if (typeVos[i].subtype != 1)
                        {
                            // The shown count is capped at the target, so progress 7 against 5
                            // reads "(5/5)".
                            intro += "(" + (taskTypes[i][1] < types[i][1] ? taskTypes[i][1] : types[i][1]) + "/" + types[i][1] + ")";
                        }
                        TextDictionary[TransNameStrings[1]][ScoreNameStrings[i]]["Intro"].text = intro;
                    }
                    int doneCount = 0,cost = 0;
                    for (int i = 0, ii = taskTypes.Length; i < ii; i++)
                    {
                        if (taskTypes[i][0] == types[i][0]) {
                            // A sub-goal is done when its saved type id matches and its count
                            // reached the target. Type ids 14 and 15 count as done once the ids
                            // match, whatever the count. Every undone sub-goal adds its cost
                            // column to the price.
                            if (taskTypes[i][1] >= types[i][1] || types[i][0] == 14 || types[i][0] == 15) {
                                ToggleDictionary[TransNameStrings[1]][ScoreNameStrings[i]].isOn = true;
                                doneCount++;
                                continue;
                            }
                        }
                        ToggleDictionary[TransNameStrings[1]][ScoreNameStrings[i]].isOn = false;
                        cost += types[i][2];
                    }
                    // doneCount is the number of done sub-goals. With 2 of 3 done the bar is about 0.67
                    // and the text reads "66%", because the cast truncates.
                    Sliders[ScoreNameStrings[6]].value = (float)doneCount / taskTypes.Length;
                    TextDictionary[TransNameStrings[1]][ScoreNameStrings[6]][ScoreNameStrings[6]].text = (int)((float)doneCount / taskTypes.Length * 100) + "%";
                    TextDictionary[TransNameStrings[1]][ScoreNameStrings[3]][ScoreNameStrings[3]].text = cost.ToString();
                    // Because && short-circuits, _scoreTaskVo is re-read from ComUtils only when
                    // every sub-goal is done. The button is disabled only if no next score task
                    // exists, and enabled otherwise. The branches above leave the button in its
                    // last state.
                    SetScoreTaskGetAllClick(doneCount >= taskTypes.Length && (_scoreTaskVo = ComUtils.GetScoreTask()) == null);
                }
            }
        }

        /// <summary>
        /// Fills the target panel: sorts undone tasks into success and undone lists, builds or
        /// reorders rows, then sets each row's intro, reward, progress and claim button.
        /// </summary>
        private void SetTragetInfo() {
            // First moves rows listed earlier whose saved progress now meets the count.
            CheckTargetTask();
            _targetTaskVos = ComUtils.GetUndoneTargeTask();
            if (_targetTaskVos == null || !_targetTaskVos.Any()) {
                return;
            }
            _targetTaskVos = _targetTaskVos.OrderBy(x => x.coeff).ToArray();
            for (int i = 0, ii = _targetTaskVos.Length; i < ii; i++)
            {
                if (string.IsNullOrEmpty(_targetTaskVos[i].types)) {
                    continue;
                }
                // A target task's types is "typeId,count". Its saved progress is a single number.
                var types = _targetTaskVos[i].types.Split(',').Select(x => int.Parse(x)).ToArray();
                if (StartTaskIdsInts.Contains(types[0])) {
                    continue;
                }
                StartTaskIdsInts.Add(types[0]);
                if (_dbTaskVos != null && _dbTaskVos.Any()) {
                    // The task counts as a success when its record's progress reaches the count.
                    // For example, count 10 with progress "12" is a success, and "9" stays undone.
                    var task = _dbTaskVos.FirstOrDefault(x => x.type == TaskEnum.Target && x.taskId == types[0] && !string.IsNullOrEmpty(x.progress));
                    if (task == null || types[1] > int.Parse(task.progress)) {
                        UndoneTaskVos.Add(_targetTaskVos[i]);
                    } else {
                        SuccessTaskVos.Add(_targetTaskVos[i]);
                    }
                } else {
                    UndoneTaskVos.Add(_targetTaskVos[i]);
                }
            }
            InitAllTasks();
            if (!TaskItemGameObjects.Any()) {
                return;
            }
            // Rows whose task is no longer in the undone list are skipped and keep their earlier
            // content.
            foreach (var item in TaskItemGameObjects) {
                var targetVo = _targetTaskVos.FirstOrDefault(x => x.id == item.Key);
                if (targetVo == null || string.IsNullOrEmpty(targetVo.types)) {
                    continue;
                }
                var types = targetVo.types.Split(',').Select(x => int.Parse(x)).ToArray();
                var typeVo = TaskTypeConfig.Instance.GetByIdTaskTypeVo(TaskEnum.Target, types[0]);
                TextDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[0]].text = typeVo.intro.Replace("x", types[1].ToString());
                if (!string.IsNullOrEmpty(targetVo.rewards)) {
                    // rewards is "kind,id,amount". Kind 1 shows a goods icon and "x"+amount. Other
                    // kinds show a title intro with skill5 as a whole percent, so 0.15 becomes
                    // "15".
                    var rewards = targetVo.rewards.Split(',').Select(x => int.Parse(x)).ToArray();
                    if (rewards[0] == 1) {
                        var goodsVo = GoodsConfig.Instance.GetGoodsVOById(rewards[1]);
                        if (goodsVo != null) {
                            ImageDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[1]].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + goodsVo.icon);
                            TextDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[1]].text = "x" + rewards[2];
                        }
                    } else {
                        var roleSkillVo = RoleSkillConfig.Instance.GetRoleSkillById(targetVo.roleskillId);
                        int valueInt = roleSkillVo != null ? (int)(roleSkillVo.skill5 * 100) : 0;
                        TextDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[2]].text = TaskTypeConfig.Instance.GetByIdTaskTypeVo(TaskEnum.Title, rewards[1]).intro.Replace("x", valueInt.ToString());
                    }
                    // Only kind 1 shows the goods part and only kind 2 the title part, so any
                    // other kind hides both.
                    GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[1]].SetActive(rewards[0] == 1);
                    GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[2]].SetActive(rewards[0] == 2);
                }
                // Without a record, the row reads "0/count", shows the not-finished marker and
                // hides the claim button.
                if (_dbTaskVos == null || !_dbTaskVos.Any()) {
                    Sliders[item.Key.ToString()].value = 0;
                    TextDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[3]].text = "0/" + types[1];
                    GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[5]].SetActive(true);
                    GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[4]].SetActive(false);
                } else {
                    var taskVo = _dbTaskVos.FirstOrDefault(x => x.type == TaskEnum.Target && x.taskId == types[0]);
                    if (taskVo == null) {
                        Sliders[item.Key.ToString()].value = 0;
                        TextDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[3]].text = "0/" + types[1];
                        GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[5]].SetActive(true);
                        GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[4]].SetActive(false);
                    } else {
                        // A record with empty progress leaves the row untouched.
                        if (string.IsNullOrEmpty(taskVo.progress)) {
                            continue;
                        }
                        int progress = int.Parse(taskVo.progress);
                        // Progress 3 against count 10 gives a bar of 0.3 and the text "3/10".
                        Sliders[item.Key.ToString()].value = (float)progress / types[1];
                        TextDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[3]].text = taskVo.progress + "/" + types[1];
                        // Only a row that reached its count gets the claim handler and a GoTaskVos
                        // entry, which OnTragetRewardClick relies on.
                        if (progress >= types[1]) {
                            EventTriggerListener.Get(GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[4]]).onClick = OnTragetRewardClick;
                            OnGameObjects[item.Key.ToString()] = GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[4]];
                            GoTaskVos[GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[4]]] = targetVo;
                        }
                        GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[4]].SetActive(progress >= types[1]);
                        GoDictionary[TransNameStrings[2]][item.Key.ToString()][TargetItemNameStrings[5]].SetActive(progress < types[1]);
                    }
                }
            }
            // Turns the grid layout off and on after 0.1 s so newly added or reordered rows are
            // laid out again.
            FrameRefreshManager.Instance.StartCoroutine(WaitEnabled());
        }

        /// <summary>
        /// Disabled grays the buy-all button's images and texts and unhooks OnScoreAllClick.
        /// Enabled reverses both, so a gray button never charges.
        /// </summary>
        private void SetScoreTaskGetAllClick(bool isDisabled) {
            if (isDisabled) {
                ButtonDictionary[TransNameStrings[1]][ScoreNameStrings[3]][ScoreNameStrings[3]].enabled = false;
                ImageDictionary[TransNameStrings[1]][ScoreNameStrings[3]]["ButtonImage"].color = Color.gray;
                ImageDictionary[TransNameStrings[1]][ScoreNameStrings[3]][ScoreNameStrings[3]].color = Color.gray;
                TextDictionary[TransNameStrings[1]][ScoreNameStrings[3]]["Text"].color = Color.gray;
                TextDictionary[TransNameStrings[1]][ScoreNameStrings[3]][ScoreNameStrings[3]].color = Color.gray;
                EventTriggerListener.Get(OnGameObjects[ScoreNameStrings[3]]).onClick = null;
            } else {
                ButtonDictionary[TransNameStrings[1]][ScoreNameStrings[3]][ScoreNameStrings[3]].enabled = true;
                ImageDictionary[TransNameStrings[1]][ScoreNameStrings[3]]["ButtonImage"].color = Color.white;
                ImageDictionary[TransNameStrings[1]][ScoreNameStrings[3]][ScoreNameStrings[3]].color = Color.white;
                TextDictionary[TransNameStrings[1]][ScoreNameStrings[3]]["Text"].color = Color.white;
                TextDictionary[TransNameStrings[1]][ScoreNameStrings[3]][ScoreNameStrings[3]].color = Color.white;
                EventTriggerListener.Get(OnGameObjects[ScoreNameStrings[3]]).onClick = OnScoreAllClick;
            }
        }

        /// <summary>
        /// Runs before the undone list is rebuilt, so rows that finished since the last Show are
        /// moved to the success list. The moves happen after the loop, because removing while
        /// indexing forward would skip entries.
        /// </summary>
        private void CheckTargetTask() {
            if (!UndoneTaskVos.Any()) {
                return;
            }
            var success = new List<TaskVo>();
            for (int i = 0,ii = UndoneTaskVos.Count; i < ii; i++)
            {
                if (string.IsNullOrEmpty(UndoneTaskVos[i].types)) {
                    continue;
                }
                var types = UndoneTaskVos[i].types.Split(',').Select(x => int.Parse(x)).ToArray();
                // Without records nothing can be finished, so every task stays undone.
                if (_dbTaskVos == null || !_dbTaskVos.Any()) {
                    continue;
                }
                var task = _dbTaskVos.FirstOrDefault(x => x.type == TaskEnum.Target && x.taskId == types[0] && !string.IsNullOrEmpty(x.progress));
                if (task == null || types[1] > int.Parse(task.progress)) {
                    continue;
                }
                SuccessTaskVos.Add(UndoneTaskVos[i]);
                success.Add(UndoneTaskVos[i]);
            }
            for (int i = 0, ii = success.Count; i < ii; i++)
            {
                UndoneTaskVos.Remove(success[i]);
            }
            success.Clear();
        }

        /// <summary>
        /// Whether the record holds saved progress of the task's shape: one entry per sub-goal.
        /// </summary>
        private static bool HasProgressOf(DBTaskVO taskVo, int[][] types) {
            return taskVo != null && !string.IsNullOrEmpty(taskVo.progress) && taskVo.progress.Split('#').Length == types.Length;
        }

        /// <summary>
        /// 显示成就任务动画
        /// </summary>
        private void ShowScoreTaskAnim(DBTaskVO taskVo, string progress) {
            // togglesIndex holds the rows still to tick, and taskCounts holds their targets. When
            // there is no saved progress of the task's shape, every row is still open.
            var togglesIndex = new List<int>();
            var taskCounts = new List<int>();
            int[][] types = _scoreTaskVo.types.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
            var task = _dbTaskVos == null ? null : _dbTaskVos.FirstOrDefault(x => x.type == TaskEnum.Score && x.taskId == _scoreTaskVo.id);
            if (!HasProgressOf(task, types)) {
                for (int i = 0, ii = types.Length; i < ii; i++)
                {
                    togglesIndex.Add(i);
                    taskCounts.Add(types[i][1]);
                }
            } else {
                var taskTypes = task.progress.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
                for (int i = 0, ii = taskTypes.Length; i < ii; i++)
                {
                    // Sub-goals that had already reached their count are not re-ticked in the
                    // animation.
                    if (taskTypes[i][1] >= types[i][1]) {
                        continue;
                    }
                    togglesIndex.Add(i);
                    taskCounts.Add(types[i][1]);
                }
            }
            // Writes the finished progress into the record passed in and saves it before the
            // animation. The coroutine's closing Show then reads the saved state.
            taskVo.progress = progress;
            DBTaskManager.Instance.SetTaskVo(taskVo);
            // The sub-goal count is passed as a float so the bar values in WaitScoreTask divide
            // without truncation.
            FrameRefreshManager.Instance.StartCoroutine(WaitScoreTask(togglesIndex, taskCounts, types.Length));
        }

        /// <summary>
        /// Charges cash for every undone sub-goal, marks all of them done and hands the new
        /// progress to ShowScoreTaskAnim.
        /// </summary>
        private void OnScoreAllClick(GameObject go) {
            if (_scoreTaskVo == null) {
                return;
            }
            var types = _scoreTaskVo.types.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
            // 成就任务信息
            var dbTaskVo = DBTaskManager.Instance.GetByIdDbTaskVo(TaskEnum.Score, _scoreTaskVo.id);
            int cost = 0;
            string newProgress = string.Empty;
            if (HasProgressOf(dbTaskVo, types)) {
                var taskTypes = dbTaskVo.progress.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
                // As SetScoreInfo shows them: a sub-goal of another type id is undone, one of type id
                // 14 or 15 done.
                cost = types.Where((t, ix) => taskTypes[ix][0] != t[0] || taskTypes[ix][1] < t[1] && t[0] != 14 && t[0] != 15).Sum(t => t[2]);
                // Not enough cash shows a tip and opens the cash shop through WaitShop, without
                // touching the record.
                if (_dbUserVo.cash < cost) {
                    ComUtils.Tips(panel, "钻石不足！");
                    FrameRefreshManager.Instance.StartCoroutine(WaitShop(true));
                    return;
                }
                for (int i = 0,ii = types.Length; i < ii; i++)
                {
                    // Every sub-goal is set to its type id and target, so SetScoreInfo shows it done.
                    taskTypes[i] = new[] { types[i][0], types[i][1] };
                }
                // The example above becomes "3,10#14,1", which SetScoreInfo reads as fully done.
                newProgress = string.Join("#", taskTypes.Select(x => string.Join(",", x.Select(o => o.ToString()).ToArray())).ToArray());
            } else {
                cost = types.Sum(t => t[2]);
                if (_dbUserVo.cash < cost) {
                    ComUtils.Tips(panel, "钻石不足！");
                    FrameRefreshManager.Instance.StartCoroutine(WaitShop(true));
                    return;
                }
                // Without saved progress of the task's shape, the record (a new one if none is
                // saved) takes a copy of the config string, whose extra cost column sits after the
                // count.
                dbTaskVo = dbTaskVo ?? new DBTaskVO {
                    type = TaskEnum.Score,
                    taskId = _scoreTaskVo.id,
                };
                newProgress = _scoreTaskVo.types;
            }
            // Cash is deducted by adding the negative cost, before the record is saved and
            // animated.
            DBUserManager.Instance.AddData(DBUserEnum.CASH, -cost);
            ShowScoreTaskAnim(dbTaskVo, newProgress);
        }

        /// <summary>
        /// 目标任务完成点击
        /// </summary>
        private void OnTragetRewardClick(GameObject go) {
            // GoTaskVos holds only buttons registered by SetTragetInfo, so the indexer finds the
            // clicked one.
            if (GoTaskVos[go] == null || string.IsNullOrEmpty(GoTaskVos[go].types)) {
                return;
            }
            var types = GoTaskVos[go].types.Split(',').Select(x => int.Parse(x)).ToArray();
            // The record comes from the _dbTaskVos snapshot of the last Show.
            var dbTaskVo = _dbTaskVos.FirstOrDefault(x => x.type == TaskEnum.Target && x.taskId == types[0]);
            if (dbTaskVo == null) {
                return;
            }
            // targetId is a comma list of claimed target task ids on the record. A task already in
            // it returns early, so a reward is not granted twice.
            if (types[1] > int.Parse(dbTaskVo.progress) || !string.IsNullOrEmpty(dbTaskVo.targetId)) {
                int[] targetIds = dbTaskVo.targetId.Split(',').Select(x => int.Parse(x)).ToArray();
                if (targetIds.Contains(GoTaskVos[go].id)) {
                    return;
                }
            }
            // Appends the id, so "" becomes "7" and "7" becomes "7,9", then saves the record
            // before granting the reward.
            dbTaskVo.targetId += (!string.IsNullOrEmpty(dbTaskVo.targetId) ? "," : "") + GoTaskVos[go].id;
            DBTaskManager.Instance.SetTaskVo(dbTaskVo);
            string result = string.Empty;
            if (!string.IsNullOrEmpty(GoTaskVos[go].rewards)) {
                var rewards = GoTaskVos[go].rewards.Split(',').Select(x => int.Parse(x)).ToArray();
                if (rewards[0] == 1) {
                    var goodsVo = GoodsConfig.Instance.GetGoodsVOById(rewards[1]);
                    if (goodsVo != null) {
                        result += goodsVo.goodsname + "  x" + rewards[2];
                        if (goodsVo.subtype == GoodsEnum.Coin) {
                            // Coins go to the user record, stamina to the count of its
                            // "count,lastTime,buys" string. Other goods go to the goods store.
                            DBUserManager.Instance.AddData(DBUserEnum.COINS, rewards[2]);
                        } else if (goodsVo.subtype == GoodsEnum.Stamina) {
                            var energys = DBUserManager.Instance.dbUserVO.energy.Split(',');
                            // For energy "5,…" and a reward of 3, the first field becomes "8" and
                            // the others are kept.
                            energys[0] = (int.Parse(energys[0]) + rewards[2]).ToString();
                            DBUserManager.Instance.UpdateData(DBUserEnum.Energy, string.Join(",", energys));
                        } else {
                            DBGoodsManager.Instance.AddOrUpdate(rewards[1], rewards[2]);
                        }
                        // The "Get" popup shows the goods icon and amount, and WaitGet shows it
                        // for one second.
                        ImageDictionary[TransNameStrings[2]][TransNameStrings[2]][TransNameStrings[2]].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + goodsVo.icon);
                        TextDictionary[TransNameStrings[2]][TransNameStrings[2]][TransNameStrings[2]].text = rewards[2].ToString();
                        FrameRefreshManager.Instance.StartCoroutine(WaitGet());
                    }
                } else if (GoTaskVos[go].roleskillId > 0) {
                    var dbVo = DBUserManager.Instance.dbUserVO;
                    if (string.IsNullOrEmpty(dbVo.plus)) {
                        DBUserManager.Instance.UpdateData(DBUserEnum.Plus, "0," + GoTaskVos[go].roleskillId);
                    } else {
                        var roleSkillInts = dbVo.plus.Split(',').Select(x => int.Parse(x)).ToArray();
                        roleSkillInts[1] = GoTaskVos[go].roleskillId;
                        DBUserManager.Instance.UpdateData(DBUserEnum.Plus, string.Join(",", roleSkillInts.Select(x => x.ToString()).ToArray()));
                    }
                }
            }
            // The row slides out first. Cleanup runs in onComplete, so the row stays on screen and
            // cached until the tween ends.
            Tweeners[GoTaskVos[go].id.ToString()].Play();
            Tweeners[GoTaskVos[go].id.ToString()].onComplete = () => {
                Tweeners[GoTaskVos[go].id.ToString()].Kill();
                // result stays empty for a role-skill reward.
                ComUtils.Tips(panel, result);
                EventTriggerListener.Get(GoDictionary[TransNameStrings[2]][GoTaskVos[go].id.ToString()][TargetItemNameStrings[4]]).onClick = null;

                GoDictionary[TransNameStrings[2]].Remove(GoTaskVos[go].id.ToString());
                OnGameObjects.Remove(GoTaskVos[go].id.ToString());
                TextDictionary[TransNameStrings[2]].Remove(GoTaskVos[go].id.ToString());
                ImageDictionary[TransNameStrings[2]].Remove(GoTaskVos[go].id.ToString());
                GoDictionary[TransNameStrings[2]].Remove(GoTaskVos[go].id.ToString());
                Sliders.Remove(GoTaskVos[go].id.ToString());
                
                SuccessTaskVos.Remove(GoTaskVos[go]);
                // Frees the type id, so the rebuild below can list the next target task of the
                // same type.
                StartTaskIdsInts.Remove(int.Parse(GoTaskVos[go].types.Split(',')[0]));
                UnityEngine.Object.Destroy(TaskItemGameObjects[GoTaskVos[go].id]);
                TaskItemGameObjects.Remove(GoTaskVos[go].id);
                // Removed last, because every line above looks the task up through GoTaskVos[go].
                GoTaskVos.Remove(go);
                ComUtils.SetTargetTask(18, 1, false);
                // Rebuilds the target panel without the claimed row.
                SetTragetInfo();
            };
            
        }

        /// <summary>
        /// The target panel's button switches to the score panel.
        /// </summary>
        private void OnTargetClick(GameObject go) {
            GoGameObjects[TransNameStrings[1]].SetActive(true);
            GoGameObjects[TransNameStrings[2]].SetActive(false);
        }

        /// <summary>
        /// The re-layout runs because the grid may have changed while its panel was hidden.
        /// </summary>
        private void OnScoreClick(GameObject go) {
            GoGameObjects[TransNameStrings[1]].SetActive(false);
            GoGameObjects[TransNameStrings[2]].SetActive(true);
            FrameRefreshManager.Instance.StartCoroutine(WaitEnabled());
        }

        /// <summary>
        /// Waits 0.2 s, plays the close tween for 0.3 s, then opens the cash shop if isCash is set
        /// and the coins shop otherwise, passing TASK_WINDOW.
        /// </summary>
        private IEnumerator WaitShop(bool isCash) {
            yield return new WaitForSeconds(0.2f);
            PlayAnim(false);
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.ShowWindow(isCash ? WindowsType.LB_ZUANSHI_WINDOW : WindowsType.LB_JINBI_WINDOW, WindowsType.TASK_WINDOW);
        }

        /// <summary>
        /// Shows the "Get" popup for one second.
        /// </summary>
        private IEnumerator WaitGet() {
            GoDictionary[TransNameStrings[2]][TransNameStrings[2]][TransNameStrings[2]].SetActive(true);
            yield return new WaitForSeconds(1f);
            GoDictionary[TransNameStrings[2]][TransNameStrings[2]][TransNameStrings[2]].SetActive(false);
        }

        /// <summary>
        /// 刷新成就任务
        /// </summary>
        private IEnumerator WaitScoreTask(IList<int> togglesIndex, IList<int> taskCount, float count) {
            // The button stays disabled during the animation, so no second purchase can start
            // before Show refreshes the state.
            SetScoreTaskGetAllClick(true);
            for (int i = 0; i < togglesIndex.Count; i++)
            {
                // The bar counts from the sub-goals assumed already done, taken as three minus the
                // rows left. With 3 sub-goals and 2 rows left the ticks read 2/3 and 3/3, with 1
                // left 3/3, with 3 left 1/3, 2/3 and 3/3.
                float slierValue = togglesIndex.Count < 3 ? togglesIndex.Count < 2 ? (i + 3) / count : (i + 2) / count : (i + 1) / count;
                Sliders[ScoreNameStrings[6]].value = slierValue;
                TextDictionary[TransNameStrings[1]][ScoreNameStrings[6]][ScoreNameStrings[6]].text = (int)(slierValue * 100) + "%";
                ToggleDictionary[TransNameStrings[1]][ScoreNameStrings[togglesIndex[i]]].isOn = true;
                // From() makes the marker shrink from five times its size down to normal.
                GoGameObjects[ScoreNameStrings[togglesIndex[i]]].transform.DOScale(new Vector3(5, 5, 5), 0.3f).From();
                string intro = TextDictionary[TransNameStrings[1]][ScoreNameStrings[togglesIndex[i]]]["Intro"].text;
                // Replaces the "(done/" part with the target count, so "(2/5)" becomes "(5/5)".
                // Intros without a count are left alone.
                if (intro.Contains('(')) {
                    int startInt = intro.IndexOf('(');
                    int endInt = intro.IndexOf('/');
                    TextDictionary[TransNameStrings[1]][ScoreNameStrings[togglesIndex[i]]]["Intro"].text = intro.Replace(intro.Substring(startInt, endInt - startInt + 1), "(" + taskCount[i] + "/");
                }
                yield return new WaitForSeconds(0.5f);
            }
            yield return new WaitForSeconds(0.2f);
            // Show refills both panels from the saved progress. _scoreTaskVo may now be the next
            // score task, whose multiplier and coeff are then scaled in before the button is
            // re-enabled.
            Show();
            if (_scoreTaskVo != null) {
                var roleSkillVo = RoleSkillConfig.Instance.GetRoleSkillById(_scoreTaskVo.roleskillId);
                if (roleSkillVo != null) {
                    TextDictionary[TransNameStrings[1]][ScoreNameStrings[4]][ScoreNameStrings[4]].text = "x" + (int)roleSkillVo.skill5;
                    TextDictionary[TransNameStrings[1]][ScoreNameStrings[4]][ScoreNameStrings[4]].transform.DOScale(new Vector3(5, 5, 5), 0.3f).From();
                }
                yield return new WaitForSeconds(0.5f);
                TextDictionary[TransNameStrings[1]][ScoreNameStrings[5]][ScoreNameStrings[5]].text = _scoreTaskVo.coeff.ToString();
                TextDictionary[TransNameStrings[1]][ScoreNameStrings[5]][ScoreNameStrings[5]].transform.DOScale(new Vector3(5, 5, 5), 0.3f).From();
                yield return new WaitForSeconds(0.3f);
                SetScoreTaskGetAllClick(false);
            }
        }

        /// <summary>
        /// Switches the layout group off for 0.1 s, so the grid is laid out again when it comes
        /// back on.
        /// </summary>
        private IEnumerator WaitEnabled() {
            GiGridLayoutGroups[TransNameStrings[2]].enabled = false;
            yield return new WaitForSeconds(0.1f);
            GiGridLayoutGroups[TransNameStrings[2]].enabled = true;
        }

        /// <summary>
        /// 动画等待函数
        /// </summary>
        private IEnumerator WaitAnim() {
            // Waits out the 0.3 s close tween before swapping this window for the home window.
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.TASK_WINDOW);
            WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW);
        }

        /// <summary>
        /// Forward grows the panel in from scale zero on Show. Backwards shrinks it away before the
        /// window closes.
        /// </summary>
        private void PlayAnim(bool isForward) {
            if (isForward) {
                Tweeners[viewName].PlayForward();
            } else {
                Tweeners[viewName].PlayBackwards();
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        private void OnCloseClick(GameObject go) {
            // Plays the close tween, then WaitAnim hides the window once the tween has had time to
            // finish.
            PlayAnim(false);
            FrameRefreshManager.Instance.StartCoroutine(WaitAnim());
        }

        private void Tips(string tips) {
            // Places a pooled "MessagePanel" under this panel and writes the text into its first
            // Text child.
            var hudPrefab = PoolManager.Instance.GetHUDPrefab("MessagePanel");
            hudPrefab.transform.SetParent(panel, false);
            hudPrefab.transform.GetComponentInChildren<Text>().text = tips;
        }
    }
}
