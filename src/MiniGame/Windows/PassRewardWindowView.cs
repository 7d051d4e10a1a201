/*
 * Runs a modal reward window with five flippable cards, a VIP card, a claim-all button and a short
 * result popup. Init finds the named children once and fills dictionaries keyed by child name
 * (outer key) and part name such as Up or Next (inner key); later methods rely on those keys. Each
 * Show resets the flags, turns every card face up, greys the claim-all button, clears pending
 * rewards and takes the current user record. One normal card can be flipped per Show and is
 * granted at once, while cash-type rewards only wait in _passRewardVos until OnAllClick pays for
 * them. Dispose detaches clicks, kills every tween and empties all collections.
 */
#region

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Game.Config;
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.VO;
using MiniGame.Windows;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace MiniGame.Windows
{
    public partial class PassRewardWindowView : BasicWindow
    {
        #region Variables

        private DBUserVO _dbUserVo;

        /// <summary>
        /// Child names looked up under the panel: index 0 is the close button, 1 the card
        /// container, 2 the claim-all button and 3 the result popup.
        /// </summary>
        private readonly string[] NamStrings = { "Close", "Rewards", "GetAll", "Get" };
        /// <summary>
        /// Card names under Rewards; index 5, Vip, is the one card handled by OnVipClick, and the
        /// rest go to OnWritheClick.
        /// </summary>
        private readonly string[] RewardStrings = { "Reward1", "Reward2", "Reward3", "Reward4", "Reward5", "Vip" };
        /// <summary>
        /// Each card's face-down part (Up) and its revealed reward part (Next).
        /// </summary>
        private readonly string[] ItemStrings = { "Up", "Next" };

        private readonly List<Transform> Transforms = new List<Transform>();

        private readonly List<Transform> RewardTransforms = new List<Transform>();
        /// <summary>
        /// Holds only the panel scale tween, keyed by viewName.
        /// </summary>
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Outer key is a child or card name; for cards the inner keys are the card name itself, Up
        /// and Next, while GetAll and Get store only their own name.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, GameObject>> GoDictionary = new Dictionary<string, Dictionary<string, GameObject>>();
        private readonly Dictionary<string, Dictionary<string, Image>> ImageDictionary = new Dictionary<string, Dictionary<string, Image>>();
        private readonly Dictionary<string, Dictionary<string, Text>> TextDictionary = new Dictionary<string, Dictionary<string, Text>>();
        /// <summary>
        /// Per card, the Up flip tween stored under the key Up.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Tweener>> TweenerDictionary = new Dictionary<string, Dictionary<string, Tweener>>();
        /// <summary>
        /// Flags First (a normal card was flipped) and Vip (the VIP card was used), reset on each
        /// Show.
        /// </summary>
        private readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
        private readonly Dictionary<string, Image> Images = new Dictionary<string, Image>();

        /// <summary>
        /// Cash-type rewards waiting for payment, keyed by card name; OnAllClick pays for and
        /// grants them, then clears this.
        /// </summary>
        private readonly Dictionary<string, PassRewardVo> _passRewardVos = new Dictionary<string, PassRewardVo>();
        #endregion
        private int _wndType = -1;
        #region Properties

        public PassRewardWindowView() : base()
        {

        }

        public override int layer
        {
            get { return WindowsLayer.WindowLayer_3; }
        }

        public override string viewName
        {
            get { return "PassRewardWindow"; }
        }

        protected override bool ismodel
        {
            get { return true; }
        }

        #endregion

        #region Methods

        #region PublicMethod

        public override void Init()
        {
            // base.Init has to come first because panel is used right after it; InitTransform must
            // precede InitRewardData because it fills RewardTransforms.
            base.Init();
            ComUtils.GetTransformInChild(panel, NamStrings, Transforms);
            InitButtonName();
            InitTransform();
            InitRewardData();
        }

        public override void SetData(object obj)
        {
            base.SetData(obj);
            if (obj == null)
            {
                _wndType = -1;
                return;
            }
            // A null argument sets the type back to -1; any other value has to be a boxed int or
            // the cast throws.
            _wndType = (int)obj;
        }
        public override void Show()
        {
            PlayPosition(true);
            // Both flags are set here, so the click handlers that read them must not fire before
            // the first Show.
            Bools["First"] = false;
            Bools["Vip"] = false;
            SetRewardEvent();
            _passRewardVos.Clear();
            // Keeps a reference to the current user record, which the VIP check and the price
            // checks read.
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            base.Show();
        }

        public override void Dispose()
        {
            foreach (var go in OnGameObjects.Values)
            {
                EventTriggerListener.Get(go).onClick = null;
            }

            // Auto-kill is disabled on the panel tween and on each card's flip tween, so all of
            // them are killed here explicitly.
            foreach (var tweener in Tweeners.Values.Concat(TweenerDictionary.Values.SelectMany(x => x.Values)))
            {
                tweener.Kill();
            }

            Transforms.Clear();
            RewardTransforms.Clear();
            Tweeners.Clear();

            OnGameObjects.Clear();
            GoDictionary.Clear();
            ImageDictionary.Clear();
            TextDictionary.Clear();
            TweenerDictionary.Clear();
            _passRewardVos.Clear();

            base.Dispose();
        }

        #endregion

        #region PrivateMethod

        private void InitTransform()
        {
            // With no children found, no tween or handler is set up.
            if (!Transforms.Any())
            {
                return;
            }

            // From() scales the panel up from zero to its current size in 0.3 seconds; it is
            // paused and kept alive so it can be played both ways.
            Tweeners[viewName] = panel.DOScale(Vector3.zero, 0.3f).From();
            Tweeners[viewName].Pause();
            Tweeners[viewName].SetAutoKill(false);

            for (int i = 0, size = Transforms.Count; i < size; ++i)
            {
                if (Transforms[i].name.Equals(NamStrings[0]))
                {
                    var go = Transforms[i].gameObject;
                    OnGameObjects[Transforms[i].name] = go;
                    EventTriggerListener.Get(go).onClick = OnCloseClick;
                }
                else if (Transforms[i].name.Equals(NamStrings[1]))
                {
                    // Collects the six cards under Rewards for InitRewardData.
                    ComUtils.GetTransformInChild(Transforms[i], RewardStrings, RewardTransforms);

                }
                else
                {
                    // GetAll and Get land here: both need Icon and Value children, and the outer
                    // and inner key are the same name, as in GoDictionary["Get"]["Get"].
                    GoDictionary[Transforms[i].name] = new Dictionary<string, GameObject>() { { Transforms[i].name, Transforms[i].gameObject } };
                    ImageDictionary[Transforms[i].name] = new Dictionary<string, Image>()
                    {
                        {Transforms[i].name,Transforms[i].FindChild("Icon").GetComponent<Image>()}
                    };
                    TextDictionary[Transforms[i].name] = new Dictionary<string, Text>()
                    {
                        {Transforms[i].name,Transforms[i].FindChild("Value").GetComponent<Text>()}
                    };
                    // Only GetAll also keeps its Button and ButtonImage, so SetRewardEvent and the
                    // click handlers can enable it or grey it out.
                    if (Transforms[i].name.Equals(NamStrings[2]))
                    {
                        Buttons[Transforms[i].name] = Transforms[i].GetComponent<Button>();
                        Images[Transforms[i].name] = Transforms[i].FindChild("ButtonImage").GetComponent<Image>();
                    }
                }
            }
        }

        private void InitRewardData()
        {
            if (!RewardTransforms.Any())
            {
                return;
            }

            for (int i = 0, size = RewardTransforms.Count; i < size; i++)
            {
                // Every card needs Up and Next children; if one is missing, the lookups that
                // follow throw.
                var up = RewardTransforms[i].FindChild(ItemStrings[0]);
                var next = RewardTransforms[i].FindChild(ItemStrings[1]);
                GoDictionary[RewardTransforms[i].name] = new Dictionary<string, GameObject>()
                {
                    {RewardTransforms[i].name, RewardTransforms[i].gameObject},
                    {ItemStrings[0], up.gameObject},
                    {ItemStrings[1], next.gameObject}
                };
                ImageDictionary[RewardTransforms[i].name] = new Dictionary<string, Image>()
                {
                    { ItemStrings[1],next.FindChild("Icon").GetComponent<Image>()}
                };
                TextDictionary[RewardTransforms[i].name] = new Dictionary<string, Text>()
                {
                    { ItemStrings[1],next.FindChild("Value").GetComponent<Text>()}
                };
                // Turns Up by 180 degrees around Y in 0.5 seconds; paused and kept alive so
                // WritheAnim can play it forward and back.
                TweenerDictionary[RewardTransforms[i].name] = new Dictionary<string, Tweener>()
                {
                    {ItemStrings[0],up.DOLocalRotate(new Vector3(0,180,0), 0.5f,RotateMode.FastBeyond360)}
                };
                TweenerDictionary[RewardTransforms[i].name][ItemStrings[0]].Pause();
                TweenerDictionary[RewardTransforms[i].name][ItemStrings[0]].SetAutoKill(false);

            }
        }

        private void InitButtonName()
        {
            // Labels are set from LanguageConfig through fixed paths: the five normal cards get
            // ClickReward and the Vip card gets VipGet.
            panel.Find("Name").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("NameIntro");
            panel.Find("Rewards/Reward1/Up/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("ClickReward");
            panel.Find("Rewards/Reward2/Up/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("ClickReward");
            panel.Find("Rewards/Reward3/Up/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("ClickReward");
            panel.Find("Rewards/Reward4/Up/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("ClickReward");
            panel.Find("Rewards/Reward5/Up/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("ClickReward");
            panel.Find("Rewards/Vip/Up/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("VipGet");
            panel.Find("Get/Name").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("Get");
        }

        private void SetRewardEvent()
        {
            if (!GoDictionary.Any())
            {
                return;
            }

            // Only the six card entries match RewardStrings; the GetAll and Get entries are
            // skipped.
            foreach (var dic in GoDictionary.Where(x=>RewardStrings.Contains(x.Key)))
            {
                if (dic.Key.Equals(RewardStrings[5]))
                {
                    EventTriggerListener.Get(dic.Value[dic.Key]).onClick = OnVipClick;
                }
                else
                {
                    EventTriggerListener.Get(dic.Value[dic.Key]).onClick = OnWritheClick;
                }
                // Resets the card face up, with Up shown and Next hidden.
                dic.Value[ItemStrings[0]].SetActive(true);
                dic.Value[ItemStrings[1]].SetActive(false);
            }
            // The claim-all button starts disabled and grey until a card is flipped.
            Buttons[NamStrings[2]].enabled = false;
            Images[NamStrings[2]].color = Color.gray;
        }

        private void SetRewardData(int type, string rewardName)
        {
            // A null draw or an unknown goods id leaves the card and the user data unchanged.
            var passRewardVo = PassRewardConfig.Instance.RandomPassRewardVo(type);
            if (passRewardVo == null)
            {
                return;
            }

            var goodVo = GoodsConfig.Instance.GetGoodsVOById(passRewardVo.GoodsId);
            if (goodVo == null)
            {
                return;
            }
            var sprite = PoolManager.Instance.GetSprite("Icon/" + goodVo.icon);
            ImageDictionary[rewardName][ItemStrings[1]].overrideSprite = sprite;
            // The count is shown with an x, for example x5 when GooldsNum is 5, on the card's Next
            // part and, for granted rewards, on the Get popup too.
            TextDictionary[rewardName][ItemStrings[1]].text = "x" + passRewardVo.GooldsNum;
            // Cash-type rewards are only held for payment; every other type is shown on the Get
            // popup and granted right away.
            if (type == (int)PayTypeEum.CostCash)
            {
                _passRewardVos[rewardName] = passRewardVo;
            }
            else
            {
                ImageDictionary[NamStrings[3]][NamStrings[3]].overrideSprite = sprite;
                TextDictionary[NamStrings[3]][NamStrings[3]].text = "x" + passRewardVo.GooldsNum;
                // Diamonds and coins go into user balances, and every other item goes into the goods
                // inventory.
                if (goodVo.subtype != GoodsEnum.Diamond && goodVo.subtype != GoodsEnum.Coin)
                {
                    DBGoodsManager.Instance.AddOrUpdate(goodVo.goodsid, passRewardVo.GooldsNum);
                }
                else
                {
                    DBUserManager.Instance.AddData(goodVo.subtype == GoodsEnum.Diamond ? DBUserEnum.CASH : DBUserEnum.COINS, passRewardVo.GooldsNum);
                }
            }
        }

        private void SetRewardAnim(string rewardName)
        {
            // The two coroutines run side by side, one for the card flip and one for the result
            // popup timing.
            FrameRefreshManager.Instance.StartCoroutine(WritheAnim(rewardName));
            FrameRefreshManager.Instance.StartCoroutine(WaitWrithe());
        }

        private IEnumerator WritheAnim(string rewardName)
        {
            TweenerDictionary[rewardName][ItemStrings[0]].PlayForward();
            // At 0.35 seconds, before the 0.5-second turn finishes, the visible part switches from
            // Up to Next and the tween runs back, turning Up toward its start rotation.
            yield return new WaitForSeconds(0.35f);
            GoDictionary[rewardName][ItemStrings[0]].SetActive(false);
            GoDictionary[rewardName][ItemStrings[1]].SetActive(true);
            TweenerDictionary[rewardName][ItemStrings[0]].PlayBackwards();
        }

        private IEnumerator WaitWrithe()
        {
            // The Get popup appears 0.5 seconds after the click and disappears one second later,
            // 1.5 seconds in.
            yield return new WaitForSeconds(0.5f);
            GoDictionary[NamStrings[3]][NamStrings[3]].SetActive(true);
            yield return new WaitForSeconds(1f);
            GoDictionary[NamStrings[3]][NamStrings[3]].SetActive(false);
        }

        private void PlayPosition(bool isForward)
        {
            if (isForward)
            {
                Tweeners[viewName].PlayForward();
            }
            else
            {
                Tweeners[viewName].PlayBackwards();
            }
        }

        private IEnumerator WaitShop(bool isCash)
        {
            // Waits 0.2 seconds, shrinks the panel over 0.3 seconds, then opens the coin shop when
            // isCash is false and the diamond shop when it is true, passing PASSREWARD_WINDOW as
            // the second argument.
            yield return new WaitForSeconds(0.2f);
            PlayPosition(false);
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.ShowWindow(!isCash?WindowsType.LB_JINBI_WINDOW:WindowsType.LB_ZUANSHI_WINDOW,WindowsType.PASSREWARD_WINDOW);
        }
        private IEnumerator WaitHide()
        {
            // The 0.3-second wait matches the shrink tween, so Hide runs after it ends; then the
            // role upgrade window opens.
            yield return new WaitForSeconds(0.3f);
            Hide();
          WindowsManager.Instance.ShowWindow(WindowsType.ROLE_UPGRADE_WINDOW);
        }
        #endregion

        #region OnClickEvent

        private void OnCloseClick(GameObject go)
        {
            PlayPosition(false);
            FrameRefreshManager.Instance.StartCoroutine(WaitHide());
        }

        private void OnVipClick(GameObject go)
        {
            // The VIP card works once per Show and only when viplevel is above zero; otherwise a
            // tip is shown.
            if (Bools[RewardStrings[5]])
            {
                return;
            }
            if (_dbUserVo.viplevel <= 0)
            {
                ComUtils.Tips(panel, "需要VIP才能进行");
                return;
            }
            // go.name is the card's name, Vip, which is also its key in the dictionaries; the Free
            // type makes SetRewardData grant the reward at once.
            SetRewardData((int)PayTypeEum.Free, go.name);
            SetRewardAnim(go.name);
            Bools[RewardStrings[5]] = true;
        }

        private void OnWritheClick(GameObject go)
        {
            // Only one normal card may be flipped per Show, and the guard also blocks while cash
            // rewards wait for payment.
            if (Bools["First"]|| _passRewardVos.Any())
            {
                return;
            }
            // CostCoin is not the cash type, so SetRewardData grants this reward at once and shows
            // it on the Get popup.
            SetRewardData((int)PayTypeEum.CostCoin, go.name);
            SetRewardAnim(go.name);
            FrameRefreshManager.Instance.StartCoroutine(WaitReward(go.name));
            // After the first flip the claim-all button gets its handler and turns enabled and
            // white.
            EventTriggerListener.Get(GoDictionary[NamStrings[2]][NamStrings[2]]).onClick = OnAllClick;
            Bools["First"] = true;
            Buttons[NamStrings[2]].enabled = true;
            Images[NamStrings[2]].color = Color.white;
        }

        private void OnAllClick(GameObject go)
        {
            if (!_passRewardVos.Any())
            {
                return;
            }
            // Every pending entry is paid for: the CostCoin prices from coins, the others from
            // diamonds.
            var coinPrice = _passRewardVos.Values.Where(x => x.PriceType == (int)PayTypeEum.CostCoin).Sum(x => (int)x.Price);
            var cashPrice = _passRewardVos.Values.Where(x => x.PriceType != (int)PayTypeEum.CostCoin).Sum(x => (int)x.Price);
            // Coins are checked before diamonds, and nothing is deducted on either shortfall.
            // Example: entries priced 100 in coins and 20 in diamonds against 80 coins show the
            // coin tip and open the coin shop.
            if (coinPrice > _dbUserVo.coins)
            {
                ComUtils.Tips(panel, "金币不足！");
                FrameRefreshManager.Instance.StartCoroutine(WaitShop(false));
                return;
            }
            if (cashPrice>_dbUserVo.cash)
            {
                ComUtils.Tips(panel, "钻石不足！");
                FrameRefreshManager.Instance.StartCoroutine(WaitShop(true));
                return;
                
            }
            // Both totals are taken off by adding their negatives to the balances.
            DBUserManager.Instance.AddData(DBUserEnum.COINS, -coinPrice);
            DBUserManager.Instance.AddData(DBUserEnum.CASH, -cashPrice);
            var str = string.Empty;
            foreach (var passRewardVo in _passRewardVos.Values)
            {
                var goodsVo = GoodsConfig.Instance.GetGoodsVOById(passRewardVo.GoodsId);
                if (goodsVo == null)
                {
                    return;
                }
                // Same split as in SetRewardData: diamonds and coins go to balances, other goods
                // to the inventory.
                if (goodsVo.subtype != GoodsEnum.Diamond && goodsVo.subtype != GoodsEnum.Coin)
                {
                    DBGoodsManager.Instance.AddOrUpdate(goodsVo.goodsid, passRewardVo.GooldsNum);
                }
                else
                {
                    DBUserManager.Instance.AddData(goodsVo.subtype == GoodsEnum.Diamond ? DBUserEnum.CASH : DBUserEnum.COINS, passRewardVo.GooldsNum);
                }
                // Builds the summary tip as goods name, x and count per reward, each followed by
                // two spaces.
                str += goodsVo.goodsname + "x" + passRewardVo.GooldsNum + "  ";
            }
            ComUtils.Tips(panel, str);
            // Emptied so a second click does nothing, and the claim-all button goes back to
            // disabled and grey.
            _passRewardVos.Clear();
            Buttons[NamStrings[2]].enabled = false;
            Images[NamStrings[2]].color = Color.gray;
        }

        /// <summary>
        /// Shows a pooled MessagePanel under the panel; SetParent with false keeps its local layout
        /// rather than its world position.
        /// </summary>
        private void Tips(string tips)
        {
            var go = PoolManager.Instance.GetHUDPrefab("MessagePanel");
            go.transform.SetParent(panel,false);
            go.GetComponentInChildren<Text>().text = tips;
        }
        #endregion
        #endregion
    }
}
