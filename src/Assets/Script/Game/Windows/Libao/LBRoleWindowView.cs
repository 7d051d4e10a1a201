/*
 * Shows a modal window for a character pack. Init finds the named child transforms once and caches
 * their Text, Image and GameObject references in dictionaries keyed by name. SetData picks the
 * pack config and records which window to reopen on close. Show fills the intro, name, icon,
 * unlock label, up to two reward slots and the buy caption, then slides the panel in. Show
 * registers PayNotice with PayDelegate and Hide removes it, so payment results reach the window
 * only while it is shown. A successful payment stores the character and grants the rewards of the
 * pack linked to it. Closing slides the panel out, hides it and opens the home window or the
 * recorded window.
 */
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.LiBao;
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.VO;
using MiniGame.Windows;
using SDK.Pay;
using SDK.Reference;
using SDK.UMeng;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBRoleWindowView : BasicWindow
    {
        /// <summary>
        /// Child names looked up under the panel. The code indexes this array by position: 0 is the
        /// buy button, 1 close, 2 intro, 3 icon, 4 the goods container, 5 name, 6 the unlock label.
        /// Reordering it changes which control each step touches.
        /// </summary>
        private readonly string[] _transformStrings = new[] { "get", "close", "Intro", "Icon", "Goods", "Name", "JieSuoName" };

        /// <summary>
        /// Names of the two reward slots under the goods container. InitGoods reads exactly these
        /// two entries, so the slot lists below hold two items in this order.
        /// </summary>
        private readonly string[] _goodsStrings = new[] { "Item1", "Item2" };

        /// <summary>
        /// Filled in Init by GetTransformInChild with the panel children whose names appear in
        /// _transformStrings. If it stays empty, InitTransform does nothing.
        /// </summary>
        private readonly List<Transform> _transformTransforms = new List<Transform>();

        private readonly List<Transform> _goodsTransforms = new List<Transform>();

        /// <summary>
        /// Objects whose visibility is toggled by name: the intro (shown when a price is shown) and
        /// the two reward slots.
        /// </summary>
        private readonly Dictionary<string, GameObject> _goGameObjects = new Dictionary<string, GameObject>();

        /// <summary>
        /// Every object given a click handler, so Dispose can clear the handlers.
        /// </summary>
        private readonly Dictionary<string, GameObject> _onGameObjects = new Dictionary<string, GameObject>();

        /// <summary>
        /// Holds only the panel slide tween, keyed by viewName. Auto-kill is off, so the same tween
        /// is replayed forward on Show and backwards on close.
        /// </summary>
        private readonly Dictionary<string, Tweener> _tweeners = new Dictionary<string, Tweener>();

        /// <summary>
        /// Keyed by child name. The reward slot icons share this dictionary under the keys Item1
        /// and Item2.
        /// </summary>
        private readonly Dictionary<string, Image> _images = new Dictionary<string, Image>();

        private readonly Dictionary<string, Text> _texts = new Dictionary<string, Text>();

        /// <summary>
        /// The slot lists are indexed by reward position, in _goodsStrings order, so entry i of a
        /// reward string goes to slot i.
        /// </summary>
        private readonly List<Image> _goodsImages = new List<Image>();

        private readonly List<Text> _goodsTexts = new List<Text>();

        private readonly List<GameObject> _goodsGameObjects = new List<GameObject>();

        private LiBaoVo _liBaoVo = null;

        /// <summary>
        /// The character the current pack unlocks. It is null for any pack that is not one of the
        /// three character types, and then buying and payment results are ignored.
        /// </summary>
        private RoleInfoVO _roleInfoVo = null;

        /// <summary>
        /// -1 means closing opens the home window. Any other value is the window type to reopen on
        /// close.
        /// </summary>
        private int _wndType = -1;

        public override int layer
        {
            get { return WindowsLayer.WindowLayer_4; }
        }

        protected override bool ismodel
        {
            get { return true; }
        }

        public override string viewName
        {
            get { return "XJtankuang"; }
        }

        public override void Init()
        {
            base.Init();
            panel.GetTransformInChild(_transformStrings, _transformTransforms);
            InitTransform();
            InitGoods();
        }

        public override void SetData(object obj)
        {
            // A null argument keeps the previous pack and return window.
            if (obj == null)
            {
                return;
            }

            // Values above CHECKPOINT_MAP_SUCCESS carry the pack type as an offset from it. For
            // example, CHECKPOINT_MAP_SUCCESS + 2 loads pack type 2 and makes closing reopen the
            // checkpoint-success window. Any other value is the pack type itself, and closing then
            // goes home.
            var type = (int)obj - WindowsType.CHECKPOINT_MAP_SUCCESS;
            if (type > 0)
            {
                _liBaoVo = LiBaoConfig.Instance.GetbyTypeLiBaoVo(type);
                _wndType = WindowsType.CHECKPOINT_MAP_SUCCESS;
                return;
            }

            _liBaoVo = LiBaoConfig.Instance.GetbyTypeLiBaoVo((int)obj);
            _wndType = -1;
        }

        public override void Show()
        {
            base.Show();
            // SetInfoData sets _roleInfoVo, which OnBuyClick and PayNotice depend on, so it must
            // run before the user can buy.
            SetInfoData();
            SetInfoGoods();
            CheckScode();
            PayDelegate.Instance.AddPay(PayNotice);
            PlayPanelAnim(true);
        }

        public override void Hide()
        {
            // Unregistered before the base hide so that no payment result reaches a hidden window.
            PayDelegate.Instance.RemovePay(PayNotice);
            base.Hide();
        }

        public override void Dispose()
        {
            foreach (var gameObject in _onGameObjects.Values)
            {
                // Handlers are cleared so the listeners no longer call into this disposed view.
                EventTriggerListener.Get(gameObject).onClick = null;
            }

            foreach (var tweener in _tweeners.Values)
            {
                // Tweens have auto-kill off, so they must be killed explicitly or they stay alive.
                tweener.Kill();
            }


            _transformTransforms.Clear();
            _goodsTransforms.Clear();
            _goGameObjects.Clear();
            _onGameObjects.Clear();
            _tweeners.Clear();
            _images.Clear();
            _texts.Clear();
            base.Dispose();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitTransform()
        {
            if (_transformTransforms.Any() == false)
            {
                return;
            }

            // From() animates the panel from local Y -1000 to its current position over 0.3 s. The
            // tween is paused here, and PlayPanelAnim starts it.
            _tweeners[viewName] = panel.DOLocalMoveY(-1000f, 0.3f).From();
            _tweeners[viewName].SetAutoKill(false);
            _tweeners[viewName].Pause();
            for (int i = 0, length = _transformTransforms.Count; i < length; i++)
            {
                if (_transformTransforms[i].name.Equals(_transformStrings[0]))
                {
                    // The buy button's caption is cached under "get" so that CheckScode can set it
                    // on every Show.
                    _texts[_transformTransforms[i].name] = _transformTransforms[i].FindChild("Text").GetComponent<Text>();
                    EventTriggerListener.Get(_transformTransforms[i].gameObject).onClick = OnBuyClick;
                    _onGameObjects[_transformTransforms[i].name] = _transformTransforms[i].gameObject;
                }
                else if (_transformTransforms[i].name.Equals(_transformStrings[1]))
                {
                    EventTriggerListener.Get(_transformTransforms[i].gameObject).onClick = OnCloseClick;
                    _onGameObjects[_transformTransforms[i].name] = _transformTransforms[i].gameObject;
                }
                else if (_transformTransforms[i].name.Equals(_transformStrings[2])
                    || _transformTransforms[i].name.Equals(_transformStrings[5])
                    || _transformTransforms[i].name.Equals(_transformStrings[6]))
                {
                    _texts[_transformTransforms[i].name] = _transformTransforms[i].GetComponent<Text>();
                    // The intro is also registered as a GameObject so that CheckScode can show or
                    // hide it according to GiftManager.ShowPrice.
                    if (_transformTransforms[i].name.Equals(_transformStrings[2]))
                    {
                        _goGameObjects[_transformTransforms[i].name] = _transformTransforms[i].gameObject;
                    }
                }
                else if (_transformTransforms[i].name.Equals(_transformStrings[3]))
                {
                    _images[_transformTransforms[i].name] = _transformTransforms[i].GetComponent<Image>();
                }
                else if (_transformTransforms[i].name.Equals(_transformStrings[4]))
                {
                    // Collects Item1 and Item2 from the goods container into _goodsTransforms.
                    // This is why InitGoods must run after InitTransform.
                    _transformTransforms[i].GetTransformInChild(_goodsStrings, _goodsTransforms);
                }
            }
        }

        private void InitGoods()
        {
            // Without slots, the slot lists stay empty, and SetInfoGoods returns early through its
            // own check.
            if (_goodsTransforms.Any() == false)
            {
                return;
            }

            for (int i = 0, length = _goodsTransforms.Count; i < length; i++)
            {
                _goGameObjects[_goodsTransforms[i].name] = _goodsTransforms[i].gameObject;
                _images[_goodsTransforms[i].name] = _goodsTransforms[i].FindChild("Icon").GetComponent<Image>();
                _texts[_goodsTransforms[i].name] = _goodsTransforms[i].FindChild("Text").GetComponent<Text>();
            }

            // Slots start hidden; SetInfoGoods shows only the ones that receive a reward.
            for (int i = 0, length = _goodsStrings.Length; i < length; i++)
            {
                _goGameObjects[_goodsStrings[i]].SetActive(false);
            }

            _goodsTexts.Add(_texts[_goodsStrings[0]]);
            _goodsTexts.Add(_texts[_goodsStrings[1]]);
            _goodsImages.Add(_images[_goodsStrings[0]]);
            _goodsImages.Add(_images[_goodsStrings[1]]);
            _goodsGameObjects.Add(_goGameObjects[_goodsStrings[0]]);
            _goodsGameObjects.Add(_goGameObjects[_goodsStrings[1]]);
        }

        /// <summary>
        /// 设置礼包的数据.
        /// </summary>
        private void SetInfoData()
        {
            if (_liBaoVo == null)
            {
                return;
            }

            _texts[_transformStrings[2]].text = _liBaoVo.intro; //简介
            _texts[_transformStrings[5]].text = _liBaoVo.name;  //名称
            // An empty icon name keeps whatever sprite the image already shows.
            if (string.IsNullOrEmpty(_liBaoVo.icon) == false)
            {
                _images[_transformStrings[3]].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + _liBaoVo.icon); // icon 
            }

            // Each of the three character pack types maps to the role id of the same name in
            // RoleEnum.
            switch (_liBaoVo.type)
            {
                case (int)LiBaoEnum.艾尔瓦:
                    _roleInfoVo = RoleInfoConfig.Instance.GetByIdRoleInfo((int)RoleEnum.艾尔瓦);
                    break;
                case (int)LiBaoEnum.赫恩妮特:
                    _roleInfoVo = RoleInfoConfig.Instance.GetByIdRoleInfo((int)RoleEnum.赫恩妮特);
                    break;
                case (int)LiBaoEnum.玛佛亚:
                    _roleInfoVo = RoleInfoConfig.Instance.GetByIdRoleInfo((int)RoleEnum.玛佛亚);
                    break;
                // Pack types other than the three characters have no character to unlock and skip
                // the unlock label.
                default:
                    _roleInfoVo = null;
                    return;
            }

            if (_roleInfoVo != null)
            {
                // The label is a fixed prefix followed by the character's configured name.
                _texts[_transformStrings[6]].text = string.Format("{0}{1}", "解锁", _roleInfoVo.name);
            }
        }

        /// <summary>
        /// 设置礼品物品
        /// </summary>
        private void SetInfoGoods()
        {
            // A pack needs a reward string and the window needs found slots. Otherwise the slots
            // keep their previous state.
            if (_liBaoVo == null || string.IsNullOrEmpty(_liBaoVo.reward) || _goodsTransforms.Any() == false)
            {
                return;
            }

            // All slots are hidden first, so a pack with fewer rewards than the previous one does
            // not leave old slots visible.
            for (int i = 0, length = _goodsGameObjects.Count; i < length; i++)
            {
                _goodsGameObjects[i].SetActive(false);
            }

            // Entries are separated by '#' and each entry is "goodsId,count". For example,
            // "1001,50#1002,3" gives {1001,50} and {1002,3}. A non-numeric field makes int.Parse
            // throw.
            var jiang = _liBaoVo.reward.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
            for (int i = 0, length = jiang.Length; i < length; i++)
            {
                // There are only two slots, so reward entries beyond the second are not shown.
                if (i >= 2)
                {
                    return;
                }

                var goodsVo = GoodsConfig.Instance.GetGoodsVOById(jiang[i][0]);
                // An unknown goods id leaves its slot hidden, while the next entry still goes to
                // its own position, so a gap can appear.
                if (goodsVo == null)
                {
                    continue;
                }

                _goodsImages[i].overrideSprite = PoolManager.Instance.GetSprite("Icon/" + goodsVo.icon); // icon
                // The count is shown after an "x", for example "x50" for the entry 1001,50.
                _goodsTexts[i].text = "x" + jiang[i][1];
                _goodsGameObjects[i].SetActive(true);
            }
        }

        private void CheckScode()
        {
            // The caption is "LiJiLingQu" when GiftManager.ShowButton is false. Otherwise it is
            // "LiJiBuy", or "LiJiBuy_2" when GameMain.GetBuyText is true.
            var buyStr = LanguageConfig.Instance.GetValueByKey("LiJiBuy");
            // The scene is searched on every Show, and a GameMain object must exist there.
            var mGame = Object.FindObjectOfType<GameMain>();
            if (mGame.GetBuyText())
            {
                buyStr = LanguageConfig.Instance.GetValueByKey("LiJiBuy_2");
            }

            var sss = !GiftManager.Instance.ShowButton()
                         ? LanguageConfig.Instance.GetValueByKey("LiJiLingQu")
                         : buyStr;

            _texts[_transformStrings[0]].text = sss;
            _goGameObjects[_transformStrings[2]].SetActive(GiftManager.Instance.ShowPrice());
        }

        private void PayNotice(bool success)
        {
            // Packs without a character ignore payment results and leave the window open.
            if (_roleInfoVo == null)
            {
                return;
            }

            // The window closes once the result is in, so PayNotice is still registered for it.
            OnCloseClick(null);
            if (success)
            {
                var roleDB = MiniGame.DataBase.DBRoleManager.Instance;
                // The unlocked character is saved at level 1 with its configured life.
                var roleVoDb = new MiniGame.DataBase.DBRoleVO
                {
                    id = _roleInfoVo.id,
                    level = 1,
                    life = _roleInfoVo.life
                };
                roleDB.AddOrUpdate(roleVoDb);

                // The rewards come from the pack found through the character's libaoId, not from
                // the pack currently shown.
                var libao = LiBaoConfig.Instance.GetbyTypeLiBaoVo(_roleInfoVo.libaoId); // 角色id -> 礼包id 反查回来
                if (libao == null || string.IsNullOrEmpty(libao.reward))
                {
                    return;
                }

                var jiang = libao.reward.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
                if (jiang.Any() == false)
                {
                    return;
                }

                var str = string.Empty;
                for (int i = 0, length = jiang.Length; i < length; i++)
                {
                    var goodsVo = GoodsConfig.Instance.GetGoodsVOById(jiang[i][0]);
                    if (goodsVo == null)
                    {
                        continue;
                    }

                    // Coins and diamonds are added to the user totals (COINS and CASH). Any other
                    // goods are added to the goods inventory with the entry's count.
                    if (goodsVo.subtype == GoodsEnum.Coin || goodsVo.subtype == GoodsEnum.Diamond)
                    {
                        MiniGame.DataBase.DBUserManager.Instance.AddData(goodsVo.subtype == GoodsEnum.Coin ? MiniGame.DataBase.DBUserEnum.COINS : MiniGame.DataBase.DBUserEnum.CASH, jiang[i][1]);
                    }
                    else
                    {
                        MiniGame.DataBase.DBGoodsManager.Instance.AddOrUpdate(jiang[i][0], jiang[i][1]);
                    }

                    // The tip lists each granted item as "name xN", separated by two spaces.
                    str += (goodsVo.goodsname + " x" + jiang[i][1] + "  ");
                }

                ComUtils.Tips(panel, str);
                // The character's price is reported to analytics only after a successful payment.
                AnalysisManager.Instance.Pay(_roleInfoVo.price);
            }
            else
            {
                ComUtils.Tips(panel, "支付失败");
            }
        }

        /// <summary>
        /// 播放动画 
        /// </summary>
        /// <param name="isForward"></param>
        private void PlayPanelAnim(bool isForward)
        {
            // Both directions reuse the tweener created in InitTransform, which must therefore
            // have run.
            if (isForward)
            {
                _tweeners[viewName].PlayForward();
                return;
            }

            _tweeners[viewName].PlayBackwards();
        }

        private void OnBuyClick(GameObject go)
        {
            // Both the pack and its character are required. Non-character packs cannot be bought
            // here.
            if (_liBaoVo == null || _roleInfoVo == null)
            {
                return;
            }
            // The loading window opens before the payment request is sent.
            WindowsManager.Instance.ShowWindow(WindowsType.PAY_LOAD_WINDOW);
            PayManager.Instance.Pay(_roleInfoVo.pid);
            // The window stays until the result arrives through PayNotice, which closes it.
            ComUtils.IsPushRoleBuy = false;
        }


        private void OnCloseClick(GameObject go)
        {
            // PayNotice calls this with null; the argument is not used.
            FrameRefreshManager.Instance.StartCoroutine(WaitPanelAnim());
        }

        private IEnumerator WaitPanelAnim()
        {
            PlayPanelAnim(false);
            // The wait matches the 0.3 s slide, so the window is hidden only after it has slid
            // out.
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.LB_ROLE_WINDOW);
            if (_wndType == -1)
            {
                // Role ids are searched upward from the current one for the next character whose
                // libaoId resolves to a pack. For example, if current id is 2, role 3 has no pack
                // and role 4 has one, then home opens with 4. If the ids run out first, home opens
                // with the current id. OnBuyClick clears IsPushRoleBuy, so after a buy this branch
                // opens plain home.
                if (ComUtils.IsPushRoleBuy)
                {
                    int roleId = _roleInfoVo.id;
                    while (true)
                    {
                        var role = RoleInfoConfig.Instance.GetByIdRoleInfo(++roleId);
                        if (role == null)
                        {
                            WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW, _roleInfoVo.id);
                            break;
                        }

                        var libao = LiBaoConfig.Instance.GetbyTypeLiBaoVo(role.libaoId); // 角色id -> 礼包id 反查回来
                        if (libao == null)
                        {
                            continue;
                        }

                        WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW, role.id);
                        break;
                    }
                }
                else
                {
                    WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW);
                }
            }
            else
            {
                WindowsManager.Instance.ShowWindow(_wndType);
            }
            // The reset means that a later Show without SetData closes to the home window.
            _wndType = -1;
        }
    }
}
