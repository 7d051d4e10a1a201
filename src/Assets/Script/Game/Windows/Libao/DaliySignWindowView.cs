/*
 * Daily sign-in reward window: it shows seven reward slots from DailySignConfig, draws each slot
 * as claimed or claimable from the user's stored "date,streak" record, and grants a slot's reward
 * when it is claimed. Init looks up the named children once and caches them in dictionaries keyed
 * by object name, so Init must run before Show. Show rereads the user record, fills and colours
 * the slots, and plays a scale-in tween. A claim, from the button or from the claimable slot,
 * computes the next streak, adds the coins, diamonds or goods, writes the record, redraws the
 * slots and flashes a reward popup for one second. Closing plays the tween backwards and, after
 * 0.3 s, swaps to the home window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Game.VO.LiBao;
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

namespace Assets.Script.Game.Windows.Libao {
    public class DaliySignWindowView : BasicWindow {
        #region fields
        /// <summary>
        /// Config entry i fills slot ItemNameStrings[i], and a claim with streak value uses entry
        /// value-1, so the order returned by GetAll sets the day order.
        /// </summary>
        private DailySignVo[] _dailySignVos;

        /// <summary>
        /// Snapshot taken on each Show; its DailySignRewards is empty before the first claim,
        /// otherwise "date,streak".
        /// </summary>
        private DBUserVO _dbUserVo;

        /// <summary>
        /// Names of direct children looked up under the panel; InitTrans and SetSlotStates index this
        /// array by position, so order matters.
        /// </summary>
        private readonly string[] TransNameStrings = {
            "get",
            "close",
            "DailyItems",
            "Get"
        };

        /// <summary>
        /// Slot names under DailyItems; position is the day index, so day n is always addressed as
        /// ItemNameStrings[n-1].
        /// </summary>
        private readonly string[] ItemNameStrings = {
            "Dialyitem1",
            "Dialyitem2",
            "Dialyitem3",
            "Dialyitem4",
            "Dialyitem5",
            "Dialyitem6",
            "Dialyitem7"
        };

        /// <summary>
        /// Indices 0 to 2 are state objects toggled by SetSlotStates, 3, 4 and 6 are texts, and 5
        /// is the icon; every lookup goes by index, so reordering breaks them.
        /// </summary>
        private readonly string[] ItemChildNameStrings = {
            "kedian",
            "bukedian",
            "yidian",
            "day",
            "name",
            "icon",
            "num",
        };

        /// <summary>
        /// Filled in Init from TransNameStrings and read only by InitTrans.
        /// </summary>
        private readonly List<Transform> Transforms=new List<Transform>();

        /// <summary>
        /// Filled in InitTrans from the DailyItems container, then read by InitItem.
        /// </summary>
        private readonly List<Transform> ItemTransforms=new List<Transform>();

        /// <summary>
        /// Holds the single reusable window scale tween, keyed by viewName.
        /// </summary>
        private readonly Dictionary<string, Tweener> Tweeners=new Dictionary<string, Tweener>();

        /// <summary>
        /// Claim button and close object, keyed by object name.
        /// </summary>
        private readonly Dictionary<string, GameObject> OnGameObjects=new Dictionary<string, GameObject>();

        /// <summary>
        /// Holds the reward popup ("Get") and every slot; SetSlotStates filters by ItemNameStrings
        /// to reach only the slots.
        /// </summary>
        private readonly Dictionary<string, GameObject> GoGameObjects=new Dictionary<string, GameObject>();

        /// <summary>
        /// Slot name to its three state objects (ItemChildNameStrings 0 to 2).
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, GameObject>> GoDictionary=new Dictionary<string, Dictionary
            <string, GameObject>>();

        /// <summary>
        /// The popup stores its icon under its own name, and slots store theirs under the icon
        /// child name.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Image>> ImageDictionary=new Dictionary<string,
            Dictionary<string, Image>>();

        /// <summary>
        /// The popup stores its value text under its own name, and slots use the day, name and num
        /// child names.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Text>> TextDictionary=new Dictionary<string, Dictionary
            <string, Text>>();

        /// <summary>
        /// Only the claim button is stored; SetSlotStates flips its enabled flag.
        /// </summary>
        private readonly Dictionary<string, Button> Buttons=new Dictionary<string, Button>();
        #endregion

        public override int layer {
            get { return WindowsLayer.WindowLayer_3; }
        }

        /// <summary>
        /// Also the key of the scale tween in Tweeners.
        /// </summary>
        public override string viewName {
            get { return "Dialy sign"; }
        }

        protected override bool ismodel {
            get { return true; }
        }

        #region public method
        /// <summary>
        /// InitTrans must run before InitItem because InitTrans is what fills ItemTransforms.
        /// </summary>
        public override void Init() {
            base.Init();
            panel.Find("bg/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("Dialy Sign");
            _dailySignVos = DailySignConfig.Instance.GetAll;
            ComUtils.GetTransformInChild(panel, TransNameStrings, Transforms);
            InitTrans();
            InitItem();
        }

        /// <summary>
        /// The record is reread first so a claim made earlier shows; slots are filled and coloured
        /// before base.Show, and the tween starts last.
        /// </summary>
        public override void Show() {
            _dbUserVo = DBUserManager.Instance.dbUserVO;
            SetItemInfo();
            SetSlotStates();
            base.Show();
            PlayAnim(true);
        }
        #endregion

        #region private method
        private void InitTrans() {
            if (!Transforms.Any()) {
                return;
            }
            // From() animates from scale zero back to the current scale over 0.3 s; pausing it and
            // turning off auto-kill let Show replay it forward and close replay it backwards.
            Tweeners[viewName] = panel.DOScale(Vector3.zero, 0.3f).From();
            Tweeners[viewName].Pause();
            Tweeners[viewName].SetAutoKill(false);

            for (int i = 0, length = Transforms.Count; i < length; i++) {
                // The claim button: its image and label are stored under keys "0" and "1", which
                // SetSlotStates uses to grey them out.
                if (Transforms[i].name.Equals(TransNameStrings[0])) {
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    Buttons[Transforms[i].name] = Transforms[i].GetComponent<Button>();
                    ImageDictionary[Transforms[i].name]=new Dictionary<string, Image>() {
                        {
                            "0", Transforms[i].GetComponent<Image>()
                        }
                    };
                    TextDictionary[Transforms[i].name]=new Dictionary<string, Text>() {
                        {
                            "1", Transforms[i].FindChild("Text").GetComponent<Text>()
                        }
                    };
                } else if (Transforms[i].name.Equals(TransNameStrings[1])) {
                    // Closing goes through the backwards tween and WaitAnim, not straight to
                    // HideWindow.
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnCloseClick;
                    OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                } else if (Transforms[i].name.Equals(TransNameStrings[2])) {
                    // Collects the seven slots into ItemTransforms for InitItem.
                    ComUtils.GetTransformInChild(Transforms[i], ItemNameStrings, ItemTransforms);
                } else if (Transforms[i].name.Equals(TransNameStrings[3])) {
                    // Reward popup that WaitGet toggles; OnGetRewardClick fills its Icon and
                    // Value.
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    ImageDictionary[Transforms[i].name] = new Dictionary<string, Image>() {
                        {
                            Transforms[i].name, Transforms[i].FindChild("Icon").GetComponent<Image>()
                        }
                    };
                    TextDictionary[Transforms[i].name] = new Dictionary<string, Text>() {
                        {
                            Transforms[i].name, Transforms[i].FindChild("Value").GetComponent<Text>()
                        }
                    };
                }
            }
        }

        private void InitItem() {
            if (!ItemTransforms.Any()) {
                return;
            }

            for (int i = 0, length = ItemTransforms.Count; i < length; i++) {
                // Registering each slot here lets SetSlotStates attach or clear its click handler.
                GoGameObjects[ItemTransforms[i].name]=ItemTransforms[i].gameObject;
                GoDictionary[ItemTransforms[i].name]=new Dictionary<string, GameObject>() {
                    {
                        ItemChildNameStrings[0],ItemTransforms[i].FindChild(ItemChildNameStrings[0]).gameObject
                    },
                    {
                        ItemChildNameStrings[1],
                        ItemTransforms[i].FindChild(ItemChildNameStrings[1]).gameObject
                    },
                    {
                        ItemChildNameStrings[2],
                        ItemTransforms[i].FindChild(ItemChildNameStrings[2]).gameObject
                    }

                };

                TextDictionary[ItemTransforms[i].name]=new Dictionary<string, Text>() {
                    {
                        ItemChildNameStrings[3], ItemTransforms[i].FindChild(ItemChildNameStrings[3]).GetComponent<Text>()
                    },
                    {
                        ItemChildNameStrings[4], ItemTransforms[i].FindChild(ItemChildNameStrings[4]).GetComponent<Text>()
                    },
                    {
                        ItemChildNameStrings[6],
                        ItemTransforms[i].FindChild(ItemChildNameStrings[6]).GetComponent<Text>()
                    }
                };

                ImageDictionary[ItemTransforms[i].name] = new Dictionary<string, Image>() {
                    {
                        ItemChildNameStrings[5], ItemTransforms[i].FindChild(ItemChildNameStrings[5]).GetComponent<Image>()
                    }
                };
            }
        }

        /// <summary>
        /// Writes each slot's day label, goods name, count and icon. For a rewards string "5,20",
        /// the slot shows goods 5's name and icon with "x20". Entries with empty rewards or unknown
        /// goods are skipped and keep their previous content.
        /// </summary>
        private void SetItemInfo() {
            if (_dailySignVos==null||!_dailySignVos.Any()) {
                return;
            }

            for (int i = 0, length = _dailySignVos.Length; i < length; i++) {
                if (string.IsNullOrEmpty(_dailySignVos[i].rewards)) {
                    continue;
                }

                // The rewards format is "goodsId,count"; index 0 is the goods id and index 1 is
                // the count.
                int[] rewards = _dailySignVos[i].rewards.Split(',').Select(x => int.Parse(x)).ToArray();
                GoodsVO goodsVO = GoodsConfig.Instance.GetGoodsVOById(rewards[0]);
                if (goodsVO==null) {
                    continue;
                }

                TextDictionary[ItemNameStrings[i]][ItemChildNameStrings[3]].text = _dailySignVos[i].name;
                TextDictionary[ItemNameStrings[i]][ItemChildNameStrings[4]].text = goodsVO.goodsname;
                TextDictionary[ItemNameStrings[i]][ItemChildNameStrings[6]].text = "x"+rewards[1];
                ImageDictionary[ItemNameStrings[i]][ItemChildNameStrings[5]].overrideSprite =
                    PoolManager.Instance.GetSprite("Icon/" + goodsVO.icon);
            }
        }

        /// <summary>
        /// Derives each slot's look, and which objects accept clicks, from the stored "date,streak"
        /// record.
        /// </summary>
        private void SetSlotStates() {
            int i, length;
            // Reset step: each slot shows objects 0 and 1 with 2 hidden; the branches below then
            // reveal the claimable and claimed slots.
            for (i = 0, length = _dailySignVos.Length; i < length; i++) {
                GoDictionary[ItemNameStrings[i]][ItemChildNameStrings[0]].SetActive(true);
                GoDictionary[ItemNameStrings[i]][ItemChildNameStrings[1]].SetActive(true);
                GoDictionary[ItemNameStrings[i]][ItemChildNameStrings[2]].SetActive(false);
            }

            // No record yet: day 1 is claimable, showing object 0 alone, and both the claim button
            // and slot 1 trigger the claim.
            if (string.IsNullOrEmpty(_dbUserVo.DailySignRewards)) {
                GoDictionary[ItemNameStrings[0]][ItemChildNameStrings[1]].SetActive(false);
                GoDictionary[ItemNameStrings[0]][ItemChildNameStrings[2]].SetActive(false);
                EventTriggerListener.Get(OnGameObjects[TransNameStrings[0]]).onClick = OnGetRewardClick;
                Buttons[TransNameStrings[0]].enabled = true;
                ImageDictionary[TransNameStrings[0]]["0"].color = TextDictionary[TransNameStrings[0]]["1"].color =
                    Color.white;
                EventTriggerListener.Get(GoGameObjects[ItemNameStrings[0]]).onClick = OnGetRewardClick;
            }else {
                string[] sign = _dbUserVo.DailySignRewards.Split(',');
                // Only the calendar dates are compared below; the stored time of day is ignored.
                DateTime dateTime = DateTime.Parse(sign[0]);
                int value = int.Parse(sign[1]);
                TimeSpan timeSpan = DateTime.Now.Date - dateTime.Date;
                // More than one day missed means the streak restarts: no slot is drawn as claimed
                // and day 1 is claimable. Example: a last claim three days ago with streak 5 gives
                // value 0.
                if (timeSpan.Days>1) {
                    value = 0;
                    GoDictionary[ItemNameStrings[0]][ItemChildNameStrings[1]].SetActive(false);
                    GoDictionary[ItemNameStrings[0]][ItemChildNameStrings[2]].SetActive(false);
                    EventTriggerListener.Get(GoGameObjects[ItemNameStrings[0]]).onClick = OnGetRewardClick;
                }else {
                    // Exactly one day since the last claim makes slot index value claimable, and a
                    // streak of 7 or more keeps slot 7. Example: yesterday with streak 3 makes the
                    // fourth slot (index 3) claimable.
                    if ((DateTime.Now.Date - dateTime.Date).Days > 0) {
                        if (value >= 7) {
                            GoDictionary[ItemNameStrings[6]][ItemChildNameStrings[1]].SetActive(false);
                            GoDictionary[ItemNameStrings[6]][ItemChildNameStrings[2]].SetActive(false);
                            EventTriggerListener.Get(GoGameObjects[ItemNameStrings[6]]).onClick = OnGetRewardClick;
                        }else {
                            GoDictionary[ItemNameStrings[value]][ItemChildNameStrings[1]].SetActive(false);
                            GoDictionary[ItemNameStrings[value]][ItemChildNameStrings[2]].SetActive(false);
                            EventTriggerListener.Get(GoGameObjects[ItemNameStrings[value]]).onClick = OnGetRewardClick;
                        }
                    }
                }

                // Slots before value are drawn as claimed; OnGetRewardClick stores at most 7,
                // which keeps the index within the seven slots.
                for (i = 0, length = value; i < length; i++) {
                    GoDictionary[ItemNameStrings[i]][ItemChildNameStrings[1]].SetActive(false);
                    GoDictionary[ItemNameStrings[i]][ItemChildNameStrings[2]].SetActive(true);
                }

                // Already claimed today, or a stored date ahead of today: all slot clicks are
                // cleared and the claim button is disabled and greyed.
                if (DateTime.Now.Date<=dateTime.Date) {
                    foreach (var item in GoGameObjects.Where(x => ItemNameStrings.Contains(x.Key))) {
                        EventTriggerListener.Get(item.Value).onClick = null;
                    }
                    EventTriggerListener.Get(OnGameObjects[TransNameStrings[0]]).onClick = null;
                    Buttons[TransNameStrings[0]].enabled = false;
                    ImageDictionary[TransNameStrings[0]]["0"].color = TextDictionary[TransNameStrings[0]]["1"].color =
                        Color.gray;
                }else {
                    EventTriggerListener.Get(OnGameObjects[TransNameStrings[0]]).onClick = OnGetRewardClick;
                    Buttons[TransNameStrings[0]].enabled = true;
                    ImageDictionary[TransNameStrings[0]]["0"].color = TextDictionary[TransNameStrings[0]]["1"].color =
                        Color.white;
                }
            }
        }

        /// <summary>
        /// Shared handler for the claim button and the claimable slot; it ignores which object sent
        /// the click and works out the day from the record alone.
        /// </summary>
        private void OnGetRewardClick(GameObject go) {
            if (_dailySignVos==null||!_dailySignVos.Any()) {
                return;
            }
            // A first claim starts the streak at day 1.
            int value = 1;
            if (!string.IsNullOrEmpty(_dbUserVo.DailySignRewards)) {
                string[] sign = _dbUserVo.DailySignRewards.Split(',');
                DateTime dateTime = DateTime.Parse(sign[0]);
                int nextStreak = Math.Min(int.Parse(sign[1])+1, 7);
                // Already claimed today: shows a tip and grants nothing.
                if (DateTime.Now.Date<=dateTime.Date) {
                    ComUtils.Tips(panel,"已经签到过来");
                    return;
                }
                // Since the stored date is before today, the gap is at least 1; a gap of exactly 1
                // continues the streak, and any longer gap restarts at 1. Example: streak 7
                // claimed yesterday gives min(8,7) = 7, so slot 7 is claimed again.
                value = (DateTime.Now.Date - dateTime.Date).Days <= 1 ? nextStreak : 1;
            }
            if (_dailySignVos==null||!_dailySignVos.Any()) {
                return;
            }
            // value is 1-based and at most 7: a longer streak keeps claiming the seventh slot.
            DailySignVo dailySignVo=_dailySignVos[value-1];
            if (dailySignVo==null) {
                return;
            }
            int[] rewards = dailySignVo.rewards.Split(',').Select(x => int.Parse(x)).ToArray();
            GoodsVO goodsVO = GoodsConfig.Instance.GetGoodsVOById(rewards[0]);
            if (goodsVO==null) {
                return;
            }
            // Coin rewards add to COINS and diamond rewards add to CASH; other goods are added to
            // the goods store by goodsid with the count.
            if (goodsVO.subtype == GoodsEnum.Coin || goodsVO.subtype == GoodsEnum.Diamond) {
                DBUserManager.Instance.AddData(goodsVO.subtype != GoodsEnum.Coin ? DBUserEnum.CASH : DBUserEnum.COINS,
                    rewards[1]);
            } else {
                DBGoodsManager.Instance.AddOrUpdate(goodsVO.goodsid,rewards[1]);
            }
            // Stores the current time with the new streak; SetSlotStates parses it back and compares
            // dates only.
            DBUserManager.Instance.UpdateData(DBUserEnum.Daily,DateTime.Now+","+value);
            // Redraws the slots from _dbUserVo, then fills the popup with the granted icon and
            // count.
            SetSlotStates();
            ImageDictionary[TransNameStrings[3]][TransNameStrings[3]].overrideSprite =
                PoolManager.Instance.GetSprite("Icon/" + goodsVO.icon);
            TextDictionary[TransNameStrings[3]][TransNameStrings[3]].text = "x"+rewards[1];

            // The coroutine runs on FrameRefreshManager rather than on this view.
            FrameRefreshManager.Instance.StartCoroutine(WaitGet());
        }

        /// <summary>
        /// Shows the reward popup for one second, then hides it again.
        /// </summary>
        private IEnumerator WaitGet() {
            GoGameObjects[TransNameStrings[3]].SetActive(true);
            yield return new WaitForSeconds(1);
            GoGameObjects[TransNameStrings[3]].SetActive(false);
        }

        /// <summary>
        /// Waits the tween's 0.3 s so the shrink finishes before this window hides and the home
        /// window opens.
        /// </summary>
        private IEnumerator WaitAnim() {
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.HideWindow(WindowsType.DAILY_SIGN_WINDOW);
            WindowsManager.Instance.ShowWindow(WindowsType.HOME_WINDOW);
        }

        /// <summary>
        /// Replays the one shared tween: forward scales the panel up from zero, and backwards
        /// shrinks it to zero.
        /// </summary>
        private void PlayAnim(bool isForward) {
            if (isForward) {
                Tweeners[viewName].PlayForward();
            }else {
                Tweeners[viewName].PlayBackwards();
            }
        }

        private void OnCloseClick(GameObject go) {
            PlayAnim(false);
            FrameRefreshManager.Instance.StartCoroutine(WaitAnim());
        }

        /// <summary>
        /// Takes a pooled MessagePanel, parents it under the panel with its local layout kept
        /// (worldPositionStays false), and sets the first Text found in it.
        /// </summary>
        private void Tips(string tips) {
            GameObject tipsGameObject = PoolManager.Instance.GetHUDPrefab("MessagePanel");
            tipsGameObject.transform.SetParent(panel, false);
            tipsGameObject.GetComponentInChildren<Text>().text = tips;
        }
        #endregion
    }
}
