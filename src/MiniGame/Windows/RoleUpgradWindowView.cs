/*
 * Shows the role upgrade panel: star and blood rows for the role's current level and life, bonus
 * percentages, price labels, and two actions. One action upgrades a single level and the other
 * upgrades through every remaining level. Init finds the named children once and caches them in
 * dictionaries keyed by child name. Show, and RefreshData when login data changes, reload the user
 * and role records and repaint from config. Price is paid from cash or coins directly, or, when
 * the role's xianjin is 3, through the upgrade pay window, whose result comes back through
 * PayNotice while this window is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LitJson;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Scenes;
using MiniGame.VO;
using SDK.Pay;
using SDK.UMeng;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Windows
{
    public class RoleUpgradWindowView : BasicWindow
    {
        public override int layer
        {
            get { return WindowsLayer.WindowLayer_3; }
        }

        public override string viewName
        {
            get { return "UpgradeWnd"; }
        }

        protected override bool ismodel
        {
            get { return true; }
        }

        /// <summary>
        /// 用户数据
        /// </summary>
        private DBUserVO _dbUserVo;

        /// <summary>
        /// 角色数据
        /// </summary>
        private DBRoleVO _dbRoleVo;

        /// <summary>
        /// 角色配置
        /// </summary>
        private RoleInfoVO _roleInfoVo;

        /// <summary>
        /// 角色等级配置
        /// </summary>
        private RoleLevelVO _roleLevelVo;

        /// <summary>
        /// 花费
        /// </summary>
        private decimal _cost;

        /// <summary>
        /// Parsed from the comma-separated single and more fields of a level config; at least three
        /// entries are needed before either array is used.
        /// </summary>
        private decimal[] _singleInts;
        private decimal[] _moreInts;

        /// <summary>
        /// Child names looked up under the panel; the code addresses them by index (0 Container
        /// through 9 yanhua), so this order must stay aligned with InitTrans and every
        /// NameStrings[n] use.
        /// </summary>
        private readonly string[] NameStrings = {"Container", "Close", "Star", "Blood", "Addition", "Diamonde", "Gold", "Together", "Upgrade", "yanhua"};
        /// <summary>
        /// Slot names shared by the Star and Blood rows; InitStar, InitBlood and Upgrade map a
        /// level or life value n to StarStrings[n - 2], so Star2 is the slot lit once the value
        /// reaches 2.
        /// </summary>
        private readonly string[] StarStrings = {"Star2", "Star3", "Star4", "Star5"};
        private readonly string[] AdditionStrings = {"GoldValue", "DiamondValue"};

        private readonly List<Transform> Transforms = new List<Transform>();
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Star and Blood rows, each mapping a slot name to its star, Front and Effect child
        /// objects.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, GameObject>>> GoDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, GameObject>>>();
        /// <summary>
        /// Texts and Images take keys from both NameStrings and AdditionStrings; the names differ,
        /// so entries from the two sets don't overwrite each other.
        /// </summary>
        private readonly Dictionary<string, Text> Texts = new Dictionary<string, Text>();
        private readonly Dictionary<string, Image> Images = new Dictionary<string, Image>();
        private readonly Dictionary<string, GameObject> GoGameObjects = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();

        /// <summary>
        /// Pending paid upgrade: 1 for one level, 2 for all remaining levels, -1 for none; set
        /// before the pay window opens and consumed when PayNotice reports success.
        /// </summary>
        private int _upgradeType = -1;

        public RoleUpgradWindowView()
        {
        }

        public override void Init()
        {
            base.Init();
            // InitButtonName sets the two bonus captions from language config; the child lookup
            // must fill Transforms before InitTrans walks it.
            InitButtonName();
            ComUtils.GetTransformInChild(panel, NameStrings, Transforms);
            InitTrans();
        }

        public override void Show()
        {
            // Role id comes from ResultManager; records and config are loaded before the Init
            // painters read them, then base.Show makes the panel visible and the container slides
            // in.
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            _dbRoleVo = DBRoleManager.Instance.GetDBRoleVOById(ResultManager.Instance.roleid);
            _roleInfoVo = RoleInfoConfig.Instance.GetByIdRoleInfo(ResultManager.Instance.roleid);
            InitStar();
            InitBlood();
            InitInfo();
            InitAddition();
            base.Show();
            PlayPosition(true);
            // Pay results are listened to while the window is visible; Hide removes the same
            // handler.
            PayDelegate.Instance.AddPay(PayNotice);
        }

        public override void Hide()
        {
            PayDelegate.Instance.RemovePay(PayNotice);
            base.Hide();
        }

        public override void Dispose()
        {
            // Detaches click handlers and kills the tweens kept alive by SetAutoKill(false) before
            // the caches are cleared.
            foreach (var go in OnGameObjects.Values)
            {
                EventTriggerListener.Get(go).onClick = null;
            }
            foreach (var tweener in Tweeners.Values)
            {
                tweener.Kill();
            }
            Transforms.Clear();
            Tweeners.Clear();
            GoDictionary.Clear();
            Images.Clear();
            Texts.Clear();
            GoGameObjects.Clear();
            _dbUserVo = null;
            _dbRoleVo = null;
            base.Dispose();
        }

        /// <summary>
        /// 初始化按钮名称
        /// </summary>
        private void InitButtonName()
        {
            panel.Find("Container/Addition/CoinsJia").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("CoinsJiaCheng");
            panel.Find("Container/Addition/GoodsJia").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("GoodsTimeJiaCheng");
        }

        /// <summary>
        /// 初始化Trans
        /// </summary>
        private void InitTrans()
        {
            // Nothing to wire if the lookup found no children.
            if (!Transforms.Any()) return;
            for (int i = 0, max = Transforms.Count; i < max; i++)
            {
                if (Transforms[i].name.Equals(NameStrings[0]))
                {
                    // From() makes the container move from local y -1000 to its laid-out position
                    // in 0.3 s; it is paused and not auto-killed so PlayPosition can replay it
                    // forward on show and backward on close.
                    Tweeners[Transforms[i].name] = Transforms[i].DOLocalMoveY(-1000, 0.3f).From();
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                }
                else if (Transforms[i].name.Equals(NameStrings[1]))
                {
                    var go = Transforms[i].gameObject;
                    OnGameObjects[Transforms[i].name] = go;
                    EventTriggerListener.Get(go).onClick = OnCloseClick;
                }
                else if (Transforms[i].name.Equals(NameStrings[2]) || Transforms[i].name.Equals(NameStrings[3]))
                {
                    // For Star and Blood, each slot found among Star2 to Star5 is indexed by its
                    // star, Front and Effect children; a row with no slots is skipped and gets no
                    // entry.
                    var starTrans = new List<Transform>();
                    ComUtils.GetTransformInChild(Transforms[i], StarStrings, starTrans);
                    if (!starTrans.Any()) continue;
                    var objectDictionary = new Dictionary<string, Dictionary<string, GameObject>>();
                    for (int j = 0, max2 = starTrans.Count; j < max2; j++)
                    {
                        objectDictionary[starTrans[j].name] = new Dictionary<string, GameObject> {{"star", starTrans[j].FindChild("star").gameObject}, {"Front", starTrans[j].FindChild("Front").gameObject}, {"Effect", starTrans[j].FindChild("Effect").gameObject}};
                    }
                    GoDictionary[Transforms[i].name] = objectDictionary;
                }
                else if (Transforms[i].name.Equals(NameStrings[4]))
                {
                    var additionTrans = new List<Transform>();
                    ComUtils.GetTransformInChild(Transforms[i], AdditionStrings, additionTrans);
                    if (!additionTrans.Any()) continue;
                    for (int j = 0, max2 = additionTrans.Count; j < max2; j++)
                    {
                        // Value labels keyed by their own names (GoldValue, DiamondValue) so
                        // InitAddition can find them.
                        Texts[additionTrans[j].name] = additionTrans[j].GetComponent<Text>();
                    }
                }
                else if (Transforms[i].name.Equals(NameStrings[5]) || Transforms[i].name.Equals(NameStrings[6]))
                {
                    // Price groups keep icon, amount text and root object; the root lets
                    // InitAddition hide the whole group at max level.
                    Images[Transforms[i].name] = Transforms[i].FindChild("Icon").GetComponent<Image>();
                    Texts[Transforms[i].name] = Transforms[i].FindChild("Text").GetComponent<Text>();
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                }
                else if (Transforms[i].name.Equals(NameStrings[7]))
                {
                    var go = Transforms[i].gameObject;
                    OnGameObjects[Transforms[i].name] = go;
                    // Together runs the all-levels upgrade and Upgrade the single-level one; the
                    // child Image is kept so InitInfo can grey the button out at max level.
                    EventTriggerListener.Get(go).onClick = OnOneUpgradeClick;
                    Buttons[Transforms[i].name] = Transforms[i].GetComponent<Button>();
                    Images[Transforms[i].name] = Transforms[i].FindChild("Image").GetComponent<Image>();
                }
                else if (Transforms[i].name.Equals(NameStrings[8]))
                {
                    var go = Transforms[i].gameObject;
                    OnGameObjects[Transforms[i].name] = go;
                    EventTriggerListener.Get(go).onClick = OnUpgradeClick;
                    Buttons[Transforms[i].name] = Transforms[i].GetComponent<Button>();
                    Images[Transforms[i].name] = Transforms[i].FindChild("Image").GetComponent<Image>();
                }
                else if (Transforms[i].name.Equals(NameStrings[9]))
                {
                    // yanhua stays as the prefab set it until Upgrade reaches the last level and
                    // shows it.
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                }
            }
        }

        /// <summary>
        /// 初始化星级
        /// </summary>
        private void InitStar()
        {
            // Resets every slot to unlit (Front shown, star and Effect hidden), then lights the
            // first level - 1 slots; e.g. level 3 lights Star2 and Star3 and leaves Star4 and
            // Star5 dark.
            if (!GoDictionary.ContainsKey(NameStrings[2])) return;
            for (int i = 0, max = GoDictionary[NameStrings[2]].Count; i < max; i++)
            {
                GoDictionary[NameStrings[2]][StarStrings[i]]["star"].SetActive(false);
                GoDictionary[NameStrings[2]][StarStrings[i]]["Front"].SetActive(true);
                GoDictionary[NameStrings[2]][StarStrings[i]]["Effect"].SetActive(false);
            }
            for (int i = 0, max = _dbRoleVo.level - 1; i < max; i++)
            {
                GoDictionary[NameStrings[2]][StarStrings[i]]["star"].SetActive(true);
                GoDictionary[NameStrings[2]][StarStrings[i]]["Front"].SetActive(false);
            }
        }

        /// <summary>
        /// 初始化寿命
        /// </summary>
        private void InitBlood()
        {
            // Same reset-then-light pass as InitStar for the Blood row, driven by life; life 1
            // lights nothing.
            if (!GoDictionary.ContainsKey(NameStrings[3])) return;
            for (int i = 0, max = GoDictionary[NameStrings[3]].Count; i < max; i++)
            {
                GoDictionary[NameStrings[3]][StarStrings[i]]["star"].SetActive(false);
                GoDictionary[NameStrings[3]][StarStrings[i]]["Front"].SetActive(true);
                GoDictionary[NameStrings[3]][StarStrings[i]]["Effect"].SetActive(false);
            }
            for (int i = 0, max = _dbRoleVo.life - 1; i < max; i++)
            {
                GoDictionary[NameStrings[3]][StarStrings[i]]["star"].SetActive(true);
                GoDictionary[NameStrings[3]][StarStrings[i]]["Front"].SetActive(false);
            }
        }

        private void InitInfo()
        {
            // Prices are for the next level, so a role at level 2 reads config level 3; when that
            // config is null both labels show "0".
            var levelVO = RoleLevelConfig.Instance.GetRoleLeveVO(_dbRoleVo.level + 1);
            // Both price icons take the same sprite chosen by xianjin, with one fallback for any
            // value other than 1 or 2.
            Images[NameStrings[5]].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + (_roleInfoVo.xianjin == 1 ? "4100" : _roleInfoVo.xianjin == 2 ? "1000" : "main_icon_05"));
            Images[NameStrings[6]].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + (_roleInfoVo.xianjin == 1 ? "4100" : _roleInfoVo.xianjin == 2 ? "1000" : "main_icon_05"));
            // Diamonde shows the total from the next level to the end via GetUpgradePrice, or for
            // xianjin 3 the third more entry of the next level; Gold shows the next level's single
            // entry at index xianjin - 1.
            Texts[NameStrings[5]].text = levelVO != null ? (_roleInfoVo.xianjin != 3) ? GetUpgradePrice(_roleInfoVo.xianjin, levelVO).ToString() : levelVO.more.Split(',')[2] : "0";
            Texts[NameStrings[6]].text = levelVO != null ? levelVO.single.Split(',')[_roleInfoVo.xianjin - 1] : "0";
            // Both upgrade buttons are enabled, white and wired only while config has a level
            // above the role's; otherwise they are greyed and their click handlers removed.
            if (RoleLevelConfig.Instance.totleLevel > _dbRoleVo.level)
            {
                Buttons[NameStrings[7]].interactable = true;
                Images[NameStrings[7]].color = Color.white;
                Buttons[NameStrings[8]].interactable = true;
                Images[NameStrings[8]].color = Color.white;
                EventTriggerListener.Get(OnGameObjects[NameStrings[7]]).onClick = OnOneUpgradeClick;
                EventTriggerListener.Get(OnGameObjects[NameStrings[8]]).onClick = OnUpgradeClick;
            }
            else
            {
                Buttons[NameStrings[7]].interactable = false;
                Images[NameStrings[7]].color = Color.gray;
                Buttons[NameStrings[8]].interactable = false;
                Images[NameStrings[8]].color = Color.gray;
                EventTriggerListener.Get(OnGameObjects[NameStrings[7]]).onClick = null;
                EventTriggerListener.Get(OnGameObjects[NameStrings[8]]).onClick = null;

            }
        }

        /// <summary>
        /// 初始化加成
        /// </summary>
        private void InitAddition()
        {
            // Bonuses come from the current level's config, skill3 for GoldValue and askill for
            // DiamondValue, shown as percentages; e.g. 0.15 shows "15%", and a missing config
            // shows "无".
            var levelVO = RoleLevelConfig.Instance.GetRoleLeveVO(_dbRoleVo.level);
            if (Texts.ContainsKey(AdditionStrings[0]))
            {
                Texts[AdditionStrings[0]].text = levelVO != null ? (levelVO.skill3 * 100f) + "%" : "无";
            }
            if (Texts.ContainsKey(AdditionStrings[1]))
            {
                Texts[AdditionStrings[1]].text = levelVO != null ? (levelVO.askill * 100f) + "%" : "无";
            }
            // The price groups are hidden once the role is at the top configured level.
            GoGameObjects[NameStrings[5]].SetActive(RoleLevelConfig.Instance.totleLevel > _dbRoleVo.level);
            GoGameObjects[NameStrings[6]].SetActive(RoleLevelConfig.Instance.totleLevel > _dbRoleVo.level);
        }

        /// <summary>
        /// 获取升级价格
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="level">当前等级VO</param>
        /// <returns></returns>
        private int GetUpgradePrice(int type, RoleLevelVO level)
        {
            // Sums the more entry for the given type from the given level upward until config
            // returns null or a level's more has fewer than three entries; e.g. type 1 with more
            // "10,20,30" at level 3, "15,25,35" at level 4 and nothing at 5 returns 25. The
            // decimal total is truncated to int, and type 3 returns 0.
            var single = new decimal(0);
            while (level != null && type != 3)
            {
                if (!string.IsNullOrEmpty(level.more))
                {
                    // Written to the field _moreInts, so it holds the last parsed level after the
                    // call.
                    _moreInts = level.more.Split(',').Select(x => decimal.Parse(x)).ToArray();
                }
                else _moreInts = null;
                if (_moreInts == null || _moreInts.Length < 3) break;
                single += (type == 1) ? _moreInts[0] : (type == 2 ? _moreInts[1] : _moreInts[2]);
                level = RoleLevelConfig.Instance.GetRoleLeveVO(level.level + 1);
            }
            return (int) single;
        }

        /// <summary>
        /// 升级
        /// </summary>
        private void Upgrade(int level, int life)
        {
            // The new values are written and persisted before repainting, so the slot indices
            // below use the updated level and life.
            _dbRoleVo.level = level;
            _dbRoleVo.life = life;
            DBRoleManager.Instance.AddOrUpdate(_dbRoleVo);
            // Lights only the newly reached slot (value - 2) and shows its Effect; earlier slots
            // keep the state InitStar and InitBlood gave them.
            GoDictionary[NameStrings[2]][StarStrings[_dbRoleVo.level - 2]]["star"].SetActive(true);
            GoDictionary[NameStrings[2]][StarStrings[_dbRoleVo.level - 2]]["Front"].SetActive(false);
            GoDictionary[NameStrings[3]][StarStrings[_dbRoleVo.life - 2]]["star"].SetActive(true);
            GoDictionary[NameStrings[3]][StarStrings[_dbRoleVo.life - 2]]["Front"].SetActive(false);
            GoDictionary[NameStrings[2]][StarStrings[_dbRoleVo.level - 2]]["Effect"].SetActive(true);
            GoDictionary[NameStrings[3]][StarStrings[_dbRoleVo.life - 2]]["Effect"].SetActive(true);
            // InitInfo re-checks the top level, so the buttons are disabled right after the last
            // upgrade.
            InitAddition();
            InitInfo();
            // At the top level a sound plays and yanhua is shown.
            if (RoleLevelConfig.Instance.totleLevel <= _dbRoleVo.level)
            {
                SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1013), panel.parent.gameObject);
                GoGameObjects[NameStrings[9]].SetActive(true);
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // Repaints from freshly loaded user and role records without replaying the slide-in;
            // _roleInfoVo keeps the config loaded at Show.
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            _dbRoleVo = DBRoleManager.Instance.GetDBRoleVOById(ResultManager.Instance.roleid);
            InitStar();
            InitBlood();
            InitInfo();
            InitAddition();
        }

        private void PlayPosition(bool isForward)
        {
            if (isForward)
                Tweeners[NameStrings[0]].PlayForward();
            else
                Tweeners[NameStrings[0]].PlayBackwards();
        }

        private IEnumerator HideStop()
        {
            // Waits 0.3 s, the length of the container tween played backward, before hiding this
            // window and showing the home window; a set IsPushRoleUpgrade flag is cleared and
            // turned into IsPushVip.
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.ROLE_UPGRADE_WINDOW);
            if (ComUtils.IsPushRoleUpgrade)
            {
                ComUtils.IsPushVip = true;
                ComUtils.IsPushRoleUpgrade = false;
            }
            WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW);
        }

        private void Upgrade()
        {
            // Applies the pending paid upgrade using the _roleLevelVo the click handler fetched;
            // the reset to -1 means a later pay result applies no upgrade.
            if (_upgradeType == 1)
            {
                 Upgrade(_roleLevelVo.level, _roleLevelVo.life);
            }
            if (_upgradeType == 2)
            {
                FrameRefreshManager.Instance.StartCoroutine(WaitUpgrade());
            }
            _upgradeType = -1;
        }

        private void PayNotice(bool isSuccess)
        {
            // On success the upgrade is applied before _cost is reported to analytics as a float;
            // on failure a tip is shown and the role is unchanged.
            if (isSuccess)
            {
                Upgrade();
                AnalysisManager.Instance.Pay((float)_cost);
            }
            else
            {
                ComUtils.Tips(panel, "支付失败");
            }
        }

        private void OnCloseClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // Slides the container out; HideStop closes the window once the tween has had time to
            // finish.
            PlayPosition(false);
            FrameRefreshManager.Instance.StartCoroutine(HideStop());
        }

        private void OnUpgradeClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            if (RoleLevelConfig.Instance.totleLevel <= _dbRoleVo.level)
            {
                ComUtils.Tips(panel, "当前角色已升至满级");
            }
            // Single-level upgrade needs the next level's config and a single field of at least
            // three numbers, else it returns without charging.
            _roleLevelVo = RoleLevelConfig.Instance.GetRoleLeveVO(_dbRoleVo.level + 1);
            if (_roleLevelVo == null) return;
            if (!string.IsNullOrEmpty(_roleLevelVo.single))
            {
                _singleInts = _roleLevelVo.single.Split(',').Select(x => decimal.Parse(x)).ToArray();
            }
            else _singleInts = null;
            if (_singleInts == null || _singleInts.Length < 3) return;


            // xianjin 3 records a pending one-level upgrade and opens the pay window with the
            // target level; the upgrade itself happens in PayNotice.
            if (_roleInfoVo.xianjin == 3)
            {
                _upgradeType = 1;
                ComUtils.IsMoreUpgrade = false;
                WindowsManager.Instance.ShowWindow(WindowsType.UPGRADE_PAY_WINDOW, _roleLevelVo.level);
                return;
            }
            // xianjin 1 compares single[0] against cash and xianjin 2 compares single[1] against
            // coins, truncated to int; a shortfall shows a tip and moves to the matching shop.
            if (_roleInfoVo.xianjin == 1 && (int) _singleInts[0] > _dbUserVo.cash)
            {
                ComUtils.Tips(panel, "钻石不足！");
                FrameRefreshManager.Instance.StartCoroutine(WaitShop(true));
                return;
            }
            else if (_roleInfoVo.xianjin == 2 && (int) _singleInts[1] > _dbUserVo.coins)
            {
                ComUtils.Tips(panel, "金币不足！");
                FrameRefreshManager.Instance.StartCoroutine(WaitShop(false));
                return;
            }

            decimal price = (_roleInfoVo.xianjin == 1) ? _singleInts[0] : _singleInts[1];
            _cost = price;
            // The price is deducted as a negative amount before upgrading; e.g. single "50,300,6"
            // with xianjin 2 takes 300 coins.
            DBUserManager.Instance.AddData((_roleInfoVo.xianjin == 1) ? DBUserEnum.CASH : DBUserEnum.COINS, -(int) price);
            Upgrade(_roleLevelVo.level, _roleLevelVo.life);
        }

        private void OnOneUpgradeClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            if (RoleLevelConfig.Instance.totleLevel <= _dbRoleVo.level)
            {
                ComUtils.Tips(panel, "当前角色已升至满级");
            }
            // All-levels upgrade; the price is the sum GetUpgradePrice builds from the next level
            // to the end.
            _roleLevelVo = RoleLevelConfig.Instance.GetRoleLeveVO(_dbRoleVo.level + 1);
            if (_roleLevelVo == null) return;
            // xianjin 3 records a pending all-levels upgrade (type 2) and leaves the steps to
            // PayNotice.
            if (_roleInfoVo.xianjin == 3)
            {
                _upgradeType = 2;
                ComUtils.IsMoreUpgrade = true;
                WindowsManager.Instance.ShowWindow(WindowsType.UPGRADE_PAY_WINDOW, _roleLevelVo.level);
                return;
            }

            var price = GetUpgradePrice(_roleInfoVo.xianjin, _roleLevelVo);
            if (_roleInfoVo.xianjin == 1 && price > _dbUserVo.cash)
            {
                ComUtils.Tips(panel, "钻石不足！");
                FrameRefreshManager.Instance.StartCoroutine(WaitShop(true));
                return;
            }
            else if (_roleInfoVo.xianjin == 2 && price > _dbUserVo.coins)
            {
                ComUtils.Tips(panel, "金币不足！");
                FrameRefreshManager.Instance.StartCoroutine(WaitShop(false));
                return;
            }
            _cost = price;

            // The whole sum is charged at once, then WaitUpgrade steps through the levels one by
            // one for the animation.
            DBUserManager.Instance.AddData((_roleInfoVo.xianjin == 1) ? DBUserEnum.CASH : DBUserEnum.COINS, -price);
            FrameRefreshManager.Instance.StartCoroutine(WaitUpgrade());
        }

        private IEnumerator WaitShop(bool isCash)
        {
            // Waits 0.2 s so the tip is seen, slides the container out, waits for the 0.3 s tween,
            // then opens the diamond shop for cash or the gold shop for coins, passing
            // ROLE_UPGRADE_WINDOW as its argument.
            yield return new WaitForSeconds(0.2f);
            PlayPosition(false);
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.ShowWindow((isCash ? WindowsType.LB_ZUANSHI_WINDOW : WindowsType.LB_JINBI_WINDOW), WindowsType.ROLE_UPGRADE_WINDOW);
        }

        private IEnumerator WaitUpgrade()
        {
            // Close is unwired while steps run so the window can't be closed mid-sequence; each
            // step upgrades to _roleLevelVo, fetches the next level and waits 0.5 s. E.g. from
            // level 2 with config up to 5 it steps to 3, 4 and 5 over about 1.5 s, then restores
            // the close handler.
            EventTriggerListener.Get(OnGameObjects[NameStrings[1]]).onClick = null;
            while (_roleLevelVo != null)
            {
                Upgrade(_roleLevelVo.level, _roleLevelVo.life);
                _roleLevelVo = RoleLevelConfig.Instance.GetRoleLeveVO(_dbRoleVo.level + 1);
                yield return new WaitForSeconds(0.5f);
            }
            EventTriggerListener.Get(OnGameObjects[NameStrings[1]]).onClick = OnCloseClick;
        }

        private void Tips(string tips)
        {
            // Takes a pooled MessagePanel HUD prefab, parents it under the panel keeping its local
            // layout, and sets the first Text found in its children.
            var prefab = PoolManager.Instance.GetHUDPrefab("MessagePanel");
            prefab.transform.SetParent(panel, false);
            prefab.GetComponentInChildren<Text>().text = tips;
        }
    }
}
