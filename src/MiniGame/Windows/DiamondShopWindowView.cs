/*
 * Runs the modal diamond shop. Init collects the Gold, Diamond, Shop and Close children, builds a
 * reusable open/close scale tween and pulse tweens for the two balance labels, and binds each of
 * the five shop items to a DiamondVo from config by position. Show reads the current user record
 * into the balance labels, plays the open tween and subscribes PayNotice to payment results; Hide
 * unsubscribes it. A buy click remembers the chosen DiamondVo and starts payment, and a successful
 * result credits coins or cash, refreshes the labels and briefly shows a "+amount" badge with a
 * pulse. Closing plays the tween backwards and, after 0.3 s, opens the window passed to SetData or
 * the home window.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.Shop;
using DG.Tweening;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using SDK.Pay;
using SDK.UMeng;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Vector3 = UnityEngine.Vector3;

namespace MiniGame.Windows
{
    public class DiamondShopWindowView : BasicWindow
    {
        #region Param
        private DiamondVo _diamondVo;

        private DBUserVO _dbUserVo;

        //(金币，钻石，商店，关闭)
        private readonly string[] NameStrings  = {"Gold", "Diamond","Shop","Close" };
        //（商品1，商品2，商品3，商品4，商品5）
        private readonly string[] ItemStrings = { "DiamondItem1", "DiamondItem2", "DiamondItem3","DiamondItem4","DiamondItem5" };

        // 所有Transformname对应Transform的集合
        private readonly List<Transform> Transforms = new List<Transform>();

        //商品Transform
        private readonly List<Transform> ShopTransforms = new List<Transform>();

        //所有Transformname对应Tweener的集合
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();

        //所有Transformname对应GameObject的集合
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();

        //所有Transformname对应GameObject.Text的集合
        private readonly Dictionary<string, Text> Texts = new Dictionary<string, Text>();

        /// <summary>
        /// Maps each shop item's name to its DiamondVo. OnBuyClick looks entries up by the name of
        /// the clicked button's parent, which is the item transform.
        /// </summary>
        private readonly Dictionary<string,DiamondVo> DiamondVos = new Dictionary<string, DiamondVo>();

        //窗体类型
        private int wndType = -1;  
        #endregion

        #region Getter & Setter

        public override int layer
        {
            get { return WindowsLayer.WindowLayer_4; }
        }

        public override string viewName
        {
            get { return "DiamondShopWindow"; }
        }

        protected override bool ismodel
        {
            get { return true; }
        }
        #endregion

        #region StartUp
        public override void Init()
        {
            base.Init();
            ComUtils.GetTransformInChild(panel, NameStrings, Transforms);
            InitTran();
            InitShop();
        }


        public override void Show()
        {
            // The user record is read again on every show, so the balances are current when the
            // window opens.
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            InitInfo();
            base.Show();
            PlayPosition(true);
            // Paired with RemovePay in Hide, so payment results reach PayNotice only while the
            // window is shown.
            PayDelegate.Instance.AddPay(PayNotice);
        }

        public override void Hide()
        {
            PayDelegate.Instance.RemovePay(PayNotice);
            base.Hide();
        }

        public override void SetData(object obj)
        {
            base.SetData(obj);
            if (obj == null)
            {
                wndType = -1;
                return;
            }
            // The cast expects a boxed int window type. This is the window reopened when the shop
            // closes.
            wndType = (int)obj;
        }


        public override void Dispose()
        {
            // Clears click handlers from the close button and the buy buttons. The Gold and
            // Diamond entries are the "Add" badges, which never had a handler.
            foreach (GameObject go in OnGameObjects.Values)
            {
                EventTriggerListener.Get(go).onClick = null;
            }
            Transforms.Clear();
            Tweeners.Clear();
            OnGameObjects.Clear();
            Texts.Clear();
            base.Dispose();
        }


        #endregion

        #region PrivateMethod

        private void InitTran()
        {
            if (!Transforms.Any())
            {
                return;
            }
            // Open tween: the panel scales from zero up to its set scale in 0.3 s. It is kept
            // alive and paused so PlayPosition can replay it in either direction.
            Tweeners[viewName] = panel.DOScale(Vector3.zero, 0.3f).From();
            Tweeners[viewName].Pause();
            Tweeners[viewName].SetAutoKill(false);
            for (int i = 0, len = Transforms.Count; i < len; i++)
            {
                if (Transforms[i].name.Equals(NameStrings[0]) || Transforms[i].name.Equals(NameStrings[1]))
                {
                    // Gold and Diamond each get a balance Text and an "Add" badge Text, stored
                    // under the name and under the name plus "Add". The badge object starts
                    // hidden.
                    Texts[Transforms[i].name] = Transforms[i].FindChild("Text").GetComponent<Text>();
                    Texts[Transforms[i].name + "Add"] = Transforms[i].FindChild("Add").GetComponent<Text>();
                    OnGameObjects[Transforms[i].name] = Transforms[i].FindChild("Add").gameObject;
                    OnGameObjects[Transforms[i].name].SetActive(false);
                    // Pulse tween that grows the balance text to 1.2x with an InCubic ease. Wait
                    // plays it forward, then back.
                    Tweeners[Transforms[i].name] = Transforms[i].FindChild("Text").DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f);
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                    Tweeners[Transforms[i].name].SetEase(Ease.InCubic);
                }
                else if (Transforms[i].name.Equals(NameStrings[2]))
                {
                    // Collects the DiamondItem children for InitShop, so InitTran must run before
                    // InitShop.
                    ComUtils.GetTransformInChild(Transforms[i], ItemStrings, ShopTransforms);
                }
                else if (Transforms[i].name.Equals(NameStrings[3]))
                {
                    GameObject go = Transforms[i].gameObject;
                    OnGameObjects[Transforms[i].name] = go;
                    EventTriggerListener.Get(go).onClick = OnCloseClick;
                }
            }
        }

        private void InitShop()
        {
            if (!ShopTransforms.Any())
            {
                return;
            }
            // Shop item i is paired with config entry i by position, so the order of the config
            // array decides what each slot sells.
            DiamondVo[] diamondVos = DiamondConfig.Instance.GetDiamondVos;
            for (int i = 0, len = ShopTransforms.Count; i < len; i++)
            {
                Image image = ShopTransforms[i].FindChild("Icon").GetComponent<Image>();
                image.overrideSprite = PoolManager.Instance.GetSprite("Icon/" + diamondVos[i].icon);
                Text text = ShopTransforms[i].FindChild("Intro").GetComponent<Text>();
                text.text = diamondVos[i].name;
                Transform buy = ShopTransforms[i].FindChild("Buy");
                Text buyText = buy.FindChild("Text").GetComponent<UnityEngine.UI.Text>();
                // The price label is the config price followed by the yuan sign.
                buyText.text = diamondVos[i].price + "元";
                GameObject go = buy.gameObject;
                // Stored by item name so Dispose can clear this buy handler.
                OnGameObjects[ShopTransforms[i].name] = go;
                EventTriggerListener.Get(go).onClick = OnBuyClick;
                DiamondVos[ShopTransforms[i].name] = diamondVos[i];
            }
        }

        private void InitInfo()
        {
            if (Texts.ContainsKey(NameStrings[0]))
            {
                // Coins go to the Gold label and cash to the Diamond label. Each is set only if
                // InitTran found that child.
                Texts[NameStrings[0]].text = _dbUserVo.coins.ToString();
            }
            if (Texts.ContainsKey(NameStrings[1]))
            {
                Texts[NameStrings[1]].text = _dbUserVo.cash.ToString();
            }
        }

        public void RefreshData()
        {
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            InitInfo();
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
        #endregion
        #region ClickEvent

        /// <summary>
        /// Waits out the 0.3 s close tween and hides the shop. If type is negative (the default
        /// -1), it shows the home window; otherwise it reopens window type and passes the shop's id
        /// along.
        /// </summary>
        IEnumerator HideStop(int type)
        {
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.DIAMOND_SHOP_WINDOW);
            if(type<0)
                WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW);
            else WindowsManager.Instance.ShowWindow(type, WindowsType.DIAMOND_SHOP_WINDOW);
        }

        private void Buy()
        {
            // Subtype 5 credits coins and subtype 9 credits cash. The messages and the badge below
            // treat every subtype other than 5 as diamonds.
            if (_diamondVo.subtype == 5)
            {
                DBUserManager.Instance.AddData(DBUserEnum.COINS, (int)_diamondVo.num);
            }
            if (_diamondVo.subtype == 9)
            {
                DBUserManager.Instance.AddData(DBUserEnum.CASH, (int)_diamondVo.num);
            }
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            InitInfo();
            ComUtils.Tips(panel,_diamondVo.subtype!=5? "获得钻石 " + _diamondVo.num: "获得金币 " + _diamondVo.num);
            ComUtils.Tips(panel,_diamondVo.subtype!=5? "获得钻石 " + _diamondVo.num: "获得金币 " + _diamondVo.num);
            // Index 0 (Gold) is used for coins and 1 (Diamond) otherwise. For example, num 100
            // with subtype 9 shows "+100" on the Diamond badge and pulses the Diamond text.
            Texts[NameStrings[_diamondVo.subtype == 5 ? 0 : 1]+"Add"].text = "+" + _diamondVo.num;
            OnGameObjects[NameStrings[_diamondVo.subtype == 5 ? 0 : 1]].SetActive(true);
            FrameRefreshManager.Instance.StartCoroutine(Wait(_diamondVo.subtype == 5 ? 0 : 1));
        }
        /// <summary>
        /// Called through PayDelegate. It relies on the _diamondVo set by the most recent
        /// OnBuyClick.
        /// </summary>
        private void PayNotice(bool isSuccess)
        {
            if (isSuccess)
            {
                Buy();
                // Reports the price to analytics only after a successful payment has been
                // credited.
                AnalysisManager.Instance.Pay(_diamondVo.price);
            }
            else
            {
                ComUtils.Tips(panel, "支付失败");
            }
        }

        private void OnCloseClick(GameObject go)
        {
            // Plays the shared click sound before the close tween starts.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPosition(false);
            FrameRefreshManager.Instance.StartCoroutine(HideStop(wndType));
        }

        private void OnBuyClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // The null guard comes after the sound, so a null click still plays the sound.
            if (go == null)
            {
                return;
            }
            // The buy button's parent is the shop item transform, whose name is the key into
            // DiamondVos.
            _diamondVo = DiamondVos[go.transform.parent.name];
            WindowsManager.Instance.ShowWindow(WindowsType.PAY_LOAD_WINDOW);
            PayManager.Instance.Pay(_diamondVo.pid);
        }

        #endregion


        #region Coroutines

        /// <summary>
        /// The pulse grows the text for 0.3 s, and onComplete then plays it back. After 1 s both
        /// badges are hidden, whichever one was shown.
        /// </summary>
        IEnumerator Wait(int type)
        {
            Tweeners[NameStrings[type]].PlayForward();
            // onComplete is assigned rather than added, so repeated purchases keep a single
            // handler on this tween.
            Tweeners[NameStrings[type]].onComplete = () =>
            {
                Tweeners[NameStrings[type]].PlayBackwards();
            };
            yield return new WaitForSeconds(1f);
            OnGameObjects[NameStrings[0]].SetActive(false);
            OnGameObjects[NameStrings[1]].SetActive(false);
        }

        private void Tips(string tips)
        {
            GameObject view = PoolManager.Instance.GetHUDPrefab("MessagePanel");
            view.transform.SetParent(panel, false);
            view.GetComponentInChildren<Text>().text = tips;
        }

        #endregion
    }
}
