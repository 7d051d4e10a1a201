/*
 * Modal VIP gift window on layer 3. Init localizes fixed labels, loads the type-1 gift, collects
 * the named children, wires the close and claim buttons and fills the reward slots. Show reloads
 * the user record, sets the claim label, plays the scale-in tween and subscribes to payment
 * results, and Hide unsubscribes. A claim either deducts in-game currency, starts a real payment
 * whose success callback grants the rewards, or grants them free to VIP users once per day.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.LiBao;
using DG.Tweening;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using SDK.Pay;
using SDK.Reference;
using SDK.UMeng;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Windows
{
    /// <summary>
    /// 中生有效界面
    /// </summary>
    public class VipWindowView : BasicWindow
    {
        /// <summary>
        /// Order matters: index 0 is the close button, 1 holds the reward slots, 2 is the claim
        /// button, and any other name is read as a Text label.
        /// </summary>
        private readonly string[] NameStrings = { "Close", "Daily", "Owner","Des","Cost" };
        /// <summary>
        /// Slot i in RewardTransforms shows and grants the i-th entry of the gift's reward string.
        /// </summary>
        private readonly string[] RewardStrings = { "Reward1", "Reward2", "Reward3","Reward4" };
        /// <summary>
        /// 需要的界面Panel
        /// </summary>
        private readonly List<Transform> Transforms=new List<Transform>();
        /// <summary>
        /// 需要奖励的Panel
        /// </summary>
        private readonly List<Transform> RewardTransforms = new List<Transform>();
        /// <summary>
        /// DoTween动画参数
        /// </summary>
        private readonly Dictionary<string,Tweener> Tweeners=new Dictionary<string, Tweener>();
        /// <summary>
        /// 已经被设置点击事件的物体
        /// </summary>
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// 设置信息的文本
        /// </summary>
        private readonly Dictionary<string,Text> Texts=new Dictionary<string, Text>();
        /// <summary>
        /// 奖励信息Dictionary
        /// </summary>
        private readonly Dictionary<string, int[]> RewardDictionary=new Dictionary<string, int[]>();
        /// <summary>
        /// 礼包信息
        /// </summary>
        private LiBaoVo _liBaoVo;
        /// <summary>
        /// 用户信息
        /// </summary>
        private DBUserVO _dbUserVo;
        public override int layer
        {
            get { return WindowsLayer.WindowLayer_3; }
        }

        public override string viewName
        {
            get { return "VipWindow"; }
        }

        protected override bool ismodel
        {
            get { return true; }
        }

        public override void Init()
        {
            base.Init();
            InitButtonName();
            _liBaoVo = LiBaoConfig.Instance.GetbyTypeLiBaoVo(1);
            // Fills Transforms with the children that match NameStrings. InitTransform and
            // InitReward both read that list, so this call has to come first.
            panel.GetTransformInChild(NameStrings, Transforms);
            InitTransform();
            InitReward();
        }

        public override void Show()
        {
            //更新用户信息
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            // The record is read again before InitInfo builds the labels, so the claim text
            // reflects any purchase or claim made since the last Show.
            InitInfo();
            base.Show();
            PlayPosition(true);
            // The handler is added on Show and removed on Hide, so payment results reach this
            // window only while it is open.
            PayDelegate.Instance.AddPay(PayNotice);
        }

        public override void Hide()
        {
            PayDelegate.Instance.RemovePay(PayNotice);
            base.Hide();
        }

        public override void Dispose()
        {
            //注销事件
            foreach (var obj in OnGameObjects.Values)
            {
                // OnGameObjects records every object that got a click handler, so those handlers
                // can be cleared here.
                EventTriggerListener.Get(obj).onClick = null;
            }
            Transforms.Clear();
            RewardTransforms.Clear();
            Tweeners.Clear();
            OnGameObjects.Clear();
            Texts.Clear();
            base.Dispose();
        }

        private void InitButtonName()
        {
            panel.Find("Bg/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("VipName");
            panel.Find("Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("ZhongShengYouXiao");
            panel.Find("Name").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("ZunXiangTeQuan");
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        private void InitTransform()
        {
            if (!Transforms.Any())
            {
                return;
            }
            // From() animates the panel up from scale zero to its current scale. The tween is
            // paused at once and not auto-killed, so PlayPosition can replay it forwards to open
            // and backwards to close.
            Tweeners[viewName] = panel.DOScale(Vector3.zero, 0.3f).From();
            Tweeners[viewName].Pause();
            Tweeners[viewName].SetAutoKill(false);
            for (int i = 0,length=Transforms.Count; i < length; i++)
            {
                if (Transforms[i].name.Equals(NameStrings[0]))
                {
                    var go = Transforms[i].gameObject;
                    OnGameObjects[Transforms[i].name] = go;
                    EventTriggerListener.Get(go).onClick = OnCloseClick;
                }
                else if (Transforms[i].name.Equals(NameStrings[1]))
                {
                    // Daily is only a container: its children named in RewardStrings are appended
                    // to RewardTransforms.
                    Transforms[i].GetTransformInChild(RewardStrings, RewardTransforms);
                }
                else if (Transforms[i].name.Equals(NameStrings[2]))
                {
                    var go = Transforms[i].gameObject;
                    OnGameObjects[Transforms[i].name] = go;
                    EventTriggerListener.Get(go).onClick = OnOwnerClick;
                    // The claim button's label is its child Text, stored under the key Owner so
                    // InitInfo and GetReward can rewrite it.
                    Texts[Transforms[i].name] = Transforms[i].FindChild("Text").GetComponent<Text>();
                }
                else
                {
                    Texts[Transforms[i].name] = Transforms[i].GetComponent<Text>();
                }
            }
        }

        //初始化奖励
        private void InitReward()
        {
            if (_liBaoVo == null || string.IsNullOrEmpty(_liBaoVo.reward)||!RewardTransforms.Any())
            {
                return;
            }
            // Entries are separated by '#', and each is a comma-separated pair of goods id and
            // count. Example: "101,5#202,1" becomes [[101,5],[202,1]]; a non-numeric piece makes
            // int.Parse throw.
            var rewards = _liBaoVo.reward.Split('#').Select(x => x.Split(',').Select(int.Parse).ToArray()).ToArray();
            for (int i = 0, length = RewardTransforms.Count; i < length; i++)
            {
                // A goods id that GoodsConfig does not know leaves its slot unchanged and out of
                // RewardDictionary, so that reward is never granted.
                var goods = GoodsConfig.Instance.GetGoodsVOById(rewards[i][0]);
                if (goods == null)
                {
                    continue;
                }
                // The icon is the pooled sprite at "Icon/" plus the goods icon name, and the count
                // label reads "x" and the amount, for example x5.
                RewardTransforms[i].GetComponent<Image>().overrideSprite = PoolManager.Instance.GetSprite("Icon/" + goods.icon);
                RewardTransforms[i].FindChild("Text").GetComponent<Text>().text = "x" + rewards[i][1];
                RewardDictionary[RewardTransforms[i].name] = rewards[i];
            }
        }

        /// <summary>
        /// 初始化信息
        /// </summary>
        private void InitInfo()
        {
            // Default label: a claim prompt when the last reward date is before today, otherwise
            // the already-claimed text. Only the date parts are compared.
            var str = LanguageConfig.Instance.GetValueByKey(_dbUserVo.rewardTime.Date < DateTime.Now.Date ? "LingQuTeQuan" : "YiJingLingQu");
            //如果是充值
            if (_dbUserVo.viplevel <= 0)
            {
                // Non-VIP users get a purchase label instead. GameMain picks between the two buy
                // texts, and when GiftManager hides the buy button the label becomes a free-claim
                // text.
                if (GiftManager.Instance.ShowButton())
                {
                    str = LanguageConfig.Instance.GetValueByKey("LiJiBuy");
                    var main = UnityEngine.Object.FindObjectOfType<GameMain>();
                    if (main.GetBuyText())
                    {
                        str = LanguageConfig.Instance.GetValueByKey("LiJiBuy_2");
                    }
                }
                else
                {
                    str = LanguageConfig.Instance.GetValueByKey("LiJiLingQu");
                }
            }
            // Owner gets the computed label, and Cost shows the gift's intro text.
            Texts[NameStrings[2]].text = str;
            Texts[NameStrings[4]].text = _liBaoVo.intro;
        }
        /// <summary>
        /// 播放缩放动画
        /// </summary>
        /// <param name="isForward"></param>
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

        private IEnumerator HideStop()
        {
            // Waits 0.3 s, the tween's length, so the backward scale finishes before the window
            // hides and the home window opens.
            yield return new WaitForSeconds(.3f);
            Hide();
            WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW);
        }

        /// <summary>
        /// 支付完成获取奖励
        /// </summary>
        private void GetReward()
        {
            DBUserManager.Instance.UpdateData(DBUserEnum.VIP, 1);
            var des = string.Empty;
            foreach (var rd in RewardDictionary)
            {
                var gv = GoodsConfig.Instance.GetGoodsVOById(rd.Value[0]);
                if (gv == null)
                {
                    continue;
                }
                // Subtype 5 adds the count to coins and subtype 9 adds it to cash; any other goods
                // is added to the goods inventory with its count.
                if (gv.subtype == 5 || gv.subtype == 9)
                {
                    DBUserManager.Instance.AddData(gv.subtype == 5 ? DBUserEnum.COINS : DBUserEnum.CASH, rd.Value[1]);
                }
                else
                {
                    DBGoodsManager.Instance.AddOrUpdate(rd.Value[0], rd.Value[1]);
                }
                // Builds the tip text; two rewards give "NameAx5 NameBx1 ", with a trailing space.
                des = des + gv.goodsname + "x" + rd.Value[1] + " ";
            }
            // Stamping the current time is what makes OnOwnerClick refuse a second claim the same
            // day and turns the label to the claimed text.
            DBUserManager.Instance.dbUserVO.rewardTime = DateTime.Now;
            DBUserManager.Instance.SaveData();
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            ComUtils.Tips(panel, des);
            Texts[NameStrings[2]].text = LanguageConfig.Instance.GetValueByKey("YiJingLingQu");
        }

        /// <summary>
        /// 支付通知
        /// </summary>
        private void PayNotice(bool isSuccess)
        {
            if (isSuccess)
            {
                GetReward();
                // The gift's price is reported to analytics only after the rewards are granted.
                AnalysisManager.Instance.Pay((float)_liBaoVo.price);
            }
            else
            {
                ComUtils.Tips(panel,"支付失败");
            }
        }

        #region EventHandler

        private void OnCloseClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            // The tween plays backwards first, and the coroutine hosted on FrameRefreshManager
            // then hides the window and shows home once it ends.
            PlayPosition(false);
            FrameRefreshManager.Instance.StartCoroutine(HideStop());
        }

        private void OnOwnerClick(GameObject go)
        {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            if (!RewardDictionary.Any() || go == null)
            {
                return;
            }
            // One claim per calendar day: a reward time dated today or later refuses the click.
            if (_dbUserVo.rewardTime.Date >= DateTime.Now.Date)
            {
                ComUtils.Tips(panel,"已经领取奖励了！");
                return;
            }
            // Only non-VIP users pay; VIP users skip straight to GetReward.
            if (_dbUserVo.viplevel <= 0)
            {
                // Cost type 3 is a real-money payment. The loading window opens and this method
                // returns without granting anything, because the rewards arrive later through
                // PayNotice.
                if (_liBaoVo.costtype == 3)
                {
                    WindowsManager.Instance.ShowWindow(WindowsType.PAY_LOAD_WINDOW);
                    PayManager.Instance.Pay(_liBaoVo.pid);
                    return;
                }
                if (_liBaoVo.costtype == 1 && _dbUserVo.cash < _liBaoVo.price)
                {
                    ComUtils.Tips(panel,"钻石不足！");
                    return;
                }
                if (_liBaoVo.costtype == 2 && _dbUserVo.coins < _liBaoVo.price)
                {
                    ComUtils.Tips(panel, "金币不足！");
                    return;
                }
                // Types 1 and 2 have passed their balance checks above. Type 1 deducts cash, any
                // other type deducts coins, and the amount is the price cast to int.
                DBUserManager.Instance.AddData(_liBaoVo.costtype == 1 ? DBUserEnum.CASH : DBUserEnum.COINS,
                    -(int)_liBaoVo.price);
            }
            GetReward();
        }

        private void Tips(string tips)
        {
            // Takes a pooled MessagePanel, parents it under this panel without keeping world
            // position, and writes the message into its child Text.
            var panel = PoolManager.Instance.GetHUDPrefab("MessagePanel");
            panel.transform.SetParent(this.panel,false);
            panel.GetComponentInChildren<Text>().text = tips;
        }
        #endregion
    }
}
