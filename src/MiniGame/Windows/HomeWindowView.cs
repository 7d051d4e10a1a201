/*
 * Drives the home screen: it binds named UI children into keyed lookup tables once, then on each
 * show refreshes currency, score, energy, the task badge and the selected role from the user,
 * role, map and goods stores. Init must run before Show, because it fills the transform lists and
 * dictionaries that later methods index with entries of NameStrings and the other name arrays.
 * Role browsing moves _roleIndex through the role config list, and ChangeRole redraws the model,
 * stars, page toggle and info panel from it. Energy is kept as a comma-separated string of count,
 * restore time and a purchase counter; CheckEnergyTimer settles elapsed time and Update counts
 * down while below five. Many buttons slide the top and bottom bars out with paused DOTween tweens
 * and open another window once the 0.3 s slide has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Script.DataBase.Common;
using Assets.Script.DataBase.VO;
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.Energy;
using DG.Tweening;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Scenes;
using MiniGame.VO;
using SDK.Pay;
using SDK.Reference;
using SDK.UMeng;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Windows
{
    public class HomeWindowView : BasicWindow
    {
        #region 基础

        public override int layer
        {
            get { return 2; }
        }

        public override string viewName
        {
            get { return "HomeWindow"; }
        }

        #endregion

        #region 变量

        /// <summary>
        /// Position in _roleInfoVos of the role on display. SetPage also uses it to index
        /// PageItemStrings, which has five names, so an index of five or more makes that lookup
        /// throw.
        /// </summary>
        private int _roleIndex;
        private RoleInfoVO _roleInfoVo;
        private EnergyVo _energyVo;
        private EnergyVo[] _energyVoRestores;
        /// <summary>
        /// Restore settings taken in Init from the first type 2 energy config entry: [0] is its
        /// price, used as minutes per restore period, and [1] its num, the points added when a
        /// period ends. When there is no entry, 30 and 1 are used.
        /// </summary>
        private int[] _energyRestoreTime;
        /// <summary>
        /// Role id passed in through SetData; -1 means none. CheckPush looks the id up when a
        /// role-buy push is pending.
        /// </summary>
        private int _wndType = -1;
        /// <summary>
        /// Guards the pay listener so that Show adds PayNotice once and Hide removes it once,
        /// however often the window is shown.
        /// </summary>
        private bool _isPay;
        /// <summary>
        /// PayNotice does nothing unless this flag is set. OnBuyClick clears it for coin and
        /// diamond purchases.
        /// </summary>
        private bool _isCashBuy;
        /// <summary>
        /// Separate from _dbUserVo below: this one is set once in Init and read in Show for the
        /// guide check, while _dbUserVo is reloaded on every show, flush and purchase.
        /// </summary>
        private DBUserVO _dbUserVO;
        /// <summary>
        /// When set, CheckHideAll hides both top containers and the bottom bar.
        /// </summary>
        private bool _isHideAllButton;

        //用户缓存数据
        private DBUserVO _dbUserVo;

        //人物表数据
        private DBRoleVO _dbRoleVo;

        //体力数据
        private string[] _energys;

        //关卡缓存数据
        private DBMapVO _dbMapVo;

        //体力恢复时间
        private bool _isStartEnergyTime;

        //体力恢复时长
        private float EnergyTimer = 1800;
        /// <summary>
        /// Seconds left in the current restore period, counted down by SetEnergyTimer. EnergyTimer
        /// above is the period length in seconds; CheckEnergyTimer sets it to _energyRestoreTime[0]
        /// * 60, so 30 minutes gives 1800.
        /// </summary>
        private float _energyTime;
        /// <summary>
        /// Energy count last written when a period ends or a game starts.
        /// </summary>
        private int _energyCount;

        /// <summary>
        /// Names looked up among the panel's children. The rest of the class reads these by
        /// position, for example NameStrings[23] for the jiesuo dialog and NameStrings[24] for the
        /// tili widget, so reordering the array changes which object each index reaches.
        /// </summary>
        private readonly string[] NameStrings =
        {
            "TopContainer", "BottomContainer", "Menu1", "Gold", "Diamond", "Infor", "vip", "Menu", "Up", "Next",
            "Star", "Upgrade", "Buy", "Page", "GameStart", "Goods", "libao", "Await", "renwu", "qiandao",
            "suipian", "Exchange", "score", "jiesuo", "tili", "GGjingping", "GGhaohua", "xinshoulibao", "Gamechuangguan",
            "GameStartlock", "dianji_daozhe2","huodong"
        };

        private readonly string[] MenuItemStrings =
        {
            "paihangbang", "shezhi", "shengyin"
        };

        private readonly string[] StarItemStrings =
        {
            "star_00", "star_01", "star_02", "star_03", "star_04"
        };

        private readonly string[] PageItemStrings =
        {
            "Page1", "Page2", "Page3", "Page4", "Page5"
        };

        private readonly List<Transform> Transforms = new List<Transform>();
        private readonly List<Transform> MenuItemTransforms = new List<Transform>();
        private readonly List<Transform> StarItemTransforms = new List<Transform>();
        private readonly List<Transform> PageItemTransforms = new List<Transform>();
        /// <summary>
        /// Keyed lookups filled during Init. Keys are child names, sometimes with a suffix such as
        /// Close, Buy, Intro, Energy or Time. OnGameObjects holds clickable objects whose handlers
        /// Dispose sets to null; GoGameObjects holds objects that are switched on and off.
        /// </summary>
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Slide tweens keyed by container name. They are created with auto-kill off, so they
        /// survive finishing and must be killed in Dispose.
        /// </summary>
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();
        private readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, Text> Texts = new Dictionary<string, Text>();
        private readonly Dictionary<string, Image> Images = new Dictionary<string, Image>();
        private readonly Dictionary<string, GameObject> GoGameObjects = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, Toggle> Toggles = new Dictionary<string, Toggle>();
        private readonly Dictionary<string, Toggle.ToggleEvent> ToggleEvents = new Dictionary<string, Toggle.ToggleEvent>();
        /// <summary>
        /// Page toggle callbacks keyed by page name; InitPage pairs each one with the toggle of the
        /// same name.
        /// </summary>
        private readonly Dictionary<string, UnityEngine.Events.UnityAction<bool>> UnityActions = new Dictionary<string, UnityEngine.Events.UnityAction<bool>>();
        private readonly Dictionary<string, Slider> Sliders = new Dictionary<string, Slider>();
        /// <summary>
        /// Role list loaded from config when the view is constructed. _roleIndex indexes it, and
        /// ChangeRole, the arrow buttons and CheckPush all read from it.
        /// </summary>
        private readonly List<RoleInfoVO> _roleInfoVos = RoleInfoConfig.Instance.GetRoleInfo().ToList();
        /// <summary>
        /// Role models spawned so far, keyed by role id, so that switching back to a role reuses
        /// its object instead of spawning another one.
        /// </summary>
        private readonly Dictionary<int, GameObject> _roleGameObjects = new Dictionary<int, GameObject>();

        #endregion

        #region 生命周期

        public override void Init()
        {
            base.Init();
            InitButtonName();
            // Exposes hooks through ComUtils so that other code can refresh currency and energy,
            // hide or show the home buttons, or re-check the energy timer on this view.
            ComUtils.FlushHomeWndData = FlushData;
            ComUtils.IsHideAllButton = SetHideAllButton;
            ComUtils.CheckEnergyTimer = SetTimer;
            // Update is called every frame through FrameRefreshManager, but it only advances the
            // energy countdown while _isStartEnergyTime is set.
            FrameRefreshManager.Instance.AddUpdate(Update);
            _energyVoRestores =
                EnergyConfig.Instance.GetByTypeEnergyVo(2);
            // For example, price 30 and num 1 make each restore period 30 minutes long and add one
            // point when it ends.
            _energyRestoreTime = _energyVoRestores != null && _energyVoRestores.Any()
                ? new[] {_energyVoRestores[0].price, _energyVoRestores[0].num}
                : new[] {30, 1};
            // Collects the children named in NameStrings. The calls after it depend on this order,
            // because InitTranform fills the menu, star and page lists that InitMenu, InitStar and
            // InitPage then walk.
            ComUtils.GetTransformInChild(panel, NameStrings, Transforms);
            InitTranform();
            InitMenu();
            InitStar();
            InitPage();
            // Runs at init, so the daily sign or VIP window can open as soon as the home window is
            // created.
            CheckDaliySign();
            _dbUserVO = DBUserManager.Instance.dbUserVO;
            InitBgSound();
        }

        public override void Show()
        {
            base.Show();
            // Reloads the stores each time the window is shown. _roleInfoVo and _energys must be
            // set here before the Set and Check calls below read them.
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            _dbMapVo = DBMapManager.Instance.dbMapVO;
            _roleInfoVo = _roleInfoVos[_roleIndex];
            _dbRoleVo = DBRoleManager.Instance.GetDBRoleVOById(_roleInfoVo.id);
            _energys = DBUserManager.Instance.dbUserVO.energy.Split(',');
            SetStar();
            SetPage();
            SetInfoData();
            // ShowRole needs _roleInfoVo from above; it reuses the cached model or spawns one.
            ShowRole();
            SetRoleData();
            CheckTask();
            SetEnergy();
            CheckEnergyTimer();
            CheckLiBao();
            // Plays the slide tweens backwards, bringing the bars back from their off-screen
            // positions, and closes the menu.
            PlayPos(false);
            CheckMenu(false);
            if (!_isPay)
            {
                // Subscribed once per show and removed in Hide, so payment results reach PayNotice
                // only between the two calls.
                PayDelegate.Instance.AddPay(PayNotice);
                _isPay = true;
            }
            CheckHideAll();
            // The first guide runs while the user's guide step is at or below the configured step.
            if (_dbUserVO.guide <= GuideConfig.Instance.tstep)
            {
                GuideMananger.Instance.DoGuide(1);
            }
            CheckCheckPoint();
            // Pushes are handled last, so a pending role-buy push can switch away from the role
            // that was just drawn.
            CheckPush();
        }

        public override void SetData(object obj)
        {
            // Resets to -1 first, so a null argument clears any earlier role id. A non-null
            // argument must be a boxed int, or the cast throws.
            _wndType = -1;
            if (obj == null)
            {
                return;
            }
            _wndType = (int)obj;
            InitBgSound();
        }

        public override void Hide()
        {
            if (_isPay)
            {
                // Removed here so that a payment finishing while another window is up does not
                // reach PayNotice.
                PayDelegate.Instance.RemovePay(PayNotice);
                _isPay = false;
            }
            // Slides the bars out before the base hide.
            PlayPos(true);
            base.Hide();
        }

        public override void Dispose()
        {
            // Undoes what Init set up: the per-frame update, click handlers, tweens and toggle
            // listeners. After that it empties every lookup so that no references to panel objects
            // remain.
            FrameRefreshManager.Instance.RemoveUpdate(Update);
            foreach (var item in OnGameObjects.Values)
            {
                EventTriggerListener.Get(item).onClick = null;
            }
            foreach (var tween in Tweeners.Values)
            {
                // Kill is needed because InitTweener turns auto-kill off, and the tweens would
                // otherwise stay alive.
                tween.Kill();
            }
            foreach (var toggle in ToggleEvents.Values)
            {
                toggle.RemoveAllListeners();
            }
            Transforms.Clear();
            MenuItemTransforms.Clear();
            StarItemTransforms.Clear();
            PageItemTransforms.Clear();
            OnGameObjects.Clear();
            GoGameObjects.Clear();
            Bools.Clear();
            Tweeners.Clear();
            Images.Clear();
            Texts.Clear();
            Toggles.Clear();
            ToggleEvents.Clear();
            UnityActions.Clear();
            base.Dispose();
        }

        #endregion

        #region 初始化

        private void InitButtonName()
        {
            // Fills fixed labels from the language table by key. The paths are relative to panel;
            // Find returns null for a missing path, and the GetComponent call on it then throws.
            panel.Find("TopContainer/Container1/score/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("MaxScore");
            panel.Find("TopContainer/Container1/vip/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("HuangJinVip");
            panel.Find("TopContainer/Container1/xinshoulibao/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("XinShouLiBao");
            panel.Find("TopContainer/Container1/GGhaohua/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("HaoHuaBaoXiang");
            panel.Find("TopContainer/Container1/GGjingping/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("JingPingBaoXiang");
            panel.Find("BottomContainer/qiandao/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("Sign In");
            panel.Find("BottomContainer/Goods/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("Goods");
            panel.Find("BottomContainer/renwu/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("Task");
            panel.Find("BottomContainer/libao/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("TiYanLiBao");
        }

        /// <summary>
        /// 初始化位置及名字
        /// </summary>
        private void InitTranform()
        {
            // Each collected child is matched against NameStrings and wired up according to its
            // position; a name that matches none is ignored.
            if (!Transforms.Any())
            {
                return;
            }
            for (int i = 0, count = Transforms.Count; i < count; i++)
            {
                if (Transforms[i].name.Equals(NameStrings[0]))
                {
                    // The TopContainer tween moves the bar 1000 units up and the BottomContainer
                    // tween moves its bar 1000 units down, so playing forward slides the bars away
                    // and playing backward restores them.
                    InitTweener(Transforms[i], Transforms[i].localPosition.y + 1000);
                    Top(Transforms[i]);
                    // Container1 and Container2 are stored under the container name plus that
                    // suffix so CheckHideAll can switch them.
                    GoGameObjects[Transforms[i].name+"Container1"] = Transforms[i].FindChild("Container1").gameObject;
                    GoGameObjects[Transforms[i].name + "Container2"] = Transforms[i].FindChild("Container2").gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[1]))
                {
                    InitTweener(Transforms[i], Transforms[i].localPosition.y - 1000);
                    Bottom(Transforms[i]);
                    GoGameObjects[Transforms[i].name]=Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[2]))
                {
                    // Menu1 moves 265 units down when its tween plays forward. CheckMenu drives
                    // this tween, and PlayPos skips it.
                    InitTweener(Transforms[i], Transforms[i].localPosition.y - 265);
                    ComUtils.GetTransformInChild(Transforms[i], MenuItemStrings, MenuItemTransforms);
                    continue;
                }
                // Gold and Diamond share OnAddCashClick on their Add child, and their Value text
                // shows coins or cash.
                if (Transforms[i].name.Equals(NameStrings[3]) || Transforms[i].name.Equals(NameStrings[4]))
                {
                    Texts[Transforms[i].name] = Transforms[i].Find("Value").GetComponent<Text>();
                    var go = Transforms[i].Find("Add").gameObject;
                    OnGameObjects[Transforms[i].name] = go;
                    EventTriggerListener.Get(go).onClick = OnAddCashClick;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[5]))
                {
                    Texts[Transforms[i].name] = Transforms[i].GetComponent<Text>();
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[6]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnVipClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[7]))
                {
                    // Tracks whether the menu is open, keyed by the Menu object's name;
                    // OnMenuClick reads it back through go.name.
                    Bools[Transforms[i].name] = false;
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnMenuClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[8]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnUpClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[9]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnNextClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[10]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    ComUtils.GetTransformInChild(Transforms[i], StarItemStrings, StarItemTransforms);
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[11]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnUpgradeClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    // The Tag child shows how many levels the owned role can still gain;
                    // SetRoleData sets it.
                    var tag = Transforms[i].FindChild("Tag");
                    GoGameObjects["Tag"] = tag.gameObject;
                    Texts["Tag"] = tag.FindChild("Text").GetComponent<Text>();
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[12]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnBuyClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    // The Buy icon and text show the role's currency and price; SetRoleData sets
                    // them.
                    Images[Transforms[i].name] = Transforms[i].FindChild("Icon").GetComponent<Image>();
                    Texts[Transforms[i].name] = Transforms[i].FindChild("Text").GetComponent<Text>();
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[13]))
                {
                    ComUtils.GetTransformInChild(Transforms[i], PageItemStrings, PageItemTransforms);
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[14]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnGameStartClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[15]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnGoodsClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[16]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnLiBaoClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[17]))
                {
                    GoGameObjects[Transforms[i].name]=Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[18]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnTaskClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    // The Tag object is stored, not the button, so the count badge from CheckTask
                    // can be hidden while the button stays visible.
                    Texts[Transforms[i].name] = Transforms[i].FindChild("Tag/Text").GetComponent<Text>();
                    GoGameObjects[Transforms[i].name] = Transforms[i].FindChild("Tag").gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[19]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnDailySignClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[20]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    // The slider starts disabled; SetRoleData enables it only while setting its
                    // value.
                    Sliders[Transforms[i].name] = Transforms[i].FindChild("Progress").GetComponent<Slider>();
                    Sliders[Transforms[i].name].enabled = false;
                    Images[Transforms[i].name] = Transforms[i].FindChild("Icon").GetComponent<Image>();
                    Texts[Transforms[i].name] = Transforms[i].FindChild("Value").GetComponent<Text>();
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[21]))
                {
                    // Exchange gets no handler here; SetRoleData attaches OnExchangeClick once
                    // enough items are held.
                    OnGameObjects[Transforms[i].name]= GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[22]))
                {
                    Texts[Transforms[i].name] = Transforms[i].FindChild("Value").GetComponent<Text>();
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[23]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    // Only the close button is wired here. OnGameStartClick attaches
                    // OnJieSuoBuyClick to the Jiesuo button each time it opens the dialog.
                    OnGameObjects[Transforms[i].name + "Close"] = Transforms[i].FindChild("Button").gameObject;
                    OnGameObjects[Transforms[i].name + "Buy"] = Transforms[i].FindChild("Jiesuo").gameObject;
                    EventTriggerListener.Get(OnGameObjects[Transforms[i].name + "Close"]).onClick =
                        OnJieSuoCloseClick;
                    Texts[Transforms[i].name + "Intro"] = Transforms[i].FindChild("Intro").GetComponent<Text>();
                    Texts[Transforms[i].name + "jiesuo"] = Transforms[i].FindChild("Jiesuo/Text").GetComponent<Text>();
                    // Fixed size for the dialog's ModelBg, set once at init.
                    Transforms[i].FindChild("ModelBg").GetComponent<RectTransform>().sizeDelta=new Vector2(1028,2056);
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[24]))
                {
                    // The Energy and Time suffixes keep the count text apart from the countdown
                    // text.
                    Texts[Transforms[i].name+"Energy"] = Transforms[i].FindChild("Value").GetComponent<Text>();
                    Texts[Transforms[i].name + "Time"] = Transforms[i].FindChild("Time").GetComponent<Text>();
                    OnGameObjects[Transforms[i].name]=Transforms[i].FindChild("Add").gameObject;
                    EventTriggerListener.Get(OnGameObjects[Transforms[i].name]).onClick = OnEneryViewClick;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[25]))
                {
                    // GGjingping, GGhaohua and xinshoulibao share OnLiBaoClick with libao; the
                    // handler tells them apart by object name.
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnLiBaoClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[26]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnLiBaoClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[27]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnLiBaoClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[28]))
                {
                    // Opens the limit window, or the role pack window while a role-buy push is
                    // pending.
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnCheckPointStartClick;
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[29]))
                {
                    // GameStartlock is shown instead of GameStart by CheckCheckPoint until the map
                    // progress passes 3.
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[30]))
                {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    // Starts hidden; nothing else in this class turns it on.
                    GoGameObjects[Transforms[i].name].SetActive(false);
                    continue;
                }
                if (Transforms[i].name.Equals(NameStrings[31]))
                {
                    // The huodong button is decided once at init from GiftManager; Show does not
                    // check it again.
                    if (GiftManager.Instance.ShowAct())
                    {
                        Transforms[i].gameObject.SetActive(true);
                        EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnGiftClick;
                    }
                    else
                    {
                        Transforms[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// 初始化Tweener
        /// </summary>
        private void InitTweener(Transform transform,float value)
        {
            // DOLocalMoveY starts right away, so the tween is paused at once and kept alive for
            // repeated PlayForward and PlayBackwards calls. Its 0.3 s length matches the delay in
            // WaitPlay.
            Tweeners[transform.name] =
                transform.DOLocalMoveY(value, 0.3f);
            Tweeners[transform.name].Pause();
            Tweeners[transform.name].SetAutoKill(false);
        }

        /// <summary>
        /// 初始化菜单按钮
        /// </summary>
        private void InitMenu()
        {
            if (!MenuItemTransforms.Any())
            {
                return;
            }
            for (int i = 0, count = MenuItemTransforms.Count; i < count; i++)
            {
                // Menu children are matched by name: paihangbang, shezhi and shengyin each get
                // their own handler.
                if (MenuItemTransforms[i].name.Equals(MenuItemStrings[0]))
                {
                    EventTriggerListener.Get(MenuItemTransforms[i].gameObject).onClick = OnRankingClick;
                    OnGameObjects[MenuItemTransforms[i].name] = MenuItemTransforms[i].gameObject;
                    continue;
                }
                if (MenuItemTransforms[i].name.Equals(MenuItemStrings[1]))
                {
                    EventTriggerListener.Get(MenuItemTransforms[i].gameObject).onClick = OnSheZhiClick;
                    OnGameObjects[MenuItemTransforms[i].name] = MenuItemTransforms[i].gameObject;
                    continue;
                }
                if (MenuItemTransforms[i].name.Equals(MenuItemStrings[2]))
                {
                    // Sound state starts from SoundManager.PlayBg, and the on and off icons always
                    // show opposite states.
                    Bools[MenuItemTransforms[i].name] = SoundManager.Instance.PlayBg;
                    GoGameObjects["on"] = MenuItemTransforms[i].FindChild("on").gameObject;
                    GoGameObjects["off"] = MenuItemTransforms[i].FindChild("off").gameObject;
                    EventTriggerListener.Get(MenuItemTransforms[i].gameObject).onClick = OnSoundClick;
                    OnGameObjects[MenuItemTransforms[i].name] = MenuItemTransforms[i].gameObject;
                    GoGameObjects["on"].SetActive(Bools[MenuItemTransforms[i].name]);
                    GoGameObjects["off"].SetActive(!Bools[MenuItemTransforms[i].name]);
                    continue;
                }
            }
        }

        /// <summary>
        /// 初始化头部星星
        /// </summary>
        private void InitStar()
        {
            if (!StarItemTransforms.Any())
            {
                return;
            }
            for (int i = 0, count = StarItemTransforms.Count; i < count; i++)
            {
                // Stars are stored by their own names so SetStar can switch them one by one.
                GoGameObjects[StarItemTransforms[i].name] = StarItemTransforms[i].gameObject;
            }
        }

        /// <summary>
        /// 初始化角色页面按钮
        /// </summary>
        private void InitPage()
        {
            if (!PageItemTransforms.Any())
            {
                return;
            }
            // Callbacks are keyed by PageItemStrings, so each page child must be named Page1 to
            // Page5, or the UnityActions lookup below throws.
            UnityActions[PageItemStrings[0]] = OnChanged1Click;
            UnityActions[PageItemStrings[1]] = OnChanged2Click;
            UnityActions[PageItemStrings[2]] = OnChanged3Click;
            UnityActions[PageItemStrings[3]] = OnChanged4Click;
            UnityActions[PageItemStrings[4]] = OnChanged5Click;
            for (int i = 0, count = PageItemTransforms.Count; i < count; i++)
            {
                Toggles[PageItemTransforms[i].name] = PageItemTransforms[i].GetComponent<Toggle>();
                // A fresh ToggleEvent replaces whatever onValueChanged held before. It is kept in
                // ToggleEvents so Dispose can remove its listeners.
                ToggleEvents[PageItemTransforms[i].name] = new Toggle.ToggleEvent();
                ToggleEvents[PageItemTransforms[i].name].AddListener(UnityActions[PageItemTransforms[i].name]);
                Toggles[PageItemTransforms[i].name].onValueChanged =
                    ToggleEvents[PageItemTransforms[i].name];
            }
        }

        /// <summary>
        /// 初始化角色
        /// </summary>
        private GameObject InitRole()
        {
            // The model root is found by the HomeRole tag and cached in Role. With no such object,
            // or no pooled prefab for the model name, nothing is spawned and null is returned.
            if (Role == null)
            {
                Role = GameObject.FindGameObjectWithTag("HomeRole");
            }
            if (Role == null)
            {
                return null;
            }
            var go = PoolManager.Instance.GetRolePrefab(_roleInfoVo.model);
            if (go == null)
            {
                return null;
            }
            // Stored by role id before anything else, so ShowRole finds the model next time.
            _roleGameObjects[_roleInfoVo.id] = go;
            go.name = _roleInfoVo.model;
            // With false, the prefab keeps its local values under the new parent; ShowRole resets
            // them afterwards anyway.
            go.transform.SetParent(Role.transform, false);
            // Type 0 roles are shown without an animator controller or PlayerDrag.
            if (_roleInfoVo.type == 0)
            {
                return go;
            }
            go.GetComponent<Animator>().runtimeAnimatorController = PoolManager.Instance.GetAnimatorController(_roleInfoVo.animation);
            go.AddComponent<PlayerDrag>();
            return go;
        }

        #endregion

        #region 活动方法区

        /// <summary>
        /// 设置首页按钮隐藏
        /// </summary>
        /// <param name="isHide"></param>
        private void SetHideAllButton(bool isHide)
        {
            // Called directly and through ComUtils.IsHideAllButton; the flag is applied at once
            // and again on each Show.
            _isHideAllButton = isHide;
            CheckHideAll();
        }

        /// <summary>
        /// 设置begin状态
        /// </summary>
        private void SetStar()
        {
            if (!GoGameObjects.Any())
            {
                return;
            }
            // Hides all five stars first, then lights one per life point of the owned role, so
            // life 3 lights star_00 to star_02. A role that is not owned shows no stars.
            foreach (var go in GoGameObjects.Where(x=>StarItemStrings.Contains(x.Key)))
            {
                go.Value.SetActive(false);
            }
            if (_dbRoleVo == null)
            {
                return;
            }
            for (int i = 0, count = _dbRoleVo.life; i < count; i++)
            {
                GoGameObjects[StarItemTransforms[i].name].SetActive(true);
            }
        }

        /// <summary>
        /// 设置page状态
        /// </summary>
        private void SetPage()
        {
            if (!Toggles.Any())
            {
                return;
            }
            // Setting isOn fires the toggle's onValueChanged when the value changes. That calls an
            // OnChanged handler with the index already set, and its equality check stops a second
            // ChangeRole.
            Toggles[PageItemStrings[_roleIndex]].isOn = true;
        }

        private void SetInfoData()
        {
            // Shows the cached user's coins, cash and score in the Gold, Diamond and score texts.
            Texts[NameStrings[3]].text = _dbUserVo.coins.ToString();
            Texts[NameStrings[4]].text = _dbUserVo.cash.ToString();
            Texts[NameStrings[22]].text = _dbUserVo.score.ToString();
        }

        private void SetEnergy()
        {
            // Shows the count. At five or more the countdown stops and the time text shows a fixed
            // word. Below five this method does not start the timer; CheckEnergyTimer does.
            if (_energys == null || !_energys.Any())
            {
                return;
            }
            Texts[NameStrings[24]+"Energy"].text = _energys[0];
            if (int.Parse(_energys[0])>=5)
            {
                _isStartEnergyTime = false;
                Texts[NameStrings[24]+"Time"].text = "最大";
            }
        }

        private void FlushData()
        {
            // Called through ComUtils.FlushHomeWndData. It reloads the user and redraws energy and
            // currencies, but it does not restart the countdown.
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            if (_dbUserVo == null)
            {
                return;
            }
            _energys = _dbUserVo.energy.Split(',');
            SetEnergy();
            SetInfoData();
        }

        private void SetEnergyTimer()
        {
            if (_energyTime <= 0)
            {
                // When the countdown ends, num stamina is added and the restore time is stamped
                // with the invariant culture, which DateTime.Parse is given to read it back. The
                // value is persisted and the countdown restarts.
                _energys[0] = (_energyCount = int.Parse(_energys[0]) + _energyRestoreTime[1]).ToString();
                _energys[1] = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                DBUserManager.Instance.UpdateData(DBUserEnum.Energy,string.Join(",",_energys));
                _energyTime = EnergyTimer;
                SetEnergy();
                return;
            }
            // Counts down by the frame time. Minute and second are truncated and padded to two
            // digits, so 125.4 s left shows 02:05.
            _energyTime -= Time.deltaTime;
            int minute = (int)(_energyTime / 60);
            int second = (int)(_energyTime % 60);
            Texts[NameStrings[24]+"Time"].text = string.Format("{0}:{1}",minute<=9?"0"+minute:minute.ToString(), second<=9? "0" + second : second.ToString());
        }

        private void SetTimer()
        {
            // Called through ComUtils.CheckEnergyTimer after other code changes the stored energy;
            // it rereads the string and settles elapsed time again.
            _energys = DBUserManager.Instance.dbUserVO.energy.Split(',');
            CheckEnergyTimer();
        }

        /// <summary>
        /// 设置情报页数据
        /// </summary>
        private void SetRoleData()
        {
            // Type 0 roles show only Await and hide the star, upgrade, buy, suipian and exchange
            // objects.
            Texts[NameStrings[5]].text = _roleInfoVo.des;
            if (_roleInfoVo.type == 0)
            {
                GoGameObjects[NameStrings[17]].SetActive(true);
                GoGameObjects[NameStrings[10]].SetActive(false);
                GoGameObjects[NameStrings[11]].SetActive(false);
                GoGameObjects[NameStrings[12]].SetActive(false);
                GoGameObjects[NameStrings[20]].SetActive(false);
                GoGameObjects[NameStrings[21]].SetActive(false);
                return;
            }
            // For other types, ownership decides the layout. An owned role shows upgrade and
            // stars; a role not owned shows buy, the suipian progress and exchange, which the item
            // check below narrows further.
            _dbRoleVo = DBRoleManager.Instance.GetDBRoleVOById(_roleInfoVo.id);
            GoGameObjects[NameStrings[17]].SetActive(false);
            GoGameObjects[NameStrings[12]].SetActive(_dbRoleVo == null);
            GoGameObjects[NameStrings[11]].SetActive(_dbRoleVo != null);
            GoGameObjects[NameStrings[10]].SetActive(_dbRoleVo != null);
            GoGameObjects[NameStrings[20]].SetActive(_dbRoleVo == null);
            GoGameObjects[NameStrings[10]].SetActive(_dbRoleVo != null);
            GoGameObjects[NameStrings[20]].SetActive(_dbRoleVo == null);
            GoGameObjects[NameStrings[21]].SetActive(_dbRoleVo == null);
            Sliders[NameStrings[20]].enabled = true;
            if (_dbRoleVo == null)
            {
                // With an unlock item set, exchange replaces buy once the held count reaches num.
                // For example, 3 held of 10 needed gives slider value 0.3, text 3/10, buy shown
                // and no exchange handler.
                if (_roleInfoVo.item > 0)
                {
                    var dbGoodsVo = DBGoodsManager.Instance.GetDBGoodsVOById(_roleInfoVo.item);
                    if (dbGoodsVo != null && dbGoodsVo.number>=_roleInfoVo.num)
                    {
                        EventTriggerListener.Get(OnGameObjects[NameStrings[21]]).onClick = OnExchangeClick;
                    }
                    else
                    {
                        EventTriggerListener.Get(OnGameObjects[NameStrings[21]]).onClick = null;
                    }
                    GoGameObjects[NameStrings[12]].SetActive(dbGoodsVo == null || dbGoodsVo.number<_roleInfoVo.num);
                    GoGameObjects[NameStrings[21]].SetActive(dbGoodsVo!=null && dbGoodsVo.number>=_roleInfoVo.num);
                    Sliders[NameStrings[20]].value = dbGoodsVo != null ? (float)dbGoodsVo.number/(float)_roleInfoVo.num : 0;
                    Texts[NameStrings[20]].text = dbGoodsVo != null ? dbGoodsVo.number+"/"+_roleInfoVo.num : "0/"+_roleInfoVo.num;
                    var goodsVo = GoodsConfig.Instance.GetGoodsVOById(_roleInfoVo.item);
                    if (goodsVo != null)
                    {
                        Images[NameStrings[20]].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + goodsVo.icon);
                    }
                }
                // The suipian block is hidden when the role has no unlock item.
                GoGameObjects[NameStrings[20]].SetActive(_roleInfoVo.item > 0);
                // The price icon is diamond for type 1, gold for type 2 and a third sprite for any
                // other type.
                Images[NameStrings[12]].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + (_roleInfoVo.type == 1 ? "diamond_icon" : (_roleInfoVo.type == 2 ? "gold_icon" : "main_icon_05")));
                Texts[NameStrings[12]].text = _roleInfoVo.price.ToString();
            }
            else
            {
                // Remaining levels for the Tag: with totleLevel 10 and level 3 the tag shows 7. It
                // is hidden at 0 or below.
                var level = RoleLevelConfig.Instance.totleLevel -  _dbRoleVo.level;
                GoGameObjects["Tag"].SetActive(level > 0);
                Texts["Tag"].text = level.ToString();
            }
            // Disabled again after the value is set, as it is at init.
            Sliders[NameStrings[20]].enabled = false;
        }

        /// <summary>
        /// 隐藏角色
        /// </summary>
        private void HideRole()
        {
            // Must run while _roleInfoVo still points at the role being left, which is why
            // ChangeRole calls it first.
            if (!_roleGameObjects.ContainsKey(_roleInfoVo.id))
            {
                return;
            }
            _roleGameObjects[_roleInfoVo.id].SetActive(false);
        }

        /// <summary>
        /// 显示角色
        /// </summary>
        private void ShowRole()
        {
            GameObject go = null;
            // Reuses a cached model or spawns one. Each show resets position and rotation, scales
            // role id 2 to 0.7, and fires the CreateShow trigger when the model has an Animator.
            _roleGameObjects.TryGetValue(_roleInfoVo.id,out go);
            if (go == null)
            {
                go = InitRole();
            }
            if (go == null)
            {
                return;
            }
            go.SetActive(true);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = _roleInfoVo.id == 2 ? new Vector3(0.7f, 0.7f, 0.7f) : Vector3.one;
            var animator = go.GetComponent<Animator>();
            if (animator == null)
            {
                return;
            }
            animator.SetTrigger("CreateShow");
        }

        /// <summary>
        /// 改变角色
        /// </summary>
        private void ChangeRole()
        {
            //Hide Role
            HideRole();

            // Replaced only after HideRole, which reads the old id. Every role change goes through
            // here: the selection is saved to ResultManager, then the panel, model, stars and page
            // toggle are redrawn.
            _roleInfoVo = _roleInfoVos[_roleIndex];
            //save roleId
            ResultManager.Instance.roleid = _roleInfoVo.id;
            SetRoleData();
            //Show Role
            ShowRole();
            SetStar();
            SetPage();
            if (Role == null)
            {
                Role = GameObject.FindGameObjectWithTag("HomeRole");
            }
            // Plays the new role's configured sound on the Role object, which is looked up by tag
            // if it is not cached yet.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(_roleInfoVo.sound),Role);
        }

        /// <summary>
        /// 能量恢复
        /// </summary>
        private void Update()
        {
            // The flag is set by CheckEnergyTimer when energy is below five and cleared by
            // SetEnergy or a full refill.
            if (_isStartEnergyTime)
            {
                SetEnergyTimer();
            }
        }

        #endregion

        #region 逻辑方法区

        private void CheckDaliySign()
        {
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            // Nothing opens while the guide is unfinished or during the first game.
            if (_dbUserVo.guide <= GuideConfig.Instance.tstep)
            {
                return;
            }
            if (_dbUserVo.isFirstGame)
            {
                return;
            }
            // No sign record, or a first record whose date is not today, opens the daily sign
            // window. If today is already signed, a user with VIP level 0 or below gets the VIP
            // window instead.
            if (string.IsNullOrEmpty(_dbUserVo.DailySignRewards))
            {
                OnDailySignClick(null);
                return;
            }
            var times = _dbUserVo.DailySignRewards.Split(',');
            // Only the first comma-separated entry is read, as the last sign time.
            var time = DateTime.Parse(times[0]);
            if (time.Date != DateTime.Now.Date)
            {
                OnDailySignClick(null);
                return;
            }
            if (_dbUserVo.viplevel <= 0)
            {
                OnVipClick(null);
            }
        }

        private void CheckTask()
        {
            // Counts target tasks that are finished but not yet listed in any record's targetId,
            // and shows the count on the renwu badge.
            var taskVos = TaskConfig.Instance.GetByTypeTaskVos(TaskEnum.Target);
            if (taskVos == null || !taskVos.Any())
            {
                return;
            }
            var dbTasks = DBTaskManager.Instance.GetAllDbTaskVos;
            // Returning early here leaves the badge as it was.
            if (dbTasks == null || !dbTasks.Any())
            {
                return;
            }
            // Only target records are kept; their targetId lists name config task ids to leave
            // out.
            dbTasks = dbTasks.Where(x => x.type == TaskEnum.Target).ToArray();
            if (dbTasks.Any())
            {
                var dbTaskIds = dbTasks.Where(x => !string.IsNullOrEmpty(x.targetId)).Select(xx=>xx.targetId.Split(',').Select(o=>int.Parse(o)).ToArray()).ToArray();
                if (dbTaskIds.Any())
                {
                    // For example, a record with targetId 4,7 removes config tasks 4 and 7 from
                    // the count.
                    taskVos = taskVos.Where(x => !dbTaskIds.Any(xx => xx.Contains(x.id))).ToArray();
                }
            }
            if (!taskVos.Any())
            {
                return;
            }
            // types holds a task id and a required amount. A task counts when some record has that
            // task id and a progress at or above the amount, so types 3,10 and a record for task 3
            // at progress 12 counts one.
            var ids = taskVos.Select(x => x.types.Split(',').Select(xx=>int.Parse(xx)).ToArray()).ToArray();
            var count = ids.Count(x => dbTasks.Any(xx => xx.taskId == x[0] && !string.IsNullOrEmpty(xx.progress) && x[1]<=int.Parse(xx.progress)));
            Texts[NameStrings[18]].text = count.ToString();
            GoGameObjects[NameStrings[18]].SetActive(count > 0);
        }

        private void CheckEnergyTimer()
        {
            // At five or more there is nothing to restore.
            if (int.Parse(_energys[0])>=5)
            {
                return;
            }
            EnergyTimer = _energyRestoreTime[0] * 60;
            // An empty restore time fills energy to five, stamps the current time and writes the
            // string back.
            if (string.IsNullOrEmpty(_energys[1]))
            {
                _energys[1] = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                _energys[0] = "5";
                DBUserManager.Instance.UpdateData(DBUserEnum.Energy, string.Join(",", _energys));
                SetEnergy();
                return;
            }
            // Parsed with the invariant culture, which matches how every restore time in this
            // class is written.
            var restoreTime = DateTime.Parse(_energys[1], CultureInfo.InvariantCulture);
            var time = (DateTime.Now - restoreTime).TotalSeconds;
            _energyCount = int.Parse(_energys[0]);
            // Enough time has passed for every missing point. With count 2 and 1800 s periods, 3
            // points are missing, so 5400 s or more fills energy to five and stops the countdown.
            if (time >= (5-_energyCount)*EnergyTimer)
            {
                _isStartEnergyTime = false;
                _energys[0] = "5";
                DBUserManager.Instance.UpdateData(DBUserEnum.Energy, string.Join(",", _energys));
                SetEnergy();
                return;
            }
            _isStartEnergyTime = true;
            // Otherwise whole elapsed periods are added and the countdown resumes with what is left
            // of the current period, the restore time moving to the last period counted. For example,
            // 4000 s elapsed with 1800 s periods adds 2, moves the restore time 3600 s on and sets
            // _energyTime to 1800 - 400 = 1400.
            _energyTime = EnergyTimer - (float)(time % EnergyTimer);
            _energys[1] = restoreTime.AddSeconds((int)(time / EnergyTimer) * EnergyTimer).ToString(CultureInfo.InvariantCulture);
            _energys[0] = (int.Parse(_energys[0]) + (int)(time / EnergyTimer)).ToString();
            // These changes stay in _energys only; the store is written again when SetEnergyTimer
            // completes a period or a game spends energy.
            SetEnergy();
        }

        private void CheckMenu(bool isOpen)
        {
            // The Menu flag follows the tween, so OnMenuClick knows which way to play next.
            Bools[NameStrings[7]] = isOpen;
            if (isOpen)
            {
                Tweeners[NameStrings[2]].PlayForward();
            }
            else
            {
                Tweeners[NameStrings[2]].PlayBackwards();
            }
        }

        private void CheckHideAll()
        {
            // The top containers and the bottom bar are switched together.
            GoGameObjects[NameStrings[0] + "Container1"].SetActive(!_isHideAllButton);
            GoGameObjects[NameStrings[0] + "Container2"].SetActive(!_isHideAllButton);
            GoGameObjects[NameStrings[1]].SetActive(!_isHideAllButton);
        }

        private void CheckCheckPoint()
        {
            // GameStart shows once city or point is past 3, for example city 1 with point 4;
            // otherwise GameStartlock shows.
            bool isChange = _dbMapVo.city > 3 || _dbMapVo.point > 3;
            GoGameObjects[NameStrings[14]].SetActive(isChange);
            GoGameObjects[NameStrings[29]].SetActive(!isChange);
        }

        private void CheckLiBao()
        {
            // The xinshoulibao button stays visible until that pack has been bought.
            GoGameObjects[NameStrings[27]].SetActive(!_dbUserVo.IsBuyXinShouLiBao);
        }

        /// <summary>
        /// 推送消息
        /// </summary>
        private void CheckPush()
        {
            // Only the first pending push is handled: role buy, then the role upgrade guide, then
            // VIP. Only the VIP flag is cleared here; the role-buy flag is cleared when the player
            // changes role or a paid role purchase succeeds.
            if (ComUtils.IsPushRoleBuy)
            {
                // _wndType carries the role id from SetData. With no matching role, nothing
                // changes.
                var roleInfoVo = _roleInfoVos.FirstOrDefault(x => x.id == _wndType);
                if (roleInfoVo == null)
                {
                    return;
                }
                _roleIndex = _roleInfoVos.IndexOf(roleInfoVo);
                ChangeRole();
            }
            else if (ComUtils.IsPushRoleUpgrade)
            {
                GuideMananger.Instance.DoGuide(2);
            }
            else if (ComUtils.IsPushVip)
            {
                OnVipClick(null);
                ComUtils.IsPushVip = false;
            }
            
        }



        #endregion

        #region 对外方法区

        public void RefreshData()
        {
            // Redraws the same data as Show but leaves the role model, page toggle, tweens, pay
            // listener, xinshoulibao button and pushes untouched.
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            _dbMapVo = DBMapManager.Instance.dbMapVO;
            _dbRoleVo = DBRoleManager.Instance.GetDBRoleVOById(_roleInfoVo.id);
            _energys = DBUserManager.Instance.dbUserVO.energy.Split(',');
            SetStar();
            SetInfoData();
            SetRoleData();
            CheckTask();
            SetEnergy();
            CheckEnergyTimer();
        }

        /// <summary>
        /// 播放Pos
        /// </summary>
        /// <param name="isForward"></param>
        private void PlayPos(bool isForward)
        {
            // Covers every tween except Menu1's. Forward slides the bars out and backward brings
            // them back.
            foreach (var tween in Tweeners.Where(x=>!x.Key.Equals(NameStrings[2])))
            {
                if (isForward)
                {
                    tween.Value.PlayForward();
                }
                else
                {
                    tween.Value.PlayBackwards();
                }
            }
        }

        private IEnumerator WaitPlay(int type)
        {
            // Waits out the 0.3 s slide before hiding home and opening the target window.
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.HOME_WINDOW);
            WindowsManager.Instance.ShowWindow(type);
        }

        private IEnumerator WaitShop(bool isCash)
        {
            // Waits 0.2 s, slides out, waits for the 0.3 s tween, then opens the diamond or gold
            // shop with HOME_WINDOW as its second argument, without hiding home.
            yield return new WaitForSeconds(0.2f);
            PlayPos(true);
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.ShowWindow(isCash?WindowsType.LB_ZUANSHI_WINDOW:WindowsType.LB_JINBI_WINDOW,WindowsType.HOME_WINDOW);
        }



        #endregion

        #region 玩法按钮回调

        private void OnChanged1Click(bool arg0)
        {
            // Ignores the off event from the toggle being left, and a repeat of the current index,
            // which SetPage triggers. Picking a role by hand clears the role-buy push.
            if (!arg0 || _roleIndex == 0)
            {
                return;
            }
            _roleIndex = 0;
            ChangeRole();
            ComUtils.IsPushRoleBuy = false;
        }

        private void OnChanged2Click(bool arg0)
        {
            if (!arg0 || _roleIndex == 1)
            {
                return;
            }
            _roleIndex = 1;
            ChangeRole();
            ComUtils.IsPushRoleBuy = false;
        }

        private void OnChanged3Click(bool arg0)
        {
            if (!arg0 || _roleIndex == 2)
            {
                return;
            }
            _roleIndex = 2;
            ChangeRole();
            ComUtils.IsPushRoleBuy = false;
        }

        private void OnChanged4Click(bool arg0)
        {
            if (!arg0 || _roleIndex == 3)
            {
                return;
            }
            _roleIndex = 3;
            ChangeRole();
            ComUtils.IsPushRoleBuy = false;
        }

        private void OnChanged5Click(bool arg0)
        {
            if (!arg0 || _roleIndex == 4)
            {
                return;
            }
            _roleIndex = 4;
            ChangeRole();
            ComUtils.IsPushRoleBuy = false;
        }

        private void BuyRole()
        {
            // Adds the role at level 1 with its configured life, then redraws currencies, the role
            // panel, stars and the task badge. Callers must charge the price beforehand.
            DBRoleManager.Instance.AddOrUpdate(new DBRoleVO()
            {
                id = _roleInfoVo.id,
                level = 1,
                life = _roleInfoVo.life
            });
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            SetInfoData();
            SetRoleData();
            SetStar();
            CheckTask();
        }

        private void PayNotice(bool success)
        {
            // Reacts only to purchases this view has marked with _isCashBuy.
            if (!_isCashBuy)
            {
                return;
            }
            if (success)
            {
                BuyRole();
                var temp = LiBaoConfig.Instance.GetbyTypeLiBaoVo(_roleInfoVo.libaoId);
                if (temp == null || string.IsNullOrEmpty(temp.reward))
                {
                    return;
                }
                // The reward string is split into entries by # and into fields by comma, id then
                // amount; 101,5#202,1 gives [[101,5],[202,1]].
                var rewards = temp.reward.Split('#').Select(x => x.Split(',').Select(int.Parse).ToArray()).ToArray();
                if (!rewards.Any())
                {
                    return;
                }
                var des = string.Empty;
                for (int i = 0, count = rewards.Length; i < count; i++)
                {
                    var goodsVo = GoodsConfig.Instance.GetGoodsVOById(rewards[i][0]);
                    if (goodsVo == null)
                    {
                        continue;
                    }
                    // Subtype 5 goes to coins and 9 to cash; other goods go to the goods store.
                    // Entries with unknown ids are skipped and left out of the tip.
                    if (goodsVo.subtype == 5 || goodsVo.subtype == 9)
                    {
                        DBUserManager.Instance.AddData(goodsVo.subtype == 5 ? DBUserEnum.COINS : DBUserEnum.CASH, rewards[i][1]);
                    }
                    else
                    {
                        DBGoodsManager.Instance.AddOrUpdate(rewards[i][0], rewards[i][1]);
                    }
                    // Builds the tip text as each goods name followed by x and the amount, with
                    // two spaces between entries.
                    des += goodsVo.goodsname+" x" + rewards[i][1]+"  ";
                }
                SetInfoData();
                ComUtils.Tips(panel, des);
                AnalysisManager.Instance.Pay(_roleInfoVo.price);
                ComUtils.IsPushRoleBuy = false;
            }
            else
            {
                ComUtils.Tips(panel, "支付失败");
            }
        }

        private void OnGiftClick(GameObject go)
        {
            // Plays the click sound and hands the claim to GiftManager.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            GiftManager.Instance.GetGift();
        }

        private void OnEnergyBuyClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // Does nothing until _energyVo is set.
            if (_energyVo == null)
            {
                return;
            }
            // Type 1 costs cash and type 2 costs coins. A short balance shows a tip and opens the
            // matching shop through WaitShop.
            if (_energyVo.type == 1 && _energyVo.price > _dbUserVo.cash)
            {
                ComUtils.Tips(panel, LanguageConfig.Instance.GetValueByKey("ZSBZ"));
                FrameRefreshManager.Instance.StartCoroutine(WaitShop(true));
                return;
            }
            if (_energyVo.type == 2 && _energyVo.price > _dbUserVo.coins)
            {
                ComUtils.Tips(panel, LanguageConfig.Instance.GetValueByKey("JBBZ"));
                FrameRefreshManager.Instance.StartCoroutine(WaitShop(false));
                return;
            }
            // Any type other than 1 is charged in coins.
            DBUserManager.Instance.AddData(_energyVo.type == 1 ? DBUserEnum.CASH : DBUserEnum.COINS, -_energyVo.price);
            _energys[0] = (int.Parse(_energys[0]) + _energyVo.num).ToString();
            _energys[1] = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            // The third energy field counts purchases.
            _energys[2] = (int.Parse(_energys[2]) + 1).ToString();
            DBUserManager.Instance.UpdateData(DBUserEnum.Energy, string.Join(",", _energys));
            GoGameObjects[NameStrings[23]].SetActive(false);
            SetInfoData();
            SetEnergy();
        }

        private void OnEneryViewClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPos(true);
            // Opens the energy window with HOME_WINDOW as its second argument, without hiding
            // home. OnGameStartClick calls this with null when energy is empty.
            WindowsManager.Instance.ShowWindow(WindowsType.ENERGY_WINDOW,WindowsType.HOME_WINDOW);
        }

        /// <summary>
        /// 解锁关闭按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnJieSuoCloseClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            GoGameObjects[NameStrings[23]].SetActive(false);
        }

        private void OnJieSuoBuyClick(GameObject go)
        {
            AnalysisManager.Instance.Event("showshop");
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // Closes the jiesuo dialog and then runs the normal buy path for the current role.
            OnJieSuoCloseClick(null);
            OnBuyClick(null);
        }

        private void OnExchangeClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            var dbGoodsVo = DBGoodsManager.Instance.GetDBGoodsVOById(_roleInfoVo.item);
            // The held count is read again here before anything is spent.
            if (dbGoodsVo == null || dbGoodsVo.number <_roleInfoVo.num)
            {
                ComUtils.Tips(panel,LanguageConfig.Instance.GetValueByKey("DJBZ"));
                return;
            }
            // Spends num of the item, then adds the role at level 1 with its configured life.
            DBGoodsManager.Instance.AddOrUpdate(_roleInfoVo.item,-_roleInfoVo.num);
            DBRoleManager.Instance.AddOrUpdate(new DBRoleVO()
            {
                id = _roleInfoVo.id,
                level = 1,
                life = _roleInfoVo.life
            });
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            SetInfoData();
            SetRoleData();
            SetStar();
        }

        private void OnDailySignClick(GameObject go)
        {
            // go is null when this is called from code rather than a click, which skips the click
            // sound.
            if (go != null)
            {
                SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            }
            PlayPos(true);
            FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.DAILY_SIGN_WINDOW));
        }

        private void OnTaskClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPos(true);
            FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.TASK_WINDOW));
        }

        private void OnSoundClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // One flag drives both background music and sound effects.
            Bools[MenuItemStrings[2]] = !Bools[MenuItemStrings[2]];
            GoGameObjects["on"].SetActive(Bools[MenuItemStrings[2]]);
            GoGameObjects["off"].SetActive(!Bools[MenuItemStrings[2]]);
            SoundGlobalManager.Instance.StartUpBg(Bools[MenuItemStrings[2]]);
            SoundGlobalManager.Instance.StartUpEffect(Bools[MenuItemStrings[2]]);
        }

        private void OnSheZhiClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPos(true);
            FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.GAME_INTRO_WINDOW));
        }

        private void OnRankingClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
        }

        private void OnLiBaoClick(GameObject go)
        {
            // A null sender returns before any window opens or event is logged.
            if (go == null)
            {
                return;
            }
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            switch (go.name)
            {
                case "libao":
                    PlayPos(true);
                    FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.LB_JS_WINDOW));
                    break;
                case "GGjingping":
                    PlayPos(true);
                    FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.LB_GGJP_WINDOW));
                    break;
                case "GGhaohua":
                    PlayPos(true);
                    FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.LB_GGHH_WINDOW));
                    break;
                case "xinshoulibao":
                    PlayPos(true);
                    FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.LB_XS_WINDOW));
                    break;
            }
            // Logged for every sender, including names that match no case.
            AnalysisManager.Instance.Event("showshop");
        }

        private void OnGoodsClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPos(true);
            FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.STAGE_SHOP_WINDOW));
        }

        private void OnGameStartClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // Type 0 roles cannot be played, an unowned role opens the jiesuo dialog, and empty
            // energy opens the energy window; only an owned role with energy starts a game.
            if (_roleInfoVo.type == 0)
            {
                //not open
                ComUtils.Tips(panel,LanguageConfig.Instance.GetValueByKey("JSMYKF"));
                return;
            }
            if (DBRoleManager.Instance.GetDBRoleVOById(_roleInfoVo.id) == null)
            {
                GoGameObjects[NameStrings[23]].SetActive(true);
                Texts[NameStrings[23] + "Intro"].text = LanguageConfig.Instance.GetValueByKey("JSSWJSSFJS");
                Texts[NameStrings[23] + "jiesuo"].text= LanguageConfig.Instance.GetValueByKey("JIESUO");
                EventTriggerListener.Get(OnGameObjects[NameStrings[23] + "Buy"]).onClick = OnJieSuoBuyClick;
                return;
            }
            if (int.Parse(_energys[0]) <= 0)
            {
                ComUtils.Tips(panel,LanguageConfig.Instance.GetValueByKey("TLZB"));
                OnEneryViewClick(null);
                return;
            }
            // At full energy the restore time is reset to now, so the countdown starts from the
            // first point spent. For example, 5 becomes 4 with a new stamp, while 3 becomes 2 and
            // keeps the running stamp.
            if (int.Parse(_energys[0]) == 5)
            {
                _energys[1] = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            }
            _energys[0] = (_energyCount = int.Parse(_energys[0]) - 1).ToString();
            DBUserManager.Instance.UpdateData(DBUserEnum.Energy, string.Join(",", _energys));
            //当开始游戏的时候，要点击情报，先重置使用的技能次数
            ComUtils.IsResurgence = false; //不复活
            // Clears the revive flag, skill count and revive count before the run begins.
            ComUtils.UseSkillCount = 0;
            ResultManager.Instance.Resurgence = 0;
            // Home hides before the scene switch, and the loading window gets GAME_START_WINDOW as
            // its second argument.
            WindowsManager.Instance.HideWindow(WindowsType.HOME_WINDOW);
            ScenesManager.Instance.ShowScene(SceneID.UnLimitSceneID);
            WindowsManager.Instance.ShowWindow(WindowsType.LOADDING_WINDOW, WindowsType.GAME_START_WINDOW);
        }

        private void OnCheckPointStartClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            if (ComUtils.IsPushRoleBuy)
            {
                WindowsManager.Instance.ShowWindow(WindowsType.LB_ROLE_WINDOW,_roleInfoVo.libaoId);
                return;
            }
            // The home buttons stay hidden until SetHideAllButton(false) is called, which other
            // code can reach through ComUtils.IsHideAllButton.
            SetHideAllButton(true);
            WindowsManager.Instance.ShowWindow(WindowsType.LIMIT_WINDOW);
        }

        private void OnBuyClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            if (_roleInfoVo.type == 0)
            {
                return;
            }
            if (_roleInfoVo.type == 3)
            {
                // Real-money roles are paid and granted by their pack window, not by this view's
                // PayNotice.
                WindowsManager.Instance.ShowWindow(WindowsType.LB_ROLE_WINDOW,_roleInfoVo.libaoId);
                return;
            }
            // Marked as not a real-money purchase, so a later payment result is ignored by
            // PayNotice.
            _isCashBuy = false;
            if (_roleInfoVo.type == 2 && _roleInfoVo.price > _dbUserVo.coins)
            {
                ComUtils.Tips(panel,"金币不足！");
                FrameRefreshManager.Instance.StartCoroutine(WaitShop(false));
                return;
            }
            if (_roleInfoVo.type == 1 && _roleInfoVo.price > _dbUserVo.cash)
            {
                ComUtils.Tips(panel, "钻石不足！");
                FrameRefreshManager.Instance.StartCoroutine(WaitShop(true));
                return;
            }
            // Charges cash for type 1 and coins for any other type, then records the role.
            DBUserManager.Instance.AddData(_roleInfoVo.type == 1 ? DBUserEnum.CASH : DBUserEnum.COINS, -_roleInfoVo.price);
            BuyRole();
        }

        private void OnUpgradeClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPos(true);
            // Slides out and opens the role upgrade window once the tween has finished.
            FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.ROLE_UPGRADE_WINDOW));
        }

        private void OnNextClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // Wraps around: with 5 roles, index 4 becomes -1 and then 0.
            if (_roleIndex >= _roleInfoVos.Count-1)
            {
                _roleIndex = -1;
            }
            _roleIndex++;
            ChangeRole();
            ComUtils.IsPushRoleBuy = false;
        }

        private void OnUpClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // Wraps around: index 0 becomes the role count and then drops to the last role.
            if (_roleIndex <= 0)
            {
                _roleIndex = _roleInfoVos.Count;
            }
            _roleIndex--;
            ChangeRole();
            ComUtils.IsPushRoleBuy = false;
        }

        private void OnMenuClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // The key is the clicked object's name, Menu, as stored by InitTranform.
            if (Bools[go.name])
            {
                CheckMenu(false);
            }
            else
            {
                CheckMenu(true);
            }
        }

        private void OnVipClick(GameObject go)
        {
            // go is null when CheckDaliySign or CheckPush opens the VIP window from code, which
            // skips the click sound.
            if (go != null)
            {
                SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            }
            PlayPos(true);
            FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.VIP_WINDOW));
            AnalysisManager.Instance.Event("showshop");
        }

        private void OnAddCashClick(GameObject go)
        {
            // Gold and Diamond both open the diamond shop.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPos(true);
            FrameRefreshManager.Instance.StartCoroutine(WaitPlay(WindowsType.DIAMOND_SHOP_WINDOW));
            AnalysisManager.Instance.Event("showshop");
        }

        #endregion

        #region 声音

        private void InitBgSound()
        {
            // Plays sound 1001 on the object tagged HomeCamera. This runs from Init and from each
            // SetData with a non-null argument, and does nothing when no such object exists.
            var sound = GameObject.FindGameObjectWithTag("HomeCamera");
            if (sound == null)
            {
                return;
            }
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1001), sound);
        }

        #endregion

        #region get set

        private GameObject _cameraTransform;
        private GameObject _role;

        public GameObject CameraTransform
        {
            get { return _cameraTransform; }
            set { _cameraTransform = value; }
        }

        /// <summary>
        /// Model root found by the HomeRole tag; InitRole and ChangeRole fill it when it is still
        /// null.
        /// </summary>
        public GameObject Role
        {
            get { return _role; }
            set { _role = value; }
        }

        #endregion

        private void Tips(string tips)
        {
            // Spawns a pooled MessagePanel under panel and writes the text into its first Text
            // child.
            GameObject tip = PoolManager.Instance.GetHUDPrefab("MessagePanel");
            tip.transform.SetParent(panel, false);
            tip.GetComponentInChildren<Text>().text = tips;
        }
    }
}
