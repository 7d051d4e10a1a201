/*
 * Runs the in-game HUD window: it shows score, coins, life stars, distance prompts, a checkpoint
 * progress slider, four item slots with buy or use states, a timed purchase prompt for the fourth
 * item and task-completion popups. Init caches UI parts by child name into dictionaries keyed by
 * NameStrings and ItemStrings entries and registers callbacks on ComUtils, FightDelegate and the
 * frame updater. Show either resumes a paused run or sets up a new one. OnUpdate then refreshes
 * text, counts down cooldowns and drains queued task popups every frame. Item clicks store a
 * pending request and raise RunPUSkill. IsUseSkill and GetTimerStart later complete that request
 * using the flags the click left behind.
 */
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

namespace MiniGame.Windows
{
    public class GameStartWindowView:BasicWindow
    {
        /// <summary>
        /// Child names looked up under the panel; InitTransform and the rest of the class index
        /// this array by position, so reordering entries changes which object each index refers to.
        /// </summary>
        private readonly string[] NameStrings = new[] { "Stars", "Score", "Gold", "StopButton", "Goods", "Distance", "Skill", "PromptBuy", "Top", "Bottom", "TaskItems", "CheckPoint" };
        /// <summary>
        /// Life star children; SetStar sorts the found stars by these names, so Star1 is lit first.
        /// </summary>
        private readonly string[] StarStrings = new[] { "Star1", "Star2", "Star3", "Star4", "Star5" };
        private readonly string[] ItemStrings = new[]{ "Item1", "Item2", "Item3", "Item4" };

        /// <summary>
        /// Filled once in Init with the panel children whose names match NameStrings; only consumed
        /// by InitTransform.
        /// </summary>
        private readonly List<Transform> Transforms = new List<Transform>();
        private readonly List<Transform> StarTransforms = new List<Transform>();
        /// <summary>
        /// The four item slots in ItemStrings order; slot ItemN maps to GoodsVos[N-1] and
        /// _dbGoodsVos[N-1].
        /// </summary>
        private readonly List<Transform> ItemTransforms = new List<Transform>();
        /// <summary>
        /// Objects that receive click handlers, keyed by child name; Dispose clears every handler
        /// registered here.
        /// </summary>
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Objects shown or hidden by name, including the stars, the AddScore label and the prompt
        /// panels.
        /// </summary>
        private readonly Dictionary<string, GameObject> GoGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Slide tweens keyed by child name; they are created paused with auto-kill off, so they
        /// can be replayed many times and must be killed in Dispose.
        /// </summary>
        private readonly Dictionary<string,Tweener> Tweeners = new Dictionary<string, Tweener>();
        private readonly Dictionary<string, UnityEngine.UI.Slider> _sliders = new Dictionary<string, UnityEngine.UI.Slider>();
        /// <summary>
        /// Two-level lookup: outer key is a child name (a NameStrings or ItemStrings entry), inner
        /// key is a role such as Icon, Blank or Buy.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, UnityEngine.UI.Image>> ImageDictionary = new Dictionary<string, Dictionary<string, UnityEngine.UI.Image>>();
        private readonly Dictionary<string, Dictionary<string, UnityEngine.UI.Text>> TextDictionary = new Dictionary<string, Dictionary<string, UnityEngine.UI.Text>>();
        private readonly Dictionary<string, Dictionary<string, GameObject>> GoDictionary = new Dictionary<string, Dictionary<string, GameObject>>(); 
        /// <summary>
        /// Holds the TaskItems parent under which InitTaskItem attaches the pooled task popups.
        /// </summary>
        private readonly Dictionary<string, Transform> TaskItemtTransforms = new Dictionary<string, Transform>();
        /// <summary>
        /// Config records for goods ids 8, 3, 5 and 2 in slot order; InitDbUserVo loads the
        /// player's stock for the same ids in the same order.
        /// </summary>
        private readonly List<VO.GoodsVO> GoodsVos = new List<VO.GoodsVO>(); 
        /// <summary>
        /// Queue of task popups waiting to be shown: task type, then coeff, then task type id,
        /// mapped to the intro text with an x placeholder.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, Dictionary<int, string>>> TaskIntroDictionary=new Dictionary<int, Dictionary<int, Dictionary<int, string>>>();
        /// <summary>
        /// Progress counts parallel to TaskIntroDictionary; InitTaskItem substitutes them into the
        /// intro text and then removes both entries.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, Dictionary<int, int>>> TaskCountDictionary=new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
        /// <summary>
        /// Task ids already shown during this window's lifetime; CheckSuccessShowTask checks it so
        /// the same id is not queued twice.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, List<int>>> TaskIdsDictionary = new Dictionary<int, Dictionary<int, List<int>>>();

        /// <summary>
        /// Set by SetData; -10 and 0 make Show take the resume path, while -1 (also used for null
        /// data) and any other value make it do a full setup.
        /// </summary>
        private int _wndType = -1;
        /// <summary>
        /// Pending request from a slot click: whether it was a purchase, which slot object was
        /// clicked and its zero-based index; IsUseSkill reads and then resets all three.
        /// </summary>
        private bool _isBuySkill;
        private string _goName=string.Empty;
        private int _skillIndex = -1;
        private ExtentRewardVo _extentRewardVo;
        private PromptExtentVo[] _promptExtentVos;
        private PromptExtentVo _promptExtentVo;
        private readonly List<DBGoodsVO> _dbGoodsVos = new List<DBGoodsVO>(); 
        private DBUserVO _dbUserVo;
        private DBRoleVO _dbRoleVo;
        /// <summary>
        /// Length in seconds of both the purchase prompt countdown and the use-prompt fill
        /// animation.
        /// </summary>
        private float _skillBuyAnduseTimer = 3;
        /// <summary>
        /// Remaining seconds of the purchase prompt; OnUpdate shows it as whole seconds and hides
        /// the prompt when it reaches 0.
        /// </summary>
        private float _skill1BuyTime;
        private float _skill1UseTime;
        /// <summary>
        /// Each skillNTime counts down to zero while skillNTimer keeps the full duration, so their
        /// ratio drives the slot's cooldown fill.
        /// </summary>
        private float _skill1Time;
        private float _skill1Timer;
        /// <summary>
        /// Set by a click and consumed by GetTimerStart to know which slot's cooldown to start.
        /// </summary>
        private bool _isStartSkill1Timer;
        private float _skill2Timer;
        private float _skill2Time;
        private bool _isStartSkill2Timer;
        private float _skill4Timer;
        private float _skill4Time;
        private bool _isStartSkill4Timer;
        private float _skill7Timer;
        private float _skill7Time;
        private bool _isStartSkill7Timer;

        public override int layer
        {
            get { return 2; }
        }

        public override string viewName
        {
            get { return "GameStartWindow"; }
        }

        /// <summary>
        /// Callbacks are registered before base.Init, and child lookup runs after it; the prompt
        /// thresholds are sorted by extent ascending, so index 0 is the nearest distance prompt.
        /// The four GoodsVos entries must stay in the same id order as InitDbUserVo, because both
        /// lists are indexed by slot.
        /// </summary>
        public override void Init()
        {
            ComUtils.CheckTask = CheckSuccessShowTask;
            ComUtils.CheckSkill = SetSkillData;
            FightDelegate.Instance.AddUGoods(CheckGoodsTask);
            FightDelegate.Instance.AddSkillTime(GetTimerStart);
            FightDelegate.Instance.AddUSkill(IsUseSkill);
            _promptExtentVos = PromptExtentconfig.Instance.GetPromptExtentVos;
            if (_promptExtentVos != null && _promptExtentVos.Any())
            {
                _promptExtentVos = _promptExtentVos.OrderBy(x => x.extent).ToArray();
            }
            base.Init();
            ComUtils.GetTransformInChild(panel, NameStrings, Transforms);
            FrameRefreshManager.Instance.AddUpdate(OnUpdate);
            GoodsVos.Add(GoodsConfig.Instance.GetGoodsVOById(8));
            GoodsVos.Add(GoodsConfig.Instance.GetGoodsVOById(3));
            GoodsVos.Add(GoodsConfig.Instance.GetGoodsVOById(5));
            GoodsVos.Add(GoodsConfig.Instance.GetGoodsVOById(2));
            InitTransform();
            InitGoods();
            InitStar();
        }

        /// <summary>
        /// Null data is stored as -1, which makes the next Show take the full setup path; non-null
        /// data must be a boxed int or the cast throws.
        /// </summary>
        public override void SetData(object obj)
        {
            base.SetData(obj);
            if (obj == null)
            {
                _wndType = -1;
                return;
            }
            _wndType = (int)obj;
        }

        /// <summary>
        /// Cooldown start flags are cleared first so a click from before the window was hidden
        /// cannot start a timer later. On the resume path (-10 or 0) the game is unpaused, stock is
        /// reloaded and the slots are redrawn. Item4 is skipped once UseSkillCount reaches 5.
        /// _wndType is then reset so a later Show does a full setup unless SetData supplies a value
        /// again.
        /// </summary>
        public override void Show()
        {
            _isStartSkill7Timer = _isStartSkill2Timer = _isStartSkill4Timer = _isStartSkill1Timer = false;
            base.Show();
            switch (_wndType)
            {
                case -10:
                case 0:
                    StopGame(false);
                    InitDbUserVo();
                    for (var i = 0; i < GoodsVos.Count; i++)
                    {
                        if(ComUtils.UseSkillCount>=5 &&i>=GoodsVos.Count-1)continue;
                        SetIndexGoodsData(i + 1);
                    }
                    _wndType = -1;
                    return;
            }
            ComUtils.IsGameStop = false;
            // User and role records are read before the setters below, because SetSkillData reads
            // _dbUserVo.guide and SetStar needs _dbRoleVo.
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            _dbRoleVo = DBRoleManager.Instance.GetDBRoleVOById(ResultManager.Instance.roleid);
            InitDbUserVo();
            SetTime();
            SetGoodsData();
            SetSkillData();
            // SetStar(true) lights stars from the role record and seeds ResultManager.life from
            // it; later frames call SetStar(false) to follow the running life count.
            SetStar(true);
            // Distance rewards restart from record id 1 and prompts restart from the nearest
            // threshold on every full setup.
            _extentRewardVo = ExtentRewardConfig.Instance.GetByIdExtentRewardVo(1);
            if (_promptExtentVos != null && _promptExtentVos.Any())
            {
                _promptExtentVo = _promptExtentVos[0];
            }
            AddSetScore();
            SetInfoData();
            SetCheckPointData();
            // Reversing and then forwarding the same tweens leaves them playing forward, so the
            // HUD pieces slide in from their offset positions.
            PlayAnim(false);
            PlayAnim(true);
        }

        /// <summary>
        /// Every callback registered in Init is removed here; tweens are killed explicitly because
        /// SetAutoKill(false) keeps them alive after they complete.
        /// </summary>
        public override void Dispose()
        {
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
            FightDelegate.Instance.RemoveUGoods(CheckGoodsTask);
            FightDelegate.Instance.RemoveSkillTime(GetTimerStart);
            FightDelegate.Instance.RemoveUSkill(IsUseSkill);
            foreach (var go in OnGameObjects.Values)
            {
                EventTriggerListener.Get(go).onClick = null;
            }
            foreach (var tweener in Tweeners.Values)
            {
                tweener.Kill();
            }
            Transforms.Clear();
            StarTransforms.Clear();
            ItemTransforms.Clear();
            OnGameObjects.Clear();
            GoGameObjects.Clear();
            Tweeners.Clear();
            ImageDictionary.Clear();
            TextDictionary.Clear();
            GoDictionary.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Each child found in Init is matched by name and its parts are cached. Tweens use From(),
        /// so they animate from the given offset (for example a full screen height above) back to
        /// the position set in the scene, over 0.6 or 0.3 seconds.
        /// </summary>
        private void InitTransform()
        {
            if (!Transforms.Any()) return;
            for (int i = 0, length = Transforms.Count; i < length; i++)
            {
                // Stars group: also collects the five star children for InitStar.
                if (Transforms[i].name.Equals(NameStrings[0]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    ComUtils.GetTransformInChild(Transforms[i], StarStrings, StarTransforms);
                    Tweeners[Transforms[i].name] =
                        Transforms[i].DOLocalMoveY(AdaptationManager.realHigh, 0.6f).From();
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                }
                else if (Transforms[i].name.Equals(NameStrings[1]) || Transforms[i].name.Equals(NameStrings[2]))
                {
                    Tweeners[Transforms[i].name] = Transforms[i].DOLocalMoveY(AdaptationManager.realWide, 0.6f).From();
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                    TextDictionary[Transforms[i].name] = new Dictionary<string, UnityEngine.UI.Text>
                    {
                        {
                            Transforms[i].name,
                            Transforms[i].FindChild("Text")
                                .GetComponent<UnityEngine.UI.Text>()
                        }
                    };
                    if (Transforms[i].name.Equals(NameStrings[1]))
                    {
                        TextDictionary[Transforms[i].name].Add("AddScore",
                            Transforms[i].FindChild("AddScore").GetComponent<UnityEngine.UI.Text>());
                        GoGameObjects["AddScore"] = Transforms[i].FindChild("AddScore").gameObject;
                    }
                }
                else if (Transforms[i].name.Equals(NameStrings[3]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnStopGameClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    Tweeners[Transforms[i].name] =
                        Transforms[i].DOLocalMoveY(AdaptationManager.realHigh, 0.6f).From();
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                }
                else if (Transforms[i].name.Equals(NameStrings[4]))
                {
                    // Goods bar: collects the four ItemN slots for InitGoods and slides in from
                    // the side.
                    ComUtils.GetTransformInChild(Transforms[i], ItemStrings, ItemTransforms);
                    Tweeners[Transforms[i].name] =
                        Transforms[i].DOLocalMoveX(AdaptationManager.realWide, 0.6f).From();
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                }
                else if (Transforms[i].name.Equals(NameStrings[5]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    TextDictionary[Transforms[i].name] = new Dictionary<string, UnityEngine.UI.Text>
                {
                    {
                        Transforms[i].name,
                        Transforms[i].FindChild("Text")
                            .GetComponent<UnityEngine.UI.Text>()
                    }
                };
                    Tweeners[Transforms[i].name] =
                        Transforms[i].DOLocalMoveY(Transforms[i].localPosition.y + 200, 0.3f).From();
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                }
                else if (Transforms[i].name.Equals(NameStrings[6]))
                {
                    // Skill use prompt: registered as both a visible object and a click target
                    // under the same name.
                    GoGameObjects[Transforms[i].name] = OnGameObjects[Transforms[i].name] =
                        Transforms[i].gameObject;
                    ImageDictionary[Transforms[i].name] = new Dictionary<string, UnityEngine.UI.Image>
                    {
                        {
                            "Icon",
                            Transforms[i].FindChild("Icon")
                                .GetComponent<UnityEngine.UI.Image>()
                        },
                        {
                            "Blank",
                            Transforms[i].FindChild("Blank")
                                .GetComponent<UnityEngine.UI.Image>()
                        }
                    };
                    TextDictionary[Transforms[i].name] = new Dictionary<string, UnityEngine.UI.Text>
                    {
                        {
                            Transforms[i].name,
                            Transforms[i].FindChild("Text")
                                .GetComponent<UnityEngine.UI.Text>()
                        }
                    };
                    Tweeners[Transforms[i].name] = Transforms[i].DOLocalMoveX(-AdaptationManager.realWide, 0.3f).From();
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                }
                else if (Transforms[i].name.Equals(NameStrings[7]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    OnGameObjects[Transforms[i].name] = Transforms[i].FindChild("Buy").gameObject;
                    ImageDictionary[Transforms[i].name] = new Dictionary<string, UnityEngine.UI.Image>
                    {
                        {
                            "Icon",
                            Transforms[i].FindChild("Icon")
                                .GetComponent<UnityEngine.UI.Image>()
                        },
                        {
                            "Buy",
                            Transforms[i].FindChild("Buy/CashIcon")
                                .GetComponent<UnityEngine.UI.Image>()
                        }
                    };
                    TextDictionary[Transforms[i].name] = new Dictionary<string, UnityEngine.UI.Text>
                    {
                        {
                            "Name",
                            Transforms[i].FindChild("Name")
                                .GetComponent<UnityEngine.UI.Text>()
                        },
                        {
                            "Time",
                            Transforms[i].FindChild("Time")
                                .GetComponent<UnityEngine.UI.Text>()
                        },
                        {
                            "Buy",
                            Transforms[i].FindChild("Buy/Value")
                                .GetComponent<UnityEngine.UI.Text>()
                        }
                    };
                    Tweeners[Transforms[i].name] = Transforms[i].DOLocalMoveY(-AdaptationManager.realHigh, 0.3f).From();
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                }
                else if (Transforms[i].name.Equals(NameStrings[8]))
                {
                    Top(Transforms[i]);
                }
                else if (Transforms[i].name.Equals(NameStrings[9]))
                {
                    Bottom(Transforms[i]);
                }
                else if (Transforms[i].name.Equals(NameStrings[10]))
                {
                    TaskItemtTransforms[Transforms[i].name] = Transforms[i];
                }
                else if (Transforms[i].name.Equals(NameStrings[11]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    _sliders[Transforms[i].name] = Transforms[i].FindChild("Slider").GetComponent<UnityEngine.UI.Slider>();
                }
            }
        }

        /// <summary>
        /// Caches the buy view, use view and cooldown overlay of every item slot, then hides all of
        /// them; SetIndexGoodsData later shows one of the two views per slot.
        /// </summary>
        private void InitGoods()
        {
            if (!ItemTransforms.Any()) return;
            for (int i = 0, length = ItemTransforms.Count; i < length; i++)
            {
                ImageDictionary[ItemTransforms[i].name] = new Dictionary<string, UnityEngine.UI.Image>
                {
                    {
                        "GoodsIcon",
                        ItemTransforms[i].FindChild("Buy/GoodsIcon")
                            .GetComponent<UnityEngine.UI.Image>()
                    },
                    {
                        "CostIcon",
                        ItemTransforms[i].FindChild("Buy/CostIcon")
                            .GetComponent<UnityEngine.UI.Image>()
                    },
                    {
                        "Icon",
                        ItemTransforms[i].FindChild("Use/Icon")
                            .GetComponent<UnityEngine.UI.Image>()
                    },
                    {
                        "Blank",
                        ItemTransforms[i].FindChild("Use/Blank")
                        .GetComponent<UnityEngine.UI.Image>()
                    }
                };
                TextDictionary[ItemTransforms[i].name] = new Dictionary<string, UnityEngine.UI.Text>
                {
                    {
                        "GoodsNum",
                        ItemTransforms[i].FindChild("Buy/GoodsNum")
                            .GetComponent<UnityEngine.UI.Text>()
                    },
                    {
                        "Price",
                        ItemTransforms[i].FindChild("Buy/Price")
                            .GetComponent<UnityEngine.UI.Text>()
                    },
                    {
                        "Num",
                        ItemTransforms[i].FindChild("Use/Num")
                            .GetComponent<UnityEngine.UI.Text>()
                    }
                };
                GoDictionary[ItemTransforms[i].name] = new Dictionary<string, GameObject>
                {
                    {"Buy", ItemTransforms[i].FindChild("Buy").gameObject},
                    {"Use", ItemTransforms[i].FindChild("Use").gameObject},
                    { "Blank", ItemTransforms[i].FindChild("Use/Blank").gameObject}
                };
                OnGameObjects[ItemTransforms[i].name] =
                    ItemTransforms[i].gameObject;
                GoDictionary[ItemTransforms[i].name]["Blank"].SetActive(false);
            }
            // Second pass addresses the slots through ItemStrings by position, so it expects
            // GoDictionary entries named Item1 to ItemN.
            for (int i = 0, length = GoDictionary.Count; i < length; i++)
            {
                GoDictionary[ItemStrings[i]]["Buy"].SetActive(false);
                GoDictionary[ItemStrings[i]]["Use"].SetActive(false);
            }
        }

        private void InitStar()
        {
            if (!StarTransforms.Any()) return;
            for (int i = 0, length = StarTransforms.Count; i < length; i++)
            {
                GoGameObjects[StarTransforms[i].name] = StarTransforms[i].gameObject;
            }
        }

        /// <summary>
        /// Reloads the player's stock records for goods 8, 3, 5 and 2 into slot order; an entry can
        /// be null when the player has no record, which SetIndexGoodsData treats as zero stock.
        /// </summary>
        private void InitDbUserVo()
        {
            _dbGoodsVos.Clear();
            _dbGoodsVos.Add(DBGoodsManager.Instance.GetDBGoodsVOById(8));
            _dbGoodsVos.Add(DBGoodsManager.Instance.GetDBGoodsVOById(3));
            _dbGoodsVos.Add(DBGoodsManager.Instance.GetDBGoodsVOById(5));
            _dbGoodsVos.Add(DBGoodsManager.Instance.GetDBGoodsVOById(2));
        }

        /// <summary>
        /// Drains the popup queue every frame. Each queued task spawns a pooled popup stacked at y
        /// = 160 - index*160 (first at 160, second at 0, third at -160) and slides to x 500. The
        /// title is picked by whether the coeff key is 1, and the count replaces the x placeholder
        /// in the intro. Ids are recorded and removed only after the loops, because removing from a
        /// dictionary while enumerating it throws.
        /// </summary>
        private void InitTaskItem()
        {
            if (!TaskIntroDictionary.Any() || !TaskCountDictionary.Any()) return;
            var index = 0;
            var taskDictionary = new Dictionary<int, Dictionary<int, List<int>>>();
            foreach (var item in TaskIntroDictionary)
            {
                foreach (var subItem in item.Value)
                {
                    foreach (var it in subItem.Value)
                    {
                        var tweenGo = PoolManager.Instance.GetHUDPrefab("GameStartTaskItem");
                        tweenGo.transform.SetParent(TaskItemtTransforms[NameStrings[10]], false);
                        tweenGo.transform.localPosition = new Vector3(0, 160 - index * 160, 0);
                        tweenGo.transform.DOLocalMoveX(500, 0.3f);
                        tweenGo.transform.FindChild("Title").GetComponent<UnityEngine.UI.Text>().text=subItem.Key!=1?"成就任务":"目标任务";
                        tweenGo.transform.FindChild("Name").GetComponent<UnityEngine.UI.Text>().text = it.Value.Replace("x", TaskCountDictionary[item.Key][subItem.Key][it.Key].ToString());
                        if (!TaskIdsDictionary.ContainsKey(item.Key))
                        {
                            TaskIdsDictionary[item.Key]= new Dictionary<int, List<int>>();
                        }
                        if (!TaskIdsDictionary[item.Key].ContainsKey(subItem.Key))
                        {
                            TaskIdsDictionary[item.Key][subItem.Key] = new List<int>();
                        }
                        // Recorded permanently so CheckSuccessShowTask will not queue this id
                        // again while the window exists.
                        TaskIdsDictionary[item.Key][subItem.Key].Add(it.Key);
                        if (!taskDictionary.ContainsKey(item.Key))
                        {
                            taskDictionary[item.Key] = new Dictionary<int, List<int>>();
                        }
                        if (!taskDictionary[item.Key].ContainsKey(subItem.Key))
                        {
                            taskDictionary[item.Key][subItem.Key] = new List<int>();
                        }
                        taskDictionary[item.Key][subItem.Key].Add(it.Key);
                        index++;
                    }
                }
            }
            if(!taskDictionary.Any())return;
            foreach (var item in taskDictionary)
            {
                foreach (var subItem in item.Value)
                {
                    for (int i = 0, length = subItem.Value.Count; i < length; i++)
                    {
                        TaskIntroDictionary[item.Key][subItem.Key].Remove(subItem.Value[i]);
                        TaskCountDictionary[item.Key][subItem.Key].Remove(subItem.Value[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Skipped entirely while paused, so all countdowns freeze with the game. Frame time is
        /// subtracted from each timer, and a timer that crosses zero redraws its slot from stock.
        /// Slot to timer mapping: Item1 uses skill7, Item2 skill2, Item3 skill4 and Item4 skill1.
        /// </summary>
        private void OnUpdate()
        {
            if (ComUtils.IsGameStop) return;
            SetInfoData();
            // Use prompt fill grows from 0 to 1 over 3 seconds; for example 1.5 seconds left gives
            // 1 - 1.5/3 = 0.5, and at 1 the prompt hides. This branch takes precedence over the
            // purchase countdown.
            if (_skill1UseTime > 0)
            {
                _skill1UseTime -= Time.deltaTime;
                var scale = 1 - _skill1UseTime / _skillBuyAnduseTimer;
                ImageDictionary[NameStrings[6]]["Blank"].fillAmount = scale;
                if (scale >= 1)
                {
                    GoGameObjects[NameStrings[6]].SetActive(false);
                }
            }
            else if (_skill1BuyTime > 0)
            {
                _skill1BuyTime -= Time.deltaTime;
                // Truncated to whole seconds and zero-padded, so 2.7 seconds left shows as 00 :
                // 02; at 0 the prompt hides and slot 4 falls back to its normal buy or use view.
                var value = (int) _skill1BuyTime;
                TextDictionary[NameStrings[7]]["Time"].text = value <= 9 ? "00 : 0" + value : "00 : " + value;
                if(value <= 0)
                {
                    GoGameObjects[NameStrings[7]].SetActive(false);
                    SetIndexGoodsData(4);
                    _skill1BuyTime = 0;
                }
            }

            if (_skill1Time > 0)
            {
                _skill1Time -= Time.deltaTime;
                // Cooldown overlay empties as time runs out; with a 10 second skill and 2.5
                // seconds left the fill is 0.25.
                var scale = _skill1Time / _skill1Timer;
                ImageDictionary[ItemStrings[3]]["Blank"].fillAmount = scale;
                if (scale <= 0)
                {
                    SetBlankActive(ItemStrings[3], false);
                    // Once the fourth item has been used 5 times its slot is hidden and made
                    // unclickable instead of being redrawn.
                    if (ComUtils.UseSkillCount >= 5)
                    {
                        GoDictionary[ItemStrings[3]]["Buy"].SetActive(false);
                        GoDictionary[ItemStrings[3]]["Use"].SetActive(false);
                        EventTriggerListener.Get(OnGameObjects[ItemStrings[3]]).onClick = null;
                    }
                    else
                    {
                        SetIndexGoodsData(4);
                    }
                }
            }

            if (_skill2Time > 0)
            {
                _skill2Time -= Time.deltaTime;
                var scale = _skill2Time / _skill2Timer;
                ImageDictionary[ItemStrings[1]]["Blank"].fillAmount = scale;
                if (scale <= 0)
                {
                    SetBlankActive(ItemStrings[1], false);
                    SetIndexGoodsData(2);
                }
            }
            if (_skill4Time > 0)
            {
                _skill4Time -= Time.deltaTime;
                var scale = _skill4Time / _skill4Timer;
                ImageDictionary[ItemStrings[2]]["Blank"].fillAmount = scale;
                if (scale <= 0)
                {
                    SetBlankActive(ItemStrings[2], false);
                    SetIndexGoodsData(3);
                }
            }
            if (_skill7Time > 0)
            {
                _skill7Time -= Time.deltaTime;
                var scale = _skill7Time / _skill7Timer;
                ImageDictionary[ItemStrings[0]]["Blank"].fillAmount = scale;
                if (scale <= 0)
                {
                    SetBlankActive(ItemStrings[0], false);
                    GoDictionary[ItemStrings[0]]["Blank"].SetActive(false);
                    SetIndexGoodsData(1);
                }
            }
            // Death handling: when life is 0 or below, the pause button and every slot lose their
            // click handlers, and this repeats each frame while that holds.
            InitTaskItem();
            if (ResultManager.Instance.life > 0) return;
            EventTriggerListener.Get(OnGameObjects[NameStrings[3]]).onClick = null;
            for (var i = 0; i < ItemStrings.Length; i++)
            {
                EventTriggerListener.Get(OnGameObjects[ItemStrings[i]]).onClick = null;
            }
        }
        
        /// <summary>
        /// Raised through FightDelegate when a skill's duration starts; it starts the cooldown for
        /// the first pending flag in the order skill2, skill4, skill7, skill1, taking the duration
        /// from SkillTimeManager, and handles at most one slot per call.
        /// </summary>
        private void GetTimerStart()
        {
            if (_isStartSkill2Timer)
            {
                _skill2Time =_skill2Timer= SkillTimeManager.Instance.skill2;
                GoDictionary[ItemStrings[1]]["Blank"].SetActive(true);
                ImageDictionary[ItemStrings[1]]["Blank"].fillAmount = 1;
                _isStartSkill2Timer = false;
            }
            else if (_isStartSkill4Timer)
            {
                _skill4Time = _skill4Timer= SkillTimeManager.Instance.skill4;
                GoDictionary[ItemStrings[2]]["Blank"].SetActive(true);
                ImageDictionary[ItemStrings[2]]["Blank"].fillAmount = 1;
                _isStartSkill4Timer = false;
            }
            else if (_isStartSkill7Timer)
            {
                _skill7Time = _skill7Timer= SkillTimeManager.Instance.skill7;
                GoDictionary[ItemStrings[0]]["Blank"].SetActive(true);
                ImageDictionary[ItemStrings[0]]["Blank"].fillAmount = 1;
                _isStartSkill7Timer = false;
            }
            else if (_isStartSkill1Timer)
            {
                _skill1Time =_skill1Timer= SkillTimeManager.Instance.skill1;
                GoDictionary[ItemStrings[3]]["Blank"].SetActive(true);
                ImageDictionary[ItemStrings[3]]["Blank"].fillAmount = 1;
                _isStartSkill1Timer = false;
            }
        }

        /// <summary>
        /// Shows a score multiplier taken from the role skill of the received task with the highest
        /// taskId, for example skill5 of 1.5 shows as x1; in each other case (no tasks, none
        /// received, no role skill, or skill5 at or below 0) the label is hidden.
        /// </summary>
        private void AddSetScore()
        {
            var dbTaskVos = DBTaskManager.Instance.GetAllDbTaskVos;
            if (dbTaskVos == null || !dbTaskVos.Any())
            {
                GoGameObjects["AddScore"].SetActive(false);
                return;
            }
            var receivedTasks = dbTaskVos.Where(x => x.isReceive);
            // Reuses the sequence as an array when it already is one, so the filter is not
            // enumerated twice.
            var receivedTaskVos = receivedTasks as DBTaskVO[] ?? receivedTasks.ToArray();
            if (!receivedTaskVos.Any())
            {
                GoGameObjects["AddScore"].SetActive(false);
                return;
            }
            var taskVo = receivedTaskVos.OrderByDescending(x => x.taskId).First();
            var taskConfigVo = TaskConfig.Instance.GetByIdTaskVos(taskVo.taskId);
            if (taskConfigVo.roleskillId <= 0)
            {
                GoGameObjects["AddScore"].SetActive(false);
                return;
            }
            var roleSkillVo =RoleSkillConfig.Instance.GetRoleSkillById(taskConfigVo.roleskillId);
            if (roleSkillVo == null || roleSkillVo.skill5 <= 0)
            {
                GoGameObjects["AddScore"].SetActive(false);
                return;
            }
            TextDictionary[NameStrings[1]]["AddScore"].text ="x"+ (int) roleSkillVo.skill5;
            GoGameObjects["AddScore"].SetActive(true);
        }

        /// <summary>
        /// Only after a resurrection: every countdown is zeroed and every cooldown overlay hidden,
        /// so slots start clean when the run continues.
        /// </summary>
        private void SetTime()
        {
            if(!ComUtils.IsResurgence)return;
            _skill1BuyTime = _skill1Time = _skill2Time = _skill4Time = _skill7Time = 0;
            for (var i = 0; i < ItemStrings.Length; i++)
            {
                SetBlankActive(ItemStrings[i], false);
            }
        }

        private void SetBlankActive(string name, bool active)
        {
            GoDictionary[name]["Blank"].SetActive(active);
        }

        /// <summary>
        /// Star objects are found by key in GoGameObjects and sorted by name, so Star1 comes first.
        /// All stars are hidden and then the first N are lit: N is the role's life on a first call,
        /// or ResultManager.life afterwards, capped at the number of stars. For example life 3
        /// lights Star1 to Star3. The pause click is rebound at the end, but not when the capped
        /// loop returns early.
        /// </summary>
        private void SetStar(bool isFirst=true)
        {
            var starGos = GoGameObjects.Where(x => StarStrings.Contains(x.Key)).OrderBy(o => o.Key).ToArray();
            if(!starGos.Any())return;
            if(_dbRoleVo==null)return;
            for (int i = 0, length = starGos.Length; i < length; i++)
            {
                starGos[i].Value.SetActive(false);
            }
            if (isFirst)
            {
                for (int i = 0, length = _dbRoleVo.life; i < length; i++)
                {
                    starGos[i].Value.SetActive(true);
                }
                ResultManager.Instance.life = _dbRoleVo.life;
            }
            else
            {
                for (int i = 0, length = ResultManager.Instance.life; i < length; i++)
                {
                    if (i >= starGos.Length) return;
                    starGos[i].Value.SetActive(true);
                }
            }
            EventTriggerListener.Get(OnGameObjects[NameStrings[3]]).onClick = OnStopGameClick;
        }

        /// <summary>
        /// Returns while any cooldown runs so the slot views are not overwritten mid-cooldown; each
        /// timer redraws its own slot when it ends.
        /// </summary>
        private void SetGoodsData()
        {
            if (_skill1Time > 0 || _skill2Time > 0 || _skill4Time > 0 || _skill7Time > 0)
                return;
            if (GoodsVos == null || !GoodsVos.Any()) return;
            for (var i = 0; i < GoodsVos.Count; i++)
            {
                // With UseSkillCount at 5 or more the last slot (Item4) is left as it is.
                if(ComUtils.UseSkillCount >= 5 &&i>=GoodsVos.Count-1)continue;
                SetIndexGoodsData(i + 1);
            }
        }

        /// <summary>
        /// Index is 1-based: 2 means Item2, GoodsVos[1] and _dbGoodsVos[1]; values of 0 or below
        /// are ignored. A missing record or zero stock shows the buy view, otherwise the use view
        /// with the count.
        /// </summary>
        private void SetIndexGoodsData(int index)
        {
            if(index<=0)return;
            if (_dbGoodsVos[index - 1] == null || _dbGoodsVos[index - 1].number <= 0)
            {
                SetBuyGoodsData(ItemStrings[index - 1], GoodsVos[index - 1]);
            }
            else
            {
                SetUseGoodsData(ItemStrings[index - 1], GoodsVos[index - 1].icon, _dbGoodsVos[index - 1].number);
            }
        }

        /// <summary>
        /// The cost icon is the diamond icon for selltype 1 and the gold icon for any other value;
        /// a click on the slot goes to OnBuyGoodsClick.
        /// </summary>
        private void SetBuyGoodsData(string itemName, VO.GoodsVO goods)
        {
            GoDictionary[itemName]["Buy"].SetActive(true);
            GoDictionary[itemName]["Use"].SetActive(false);
            ImageDictionary[itemName]["GoodsIcon"].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + goods.icon);
            TextDictionary[itemName]["GoodsNum"].text = "x0";
            ImageDictionary[itemName]["CostIcon"].overrideSprite =
                PoolManager.Instance.GetSprite("Icon/" + (goods.selltype == 1 ? "diamond_icon" : "gold_icon"));
            TextDictionary[itemName]["Price"].text = goods.price.ToString();
            EventTriggerListener.Get(OnGameObjects[itemName]).onClick=OnBuyGoodsClick;
        }
        /// <summary>
        /// The use click is bound only when the count is positive, so callers passing 0 after a
        /// purchase leave the slot with no handler until its cooldown redraws it.
        /// </summary>
        private void SetUseGoodsData(string itemName, string icon, int number)
        {
            GoDictionary[itemName]["Buy"].SetActive(false);
            GoDictionary[itemName]["Use"].SetActive(true);
            ImageDictionary[itemName]["Icon"].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + icon);
            TextDictionary[itemName]["Num"].text = "x" + (number);
            if (number > 0)
            {
                EventTriggerListener.Get(OnGameObjects[itemName]).onClick = OnUseGoodsClick;
            }
        }

        /// <summary>
        /// Also called through ComUtils.CheckSkill. It does nothing during a resurrection or while
        /// the guide step is at or below GuideConfig's tstep. Otherwise it clears Item4 and either
        /// opens the purchase prompt (no stock) or shows the slot. It then unhooks itself, so the
        /// prompt is offered once per hook assignment.
        /// </summary>
        private void SetSkillData()
        {
            if (ComUtils.IsResurgence || _dbUserVo.guide <= GuideConfig.Instance.tstep)
                return;
            if (GoodsVos == null || !GoodsVos.Any())
            {
                GoGameObjects[NameStrings[6]].SetActive(false);
                GoGameObjects[NameStrings[7]].SetActive(false);
                return;
            }
            GoDictionary[ItemStrings[3]]["Buy"].SetActive(false);
            GoDictionary[ItemStrings[3]]["Use"].SetActive(false);
            if (_dbGoodsVos[3] == null || _dbGoodsVos[3].number <= 0)
            {
                SetBuySkillData(NameStrings[7], GoodsVos[3]);
            }
            else
            {
                SetIndexGoodsData(4);
            }
            ComUtils.CheckSkill = null;
        }

        /// <summary>
        /// Opens the purchase prompt for the fourth goods entry and starts its 3-second countdown;
        /// OnUpdate closes it when the countdown ends.
        /// </summary>
        private void SetBuySkillData(string itemName, VO.GoodsVO goodsVo)
        {
            GoGameObjects[NameStrings[6]].SetActive(false);
            GoGameObjects[NameStrings[7]].SetActive(true);
            TextDictionary[itemName]["Name"].text = goodsVo.goodsname;
            ImageDictionary[itemName]["Icon"].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + goodsVo.icon);
            ImageDictionary[itemName]["Buy"].overrideSprite =
                PoolManager.Instance.GetSprite(goodsVo.selltype == 1 ? "diamond_icon" : "gold_icon");
            TextDictionary[itemName]["Buy"].text = goodsVo.price.ToString();
            EventTriggerListener.Get(OnGameObjects[NameStrings[7]]).onClick=OnBuySkillClick;
            _skill1BuyTime = _skillBuyAnduseTimer;
            Tweeners[NameStrings[7]].PlayBackwards();
            Tweeners[NameStrings[7]].PlayForward();
        }
        /// <summary>
        /// Opens the use prompt and starts its 3-second fill, which OnUpdate advances until the
        /// prompt hides.
        /// </summary>
        private void SetUseSkilData(string itemName, string icon, int number)
        {
            GoGameObjects[NameStrings[6]].SetActive(true);
            GoGameObjects[NameStrings[7]].SetActive(false);
            ImageDictionary[itemName]["Icon"].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + icon);
            TextDictionary[itemName][itemName].text = "x" + (number);
            EventTriggerListener.Get(OnGameObjects[NameStrings[6]]).onClick =OnUseSkillClick;
            _skill1UseTime = _skillBuyAnduseTimer;
            Tweeners[NameStrings[6]].PlayBackwards();
            Tweeners[NameStrings[6]].PlayForward();
        }

        /// <summary>
        /// Runs once in Show and then every frame from OnUpdate. Labels are refreshed before the
        /// early return, so score and coins stay current even while dead or resurrecting; only
        /// distance rewards and prompts are skipped then.
        /// </summary>
        private void SetInfoData()
        {
            if (ResultManager.Instance.model == ModeType.CHECKPOINT)
            {
                // Slider value is the share of distance covered, for example 300 of 1200 gives
                // 0.25.
                _sliders[NameStrings[11]].value = ResultManager.Instance.extent/ResultManager.Instance.allExtent;
            }
            TextDictionary[NameStrings[1]][NameStrings[1]].text =ResultManager.Instance.bscore.ToString();
            TextDictionary[NameStrings[2]][NameStrings[2]].text = ResultManager.Instance.bcoins.ToString();
            if (ResultManager.Instance.life >= 0)
            {
                SetStar(false);
            }
            if ( ComUtils.IsResurgence || ComUtils.IsDie)
            {
                return;
            }
            CheckExtentReward();
            ChekPromptExtent();
        }
        private void SetCheckPointData()
        {
            GoGameObjects[NameStrings[11]].SetActive(ResultManager.Instance.model==ModeType.CHECKPOINT);
        }

        /// <summary>
        /// Hooked to ComUtils.CheckTask and only acts on score tasks. types and progress are '#'
        /// separated segments of "id,count"; a segment qualifies when its progress id equals both
        /// taskId and the configured id and its count reaches the configured count. For example
        /// types "3,10#4,5", progress "3,12#4,2" and taskId 3 qualify segment 0 only.
        /// </summary>
        private void CheckSuccessShowTask(int taskType, int taskId)
        {
            if (taskType != TaskEnum.Score) return;
            var scoreTask = ComUtils.GetScoreTask();
            if(scoreTask==null)return;
            var dbTaskVo = DBTaskManager.Instance.GetByIdDbTaskVo(taskType, scoreTask.id);
            if(dbTaskVo==null||string.IsNullOrEmpty(dbTaskVo.progress))return;
            if (!string.IsNullOrEmpty(scoreTask.types))
            {
                var configTypes = scoreTask.types.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
                var configProgress = dbTaskVo.progress.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
                for (var i = 0; i < configTypes.Length; i++)
                {
                    if (configProgress[i][0] != taskId||configProgress[i][0]!=configTypes[i][0]||configProgress[i][1] < configTypes[i][1]) continue;
                    // showNotes is a comma list of ids already announced; the id is appended and
                    // saved so the popup is not announced again.
                    var showNotes = dbTaskVo.showNotes.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (showNotes.Any())
                    {
                        if (showNotes.Select(x => int.Parse(x)).Contains(configProgress[i][0]))
                        {
                            continue;
                        }
                    }
                    dbTaskVo.showNotes += configProgress[i][0] + ",";
                    DBTaskManager.Instance.SetTaskVo(dbTaskVo);
                    if (TaskIdsDictionary.ContainsKey(taskType) && TaskIdsDictionary[taskType].ContainsKey(scoreTask.coeff) && TaskIdsDictionary[taskType][scoreTask.coeff].Contains(configTypes[i][0]))
                        continue;
                    if (!TaskIntroDictionary.ContainsKey(taskType))
                    {
                        TaskIntroDictionary[taskType] = new Dictionary<int, Dictionary<int, string>>();
                    }
                    if (!TaskIntroDictionary[taskType].ContainsKey(scoreTask.coeff))
                    {
                        TaskIntroDictionary[taskType][scoreTask.coeff] = new Dictionary<int, string>();
                    }
                    // Add throws if the same id is still queued under this type and coeff.
                    TaskIntroDictionary[taskType][scoreTask.coeff].Add(
                        configTypes[i][0],
                        TaskTypeConfig.Instance.GetByIdTaskTypeVo(taskType, configTypes[i][0]).intro);

                    if (!TaskCountDictionary.ContainsKey(taskType))
                    {
                        TaskCountDictionary[taskType] = new Dictionary<int, Dictionary<int, int>>();
                    }
                    if (!TaskCountDictionary[taskType].ContainsKey(scoreTask.coeff))
                    {
                        TaskCountDictionary[taskType][scoreTask.coeff] = new Dictionary<int, int>();
                    }
                    TaskCountDictionary[taskType][scoreTask.coeff].Add(configProgress[i][0], configProgress[i][1]);
                }
            }
        }

        /// <summary>
        /// GetTaskIds yields a score task id at [0] and a target task id at [1]; a value of 0 or
        /// below means none, and only the score task can queue a popup.
        /// </summary>
        private void CheckGoodsTask(int goodsid)
        {
            var results=GoodsIds.GetTaskIds(goodsid);
            if (results[0] > 0)
            {
                ComUtils.SetScoreTask(results[0], 1,false);
                CheckSuccessShowTask(TaskEnum.Score, results[0]);
            }
            if (results[1] > 0)
            {
                ComUtils.SetTargetTask(results[1], 1, false);
            }
        }

        /// <summary>
        /// Grants at most one distance reward per call, when the truncated distance reaches the
        /// current threshold (499.9 against 500 does not qualify), and never in checkpoint mode. It
        /// then moves to record id+1; a null lookup ends further rewards.
        /// </summary>
        private void CheckExtentReward()
        {
            if (_extentRewardVo == null || (int)ResultManager.Instance.extent < _extentRewardVo.extent) return;
            if(ResultManager.Instance.model==ModeType.CHECKPOINT)return;
            Reward(_extentRewardVo);
            _extentRewardVo = ExtentRewardConfig.Instance.GetByIdExtentRewardVo(_extentRewardVo.id + 1);
        }

        /// <summary>
        /// Shows the reached threshold as text, plays the drop-in and schedules the hide. The next
        /// prompt is the sorted array entry at the current record's id, so id 2 is followed by
        /// _promptExtentVos[2]. An id at or past the array length stops further prompts.
        /// </summary>
        private void ChekPromptExtent()
        {
            if (_promptExtentVo == null||_promptExtentVo.extent > (int)ResultManager.Instance.extent) return;
            TextDictionary[NameStrings[5]][NameStrings[5]].text = _promptExtentVo.extent + "米";
            GoGameObjects[NameStrings[5]].SetActive(true);
            Tweeners[NameStrings[5]].PlayForward();
            FrameRefreshManager.Instance.StartCoroutine(WaitReward());
            _promptExtentVo = _promptExtentVo.id < _promptExtentVos.Length
                ? _promptExtentVos[_promptExtentVo.id]
                : null;
        }

        /// <summary>
        /// Public refresh of user data, stock and slot views; slot redraw is still skipped while a
        /// cooldown runs.
        /// </summary>
        public void RefreshData()
        {
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            InitDbUserVo();
            SetGoodsData();
        }

        private void PlayAnim(bool isForward)
        {
            if (isForward)
            {
                Tweeners[NameStrings[0]].PlayForward();
                Tweeners[NameStrings[1]].PlayForward();
                Tweeners[NameStrings[2]].PlayForward();
                Tweeners[NameStrings[3]].PlayForward();
                Tweeners[NameStrings[4]].PlayForward();
            }
            else
            {
                Tweeners[NameStrings[0]].PlayBackwards();
                Tweeners[NameStrings[1]].PlayBackwards();
                Tweeners[NameStrings[2]].PlayBackwards();
                Tweeners[NameStrings[3]].PlayBackwards();
                Tweeners[NameStrings[4]].PlayBackwards();
            }
        }

        /// <summary>
        /// The shared pause flag is set before the event fires, so OnUpdate stops in the same frame
        /// that pausing is requested.
        /// </summary>
        private void StopGame(bool isStop)
        {
            ComUtils.IsGameStop = isStop;
            if (isStop)
            {
                FightDelegate.Instance.RunGamePause();
            }
            else
            {
                FightDelegate.Instance.RunGameStart();
            }
        }

        /// <summary>
        /// Keeps the distance prompt up for 1 second, then reverses the 0.3 second drop-in and
        /// hides the panel once it has finished.
        /// </summary>
        private IEnumerator WaitReward()
        {
            yield return new WaitForSeconds(1);
            Tweeners[NameStrings[5]].PlayBackwards();
            yield return new WaitForSeconds(0.3f);
            GoGameObjects[NameStrings[5]].SetActive(false);
        }

        /// <summary>
        /// goods is '#' separated "goodsId,count" pairs. A pair preset in ResultManager.GoodsIds
        /// takes precedence and is cleared after use; otherwise one pair is drawn uniformly, since
        /// Random.Range with ints excludes the upper bound. For example "8,1#3,2" grants one of
        /// goods 8 or two of goods 3.
        /// </summary>
        private void Reward(ExtentRewardVo extentRewardVo)
        {
            if(extentRewardVo==null||string.IsNullOrEmpty(extentRewardVo.goods))return;
            var rewardList =
                extentRewardVo.goods.Split('#')
                    .Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray())
                    .ToArray();
            if(!rewardList.Any())return;
            if (ResultManager.Instance.GoodsIds != null)
            {
                DBGoodsManager.Instance.AddOrUpdate(ResultManager.Instance.GoodsIds[0], ResultManager.Instance.GoodsIds[1]);
                ResultManager.Instance.GoodsIds = null;
            }
            else
            {
                var reward = rewardList[Random.Range(0, rewardList.Length)];
                DBGoodsManager.Instance.AddOrUpdate(reward[0], reward[1]);
            }
            InitDbUserVo();
            SetGoodsData();
        }

        /// <summary>
        /// Result of a RunPUSkill request, applied to the slot saved by the click. On success a
        /// purchase charges cash for selltype 1 and coins otherwise, shows the slot with 0 and
        /// advances tasks 13 and 16. A stock use removes one item and rereads the record. Only
        /// Item4 counts toward the limit of 5. On failure the cooldown flags are dropped so
        /// GetTimerStart starts nothing. The pending request is cleared in every case.
        /// </summary>
        private void IsUseSkill(bool isUse)
        {
            if (isUse)
            {
                if(string.IsNullOrEmpty(_goName)||_skillIndex==-1)return;
                if (_isBuySkill)
                {
                    DBUserManager.Instance.AddData(GoodsVos[_skillIndex].selltype == 1 ? DBUserEnum.CASH : DBUserEnum.COINS, -GoodsVos[_skillIndex].price);
                    EventTriggerListener.Get(OnGameObjects[_goName]).onClick = null;
                    SetUseGoodsData(ItemStrings[_skillIndex], GoodsVos[_skillIndex].icon, 0);
                    ComUtils.SetScoreTask(13, 1, false);
                    ComUtils.SetTargetTask(16, 1, false);
                }
                else
                {
                    EventTriggerListener.Get(OnGameObjects[_goName]).onClick = null;
                    DBGoodsManager.Instance.AddOrUpdate(GoodsVos[_skillIndex].goodsid, -1);
                    _dbGoodsVos[_skillIndex] = DBGoodsManager.Instance.GetDBGoodsVOById(GoodsVos[_skillIndex].goodsid);
                }
                if (_goName.Equals(ItemStrings[3]))
                {
                    ComUtils.UseSkillCount++;
                }
            }
            else
            {
                _isStartSkill7Timer = _isStartSkill2Timer = _isStartSkill4Timer = _isStartSkill1Timer = false;
            }
            _isBuySkill = false;
            _goName = string.Empty;
            _skillIndex = -1;
        }

        /// <summary>
        /// The slot number is parsed from the clicked name, so Item3 gives index 3 and GoodsVos[2].
        /// If the player cannot afford the item the game pauses and a shop window opens. Otherwise
        /// the request is left pending and payment happens only when IsUseSkill reports success.
        /// </summary>
        private void OnBuyGoodsClick(GameObject go)
        {
            if (go.name.Equals(ItemStrings[3]) &&  ComUtils.UseSkillCount>= 5)
            {
                return;
            }
            if (go.name.Equals(ItemStrings[0]))
            {
                _isStartSkill7Timer = true;
            }
            if (go.name.Equals(ItemStrings[1]))
            {
                _isStartSkill2Timer = true;
            }
            if (go.name.Equals(ItemStrings[2]))
            {
                _isStartSkill4Timer = true;
            }
            if (go.name.Equals(ItemStrings[3]))
            {
                _isStartSkill1Timer = true;
            }
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            if (GoodsVos == null || !GoodsVos.Any()) return;
            var index = int.Parse(go.name.Replace("Item", string.Empty));
            if (GoodsVos[index - 1].selltype == 1 && GoodsVos[index - 1].price > _dbUserVo.cash)
            {
                StopGame(true);
                WindowsManager.Instance.ShowWindow(WindowsType.LB_ZUANSHI_WINDOW, WindowsType.GAME_START_WINDOW);
                return;
            }
            if (GoodsVos[index - 1].selltype == 2 && GoodsVos[index - 1].price > _dbUserVo.coins)
            {
                StopGame(true);
                WindowsManager.Instance.ShowWindow(WindowsType.LB_JINBI_WINDOW, WindowsType.GAME_START_WINDOW);
                return;
            }
            //用于监听技能使用是否成功
            _isBuySkill = true;
            _goName = go.name;
            _skillIndex = index - 1;
            FightDelegate.Instance.RunPUSkill(GoodsVos[index-1].goodsid);
        }

        /// <summary>
        /// Uses stock instead of paying; a missing record or zero stock ends the click after the
        /// sound with nothing requested, though any cooldown flag it set stays raised.
        /// </summary>
        private void OnUseGoodsClick(GameObject go)
        {
            if (go.name.Equals(ItemStrings[3]) && ComUtils.UseSkillCount >= 5)
            {
                return;
            }
            if (go.name.Equals(ItemStrings[0]))
            {
                _isStartSkill7Timer = true;
            }
            if (go.name.Equals(ItemStrings[1]))
            {
                _isStartSkill2Timer = true;
            }
            if (go.name.Equals(ItemStrings[2]))
            {
                _isStartSkill4Timer = true;
            }
            if (go.name.Equals(ItemStrings[3]))
            {
                _isStartSkill1Timer = true;
            }
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            if (_dbGoodsVos == null || !_dbGoodsVos.Any()) return;
            var index = int.Parse(go.name.Replace("Item", string.Empty));
            if (_dbGoodsVos[index - 1] == null || _dbGoodsVos[index - 1].number <= 0) return;
            _isBuySkill = false;
            _goName = go.name;
            _skillIndex = index - 1;

            FightDelegate.Instance.RunPUSkill(GoodsVos[index - 1].goodsid);
        }

        /// <summary>
        /// Purchase from the timed prompt: unlike slot purchases, payment, task progress and the
        /// use count are applied right away, before the skill result is known. The countdown is
        /// stopped and Item4 is flagged for its cooldown.
        /// </summary>
        private void OnBuySkillClick(GameObject go)
        {
            Debug.Log("OnBuySkillClick");
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            if (GoodsVos == null || !GoodsVos.Any()) return;
            GoGameObjects[NameStrings[7]].SetActive(false);
            if (GoodsVos[3].selltype == 1 && GoodsVos[3].price > _dbUserVo.cash)
            {
                StopGame(true);
                WindowsManager.Instance.ShowWindow(WindowsType.LB_ZUANSHI_WINDOW, WindowsType.GAME_START_WINDOW);
                return;
            }
            if (GoodsVos[3].selltype == 2 && GoodsVos[3].price > _dbUserVo.coins)
            {
                StopGame(true);
                WindowsManager.Instance.ShowWindow(WindowsType.LB_JINBI_WINDOW, WindowsType.GAME_START_WINDOW);
                return;
            }
            DBUserManager.Instance.AddData(GoodsVos[3].selltype == 1 ? DBUserEnum.CASH : DBUserEnum.COINS, -GoodsVos[3].price);
            ComUtils.SetScoreTask(13, 1, false);
            ComUtils.SetTargetTask(16, 1, false);
            _skill1BuyTime = 0;
            _isStartSkill1Timer = true;
            EventTriggerListener.Get(OnGameObjects[ItemStrings[3]]).onClick = null;
            SetUseGoodsData(ItemStrings[3], GoodsVos[3].icon, 0);
            FightDelegate.Instance.RunPUSkill(GoodsVos[3].goodsid);
            ComUtils.UseSkillCount++;
        }

        /// <summary>
        /// Spends one item from the first stock slot (goods 8) and requests its skill; nothing
        /// happens when that stock is empty or missing.
        /// </summary>
        private void OnUseSkillClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            if (_dbGoodsVos == null || !_dbGoodsVos.Any()||_dbGoodsVos[0].number<=0) return;
            GoGameObjects[NameStrings[6]].SetActive(false);
            DBGoodsManager.Instance.AddOrUpdate(_dbGoodsVos[0].goodsid, -1);
            FightDelegate.Instance.RunPUSkill(_dbGoodsVos[0].goodsid);
        }

        /// <summary>
        /// The pause flag is set first so OnUpdate stops before the pause window opens.
        /// </summary>
        private void OnStopGameClick(GameObject go)
        {
            ComUtils.IsGameStop = true;
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            FightDelegate.Instance.RunGamePause();
            WindowsManager.Instance.ShowWindow(WindowsType.GAME_STOP_WINDOW);
        }
    }
}
