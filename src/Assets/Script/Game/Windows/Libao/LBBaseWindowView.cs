/*
 * Runs a modal gift-pack window. Init loads the pack config for lbType, finds the named children
 * under the panel, wires the buy and close buttons, and fills the reward slots from the config's
 * reward string. Show refreshes the button label, slides the container in and registers PayNotice
 * for payment results; Hide unregisters it. Real-money packs are granted only when PayNotice
 * reports success, while cash or coin packs are paid from the user record and granted at once.
 * Closing slides the container out and, after 0.3 seconds, hides the window and opens the next one
 * chosen from WndType.
 */
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.LiBao;
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.VO;
using MiniGame.Windows;
using SDK.Pay;
using SDK.Reference;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBBaseWindowView : BasicWindow
    {
        /// <summary>
        /// Child names looked up under the panel; other methods index this array by position (0
        /// container tween, 1 buy button, 2 close button, 3 goods parent, 4 intro text), so the
        /// order must not change.
        /// </summary>
        protected readonly string[] NameStrings = { "Container", "get", "close", "Goods", "Intro" };
        /// <summary>
        /// Names of the reward slot children under the Goods node; null here, so no slots are
        /// collected unless a subclass sets it before calling base Init.
        /// </summary>
        protected string[] ItemStrings = null;

        /// <summary>
        /// Pack type passed to LiBaoConfig in Init; subclasses overwrite it before calling base
        /// Init because the lookup happens there.
        /// </summary>
        protected int lbType = 1;

        /// <summary>
        /// Children of the panel whose names match NameStrings, filled once in Init and then
        /// dispatched by name in InitTrans.
        /// </summary>
        private readonly List<Transform> Transforms = new List<Transform>();
        private readonly List<Transform> ItemTransforms = new List<Transform>();

        /// <summary>
        /// Tweens keyed by child name; only the container's slide tween is stored.
        /// </summary>
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Text components keyed by child name (the "get" button label and "Intro"); subclasses
        /// write through this map.
        /// </summary>
        protected readonly Dictionary<string, Text> Texts = new Dictionary<string, Text>();

        protected readonly Dictionary<string, GameObject> _goGameObjects = new Dictionary<string, GameObject>();

        private LiBaoVo _liBaoVo;

        /// <summary>
        /// Reward pairs (goods id, count) in slot order, added only for slots whose goods id
        /// resolves in GoodsConfig; these are what a purchase grants.
        /// </summary>
        protected readonly List<int[]> RewardList = new List<int[]>();
        /// <summary>
        /// Goods name to count, used only to build the reward tip; two rewards with the same goods
        /// name keep the later count.
        /// </summary>
        protected readonly Dictionary<string, int> RewardDictionary = new Dictionary<string, int>(); 

        /// <summary>
        /// Window to return to after closing, set by SetData; -1 means none, and it is reset to -1
        /// after each close.
        /// </summary>
        protected int WndType = -1;
        private DBUserVO _dbUserVo;

        public override int layer
        {
            get { return WindowsLayer.WindowLayer_3; }
        }

        protected override bool ismodel
        {
            get { return true; }
        }

        public override void Init()
        {
            base.Init();
            // The pack config must be loaded before InitItem, which reads its intro and reward
            // strings.
            _liBaoVo = LiBaoConfig.Instance.GetbyTypeLiBaoVo(lbType);
            ComUtils.GetTransformInChild(panel, NameStrings, Transforms);
            InitTrans();
            InitItem();
        }

        public override void SetData(object obj)
        {
            // Reset first so a null argument leaves no target from an earlier opening; a non-null
            // argument must be a boxed int, or the cast throws.
            WndType = -1;
            if (obj == null)
            {
                return;
            }

            WndType = (int)obj;
        }

        public override void Show()
        {
            // Re-read on every Show so the purchase checks use the current user record.
            _dbUserVo = DBUserManager.Instance.dbUserVO;

            base.Show();
            CheckScode();
            PlayPosition(true);

            // Hide removes the same handler, so Show and Hide must stay paired.
            PayDelegate.Instance.AddPay(PayNotice);
        }

        public override void Hide()
        {
            PayDelegate.Instance.RemovePay(PayNotice);

            base.Hide();
        }

        public override void Dispose()
        {
            // Detach the buy and close click handlers before clearing the map that holds their
            // GameObjects.
            foreach (var gameObject in OnGameObjects.Values)
            {
                EventTriggerListener.Get(gameObject).onClick = null;
            }

            Transforms.Clear();
            Tweeners.Clear();
            OnGameObjects.Clear();
            RewardList.Clear();
            RewardDictionary.Clear();
            _liBaoVo = null;
            base.Dispose();
        }

        private void InitTrans()
        {
            if (!Transforms.Any())
            {
                return;
            }

            for (int i = 0, imax = Transforms.Count; i < imax; i++)
            {
                if (Transforms[i].name.Equals(NameStrings[0]))
                {
                    // From() makes the container start 1000 units lower and move to its layout
                    // position in 0.3 seconds; it is paused and kept alive so PlayPosition can
                    // replay it forward on Show and backward on close.
                    Tweeners[Transforms[i].name] = Transforms[i].DOLocalMoveY(-1000, 0.3f).From();
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                }
                else if (Transforms[i].name.Equals(NameStrings[1]))
                {
                    // The buy button's label is stored under "get" so CheckScode can rewrite it.
                    Texts[Transforms[i].name] = Transforms[i].FindChild("Text").GetComponent<Text>();
                    var buyGameObject = Transforms[i].gameObject;
                    OnGameObjects[Transforms[i].name] = buyGameObject;
                    EventTriggerListener.Get(buyGameObject).onClick = OnBuyClick;
                }
                else if (Transforms[i].name.Equals(NameStrings[2]))
                {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnCloseClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                }
                else if (Transforms[i].name.Equals(NameStrings[3]))
                {
                    // Without ItemStrings the Goods node is skipped, leaving ItemTransforms empty
                    // so InitItem returns before touching rewards.
                    if (ItemStrings == null)
                    {
                        continue;
                    }
                    ComUtils.GetTransformInChild(Transforms[i], ItemStrings, ItemTransforms);
                }
                else if (Transforms[i].name.Equals(NameStrings[4]))
                {
                    // The intro text is cleared here and refilled in InitItem; its GameObject is
                    // kept so CheckScode can toggle it.
                    Transforms[i].GetComponent<Text>().text = string.Empty;
                    Texts[Transforms[i].name] = Transforms[i].GetComponent<Text>();
                    _goGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                }
            }
        }

        private void InitItem()
        {
            if (_liBaoVo != null)
            {
                // Requires an Intro child under the panel; the Texts lookup has no fallback.
                Texts[NameStrings[4]].text = _liBaoVo.intro;
            }

            if (_liBaoVo == null || string.IsNullOrEmpty(_liBaoVo.reward) || !ItemTransforms.Any())
            {
                return;
            }

            // The reward string is '#'-separated entries of comma-separated integers, e.g.
            // "101,5#102,3" becomes [[101,5],[102,3]]; the first number is used as a goods id and
            // the second as a count.
            var array = _liBaoVo.reward.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
            // Slot i shows reward entry i, so the reward string needs at least as many entries as
            // there are slots.
            for (int i = 0, imax = ItemTransforms.Count; i < imax; i++)
            {
                var goodsVo = GoodsConfig.Instance.GetGoodsVOById(array[i][0]);
                if (goodsVo == null)
                {
                    // An unknown goods id leaves its slot as it is and is not added to the reward
                    // lists, so it is never granted.
                    continue;
                }
                ItemTransforms[i].FindChild("icon").GetComponent<Image>().overrideSprite = PoolManager.Instance.GetSprite("Icon/" + goodsVo.icon);
                ItemTransforms[i].FindChild("Text").GetComponent<Text>().text = "x" + array[i][1];

                RewardList.Add(array[i]);
                RewardDictionary[goodsVo.goodsname] = array[i][1];
            }
        }

        protected virtual void CheckScode()
        {
            // The label is one key by default, an alternate key when GameMain reports it, and the
            // claim key whenever GiftManager says not to show the buy button.
            var buttonText = LanguageConfig.Instance.GetValueByKey("LiJiBuy");
            var t = Object.FindObjectOfType<GameMain>();
            if (t.GetBuyText())
            {
                buttonText = LanguageConfig.Instance.GetValueByKey("LiJiBuy_2");
            }
            var text = !GiftManager.Instance.ShowButton() ? LanguageConfig.Instance.GetValueByKey("LiJiLingQu") : buttonText;
            Texts[NameStrings[1]].text = text;

            _goGameObjects[NameStrings[4]].SetActive(GiftManager.Instance.ShowPrice());
        }

        /// <summary>
        /// Replays the container tween built in InitTrans: forward slides it in, backward slides it
        /// out.
        /// </summary>
        protected void PlayPosition(bool isForward)
        {
            if (isForward)
            {
                Tweeners[NameStrings[0]].PlayForward();
            }
            else
            {
                Tweeners[NameStrings[0]].PlayBackwards();
            }
        }

        private IEnumerator HideStop()
        {
            // Waits out the 0.3 second slide-out before hiding.
            yield return new WaitForSeconds(0.3f);
            Hide();

            // The game start window is reopened with -10 as data, WndType 0 opens the checkpoint
            // success map with 0, any other set value reopens that window, and -1 falls back to
            // the home window.
            if (WndType == WindowsType.GAME_START_WINDOW)
            {
                WindowsManager.Instance.ShowWindow(WndType, -10);
            } else if (WndType == 0)
            {
                WindowsManager.Instance.ShowWindow(WindowsType.CHECKPOINT_MAP_SUCCESS, WndType);
            }
            else
            {
                WindowsManager.Instance.ShowWindow(WndType != -1 ? WndType : WindowsType.HOME_WINDOW);
            }
            WndType = -1;
        }

        private void BuyLiBao()
        {
            // The window starts closing before the rewards are granted; the tips below are still
            // shown on panel.
            OnCloseClick(null);

            // Currency packs keep a single integer amount in reward rather than the id,count list,
            // so they are granted straight from it and skip RewardList.
            if (_liBaoVo.type == (int)LiBaoEnum.CASH || _liBaoVo.type == (int)LiBaoEnum.COINS)
            {
                DBUserManager.Instance.AddData(_liBaoVo.type == (int)LiBaoEnum.CASH ? DBUserEnum.CASH : DBUserEnum.COINS, int.Parse(_liBaoVo.reward));
                ComUtils.Tips(panel, (_liBaoVo.type == (int)LiBaoEnum.CASH ? "获得钻石 x" : "获得金币 x") + _liBaoVo.reward);

                // Refresh the home window's data if a handler is registered.
                if (ComUtils.FlushHomeWndData != null)
                {
                    ComUtils.FlushHomeWndData();
                }
                return;
            }

            if (!RewardList.Any())
            {
                return;
            }

            for (int i = 0, imax = RewardList.Count; i < imax; i++)
            {
                if (RewardList[i] == null || !RewardList[i].Any())
                {
                    continue;
                }

                var goodsVo = GoodsConfig.Instance.GetGoodsVOById(RewardList[i][0]);
                // Coin and diamond goods add to the user's coin or cash totals; every other goods
                // type goes into the goods store by id and count.
                if (goodsVo.subtype != GoodsEnum.Coin && goodsVo.subtype != GoodsEnum.Diamond)
                {
                    DBGoodsManager.Instance.AddOrUpdate(RewardList[i][0], RewardList[i][1]);
                }
                else
                {
                    DBUserManager.Instance.AddData(goodsVo.subtype == GoodsEnum.Coin ? DBUserEnum.COINS : DBUserEnum.CASH, RewardList[i][1]);
                }
            }

            // Builds one tip from RewardDictionary, e.g. entries {A:2, B:3} give "Ax2 Bx3 ".
            ComUtils.Tips(panel, RewardDictionary.Aggregate(string.Empty, (current, reward) => current + (reward.Key + "x" + reward.Value + " ")));

            // The one-time pack sets a flag on the user record and saves it; OnBuyClick checks
            // this flag to refuse a second purchase.
            if (_liBaoVo.type == (int)LiBaoEnum.XINSHOW)
            {
                _dbUserVo.IsBuyXinShouLiBao = true;
                DBUserManager.Instance.SaveData();
            }
        }

        private void PayNotice(bool isSuccess)
        {
            if (isSuccess)
            {
                BuyLiBao();
                // The price is reported for analytics only after a successful payment and grant.
                SDK.UMeng.AnalysisManager.Instance.Pay((float)_liBaoVo.price);
            }
            else
            {
                ComUtils.Tips(panel, "支付失败");
            }
        }

        protected virtual void OnBuyClick(GameObject go)
        {
            // Checks run in order: one-time pack already owned, then real-money payment handed to
            // PayManager with the grant left to PayNotice, then the cash or coin balance; only an
            // affordable pack is paid for and granted here.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);

            if (_liBaoVo.type == (int)LiBaoEnum.XINSHOW && _dbUserVo.IsBuyXinShouLiBao)
            {
                ComUtils.Tips(panel, "已经购买过新手礼包了");
                return;
            }

            if (_liBaoVo.costtype == (int)CostEnum.RMB)
            {
                WindowsManager.Instance.ShowWindow(WindowsType.PAY_LOAD_WINDOW);
                PayManager.Instance.Pay(_liBaoVo.pid);
                return;
            }

            // The price is cast to int for both the balance check and the deduction below.
            if (_liBaoVo.costtype == (int)CostEnum.CASH && (int)_liBaoVo.price > _dbUserVo.cash)
            {
                ComUtils.Tips(panel, "钻石不足！");
                return;
            }

            if (_liBaoVo.costtype == (int)CostEnum.COIN && (int)_liBaoVo.price > _dbUserVo.coins)
            {
                ComUtils.Tips(panel, "金币不足！");
                return;
            }

            // Any cost type other than CASH is taken from coins here, since RMB has already
            // returned above.
            DBUserManager.Instance.AddData(_liBaoVo.costtype == (int)CostEnum.CASH ? DBUserEnum.CASH : DBUserEnum.COINS, -(int)_liBaoVo.price);

            BuyLiBao();
        }

        protected virtual void OnCloseClick(GameObject go)
        {
            // Hiding and opening the next window happen in HideStop once the 0.3 second slide-out
            // has run.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPosition(false);
            FrameRefreshManager.Instance.StartCoroutine(HideStop());
        }
    }
}
