/*
 * Builds and runs a modal shop window that lists purchasable goods and the player's gold and
 * diamond balances. Init collects the named children under the panel and sets up the Container
 * scale tween, the header buttons and one pooled item per sellable good, recording them in
 * dictionaries keyed by child or goods name. Show and RefreshData re-read the user record and
 * redraw balances and owned counts, and Show also plays the opening tween with the grid layout
 * paused. Buying spends diamonds or gold, adds one unit to the goods store and refreshes the
 * display. A shortage or a header click plays the tween backwards before another window opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace MiniGame.Windows {
    public class StageShopWindowView : BasicWindow {
        public StageShopWindowView() { }
        private DBUserVO _userVo;
        private List<VO.GoodsVO> _goodsVos;
        /// <summary>
        /// Indexes 0–4 are used throughout: 0 is the tweened container, 1 and 2 are the gold and
        /// diamond headers, 3 is the close button and 4 is the panel holding the goods grid.
        /// </summary>
        private readonly string[] NameStrings = {"Container", "Gold", "Diamond", "Close", "Panel"};	//所有的命名
        /// <summary>
        /// Filled by Init with the panel's children whose names match NameStrings; InitInfo
        /// dispatches on each one's name.
        /// </summary>
        private readonly List<Transform> Transforms = new List<Transform>();	//窗体物体成员
        /// <summary>
        /// Holds the Container scale tween, which is reused for every open and close, so Dispose
        /// kills it.
        /// </summary>
        private readonly Dictionary<string, Tweener> Tweeners = new Dictionary<string, Tweener>();
        /// <summary>
        /// Objects whose click handlers are set, so that Dispose can clear them; keyed by header
        /// name or by the item child name.
        /// </summary>
        private readonly Dictionary<string, GameObject> OnGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Mixes header objects keyed by their names with each item's owned-count object keyed by
        /// goods name; UpdateGrid and OnBuyClick rely on the goods-name keys.
        /// </summary>
        private readonly Dictionary<string, GameObject> GoGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Maps each item's object name, which is the goods name, to its config entry; OnBuyClick
        /// resolves a click through the button's parent name.
        /// </summary>
        private readonly Dictionary<string, VO.GoodsVO> GoodsVos = new Dictionary<string, VO.GoodsVO>();
        private readonly Dictionary<string, GridLayoutGroup> GridLayoutGroups = new Dictionary<string, GridLayoutGroup>();
        public override int layer {
            get { return WindowsLayer.WindowLayer_3; }
        }

        public override string viewName {
            get { return "StageShopWindow"; }
        }

        protected override bool ismodel {
            get { return true; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init() {
            base.Init();
            ComUtils.GetTransformInChild(panel, NameStrings, Transforms);
            // Must be assigned before InitInfo, because InitGrid iterates this list.
            _goodsVos = GoodsConfig.Instance.GoodsVos;
            InitInfo();
        }
        /// <summary>
        /// 显示
        /// </summary>
        public override void Show() {
            // Reads the current user record on every show, so balances reflect changes made while
            // the window was hidden.
            _userVo = DBUserManager.Instance.dbUserVO;
            UpdateInfo();
            UpdateGrid();
            base.Show();
            // The opening tween runs after base.Show, and UpdateLayoutGroup then holds the grid
            // layout off for the tween's duration.
            PlayPosition(true);
            UpdateLayoutGroup();
        }
        /// <summary>
        /// 销毁
        /// </summary>
        public override void Dispose() {
            // Handlers are detached and tweens killed before the dictionaries are cleared, since
            // these collections hold this class's references to them.
            foreach (var onGameObject in OnGameObjects.Values) {
                EventTriggerListener.Get(onGameObject).onClick = null;
            }
            foreach (var tweener in Tweeners.Values) {
                tweener.Kill();
            }
            Transforms.Clear();
            Tweeners.Clear();
            OnGameObjects.Clear();
            GoGameObjects.Clear();
            GoodsVos.Clear();
            _userVo = null;
            _goodsVos = null;
            base.Dispose();
        }
        /// <summary>
        /// 初始化信息
        /// </summary>
        private void InitInfo() {
            // Nothing is wired when the panel search found no named children.
            if(!Transforms.Any()) {
                return;
            }
            for(int i = 0, length1 = Transforms.Count; i < length1; i++) {
                if(Transforms[i].name.Equals(NameStrings[0])) {
                    // From() makes the tween run from zero scale up to the container's current
                    // scale; because it is paused with auto-kill off, it can be played forward to
                    // open and backward to close as often as needed.
                    Tweeners[Transforms[i].name] = Transforms[i].DOScale(Vector3.zero, 0.3f).From();
                    Tweeners[Transforms[i].name].Pause();
                    Tweeners[Transforms[i].name].SetAutoKill(false);
                } else if(Transforms[i].name.Equals(NameStrings[1]) || Transforms[i].name.Equals(NameStrings[2])) {
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    // Each balance header's Add child opens the diamond shop through OnShopClick.
                    var go = Transforms[i].FindChild("Add").gameObject;
                    EventTriggerListener.Get(go).onClick = OnShopClick;
                    OnGameObjects[Transforms[i].name] = go;
                } else if(Transforms[i].name.Equals(NameStrings[3])) {
                    EventTriggerListener.Get(Transforms[i].gameObject).onClick = OnCloseClick;
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                } else if(Transforms[i].name.Equals(NameStrings[4])) {
                    // The goods items are created under Panel/Grid here, once per Init.
                    InitGrid(Transforms[i].FindChild("Grid"));
                    GoGameObjects[Transforms[i].name] = Transforms[i].gameObject;
                    GridLayoutGroups[Transforms[i].name] = Transforms[i].FindChild("Grid").GetComponent<GridLayoutGroup>();
                }
            }
        }
        /// <summary>
        /// 初始化Grid
        /// </summary>
        /// <param name="grid"></param>
        private void InitGrid(Transform grid) {
            string[] itemStrings = { "Icon", "Name", "Intro", "CostIcon", "CostValue", "Button", "owner"};
            for(int i = 0, length1 = _goodsVos.Count; i < length1; i++) {
                // Only goods of type 1 sold for diamonds (selltype 1) or gold (selltype 2) are
                // listed; for example, a type 1 good with selltype 3 is skipped, so OnBuyClick
                // only meets these two sell types.
                if(_goodsVos[i].type != 1 || (_goodsVos[i].selltype != 1 && _goodsVos[i].selltype != 2)) {
                    continue;
                }
                var go = PoolManager.Instance.GetHUDPrefab("StageItem");
                if(go == null) {
                    continue;
                }
                //这里使用物品名称作为标识
                go.name = _goodsVos[i].goodsname;
                // Passing false keeps the prefab's local position, rotation and scale under the
                // grid.
                go.transform.SetParent(grid, false);
                GoodsVos[go.name] = _goodsVos[i];
                List<Transform> itemTransforms = new List<Transform>();
                ComUtils.GetTransformInChild(go.transform, itemStrings, itemTransforms);
                if (!itemTransforms.Any()) {
                    continue;
                }
                for(int j = 0, length2 = itemTransforms.Count; j < length2; j++) {
                    if(itemTransforms[j].name.Equals(itemStrings[0])) {
                        itemTransforms[j].GetComponent<Image>().overrideSprite = PoolManager.Instance.GetSprite("Icon/" + _goodsVos[i].icon);
                    } else if(itemTransforms[j].name.Equals(itemStrings[1])) {
                        itemTransforms[j].GetComponent<Text>().text = _goodsVos[i].goodsname;
                    } else if(itemTransforms[j].name.Equals(itemStrings[2])) {
                        itemTransforms[j].GetComponent<Text>().text = _goodsVos[i].intro;
                    } else if (itemTransforms[j].name.Equals(itemStrings[3])) {
                        // The cost icon follows the currency: selltype 1 shows the diamond icon,
                        // and otherwise the gold icon is used.
                        itemTransforms[j].GetComponent<Image>().overrideSprite = PoolManager.Instance.GetSprite(_goodsVos[i].selltype == 1 ? "diamond_icon" : "gold_icon");
                    }else if(itemTransforms[j].name.Equals(itemStrings[4])) {
                        itemTransforms[j].GetComponent<Text>().text = _goodsVos[i].price.ToString();
                    } else if(itemTransforms[j].name.Equals(itemStrings[5])) {
                        // The Button must sit directly under the item root, because OnBuyClick
                        // finds the goods through the button's parent name.
                        EventTriggerListener.Get(itemTransforms[j].gameObject).onClick = OnBuyClick;
                        OnGameObjects[itemTransforms[j].name] = itemTransforms[j].gameObject;
                    } else if(itemTransforms[j].name.Equals(itemStrings[6])) {
                        // The owner child shows how many of this good the player holds; UpdateGrid
                        // and OnBuyClick look it up by goods name.
                        GoGameObjects[go.name] = itemTransforms[j].gameObject;
                    }
                }
            }
        }
        /// <summary>
        /// 更新信息
        /// </summary>
        private void UpdateInfo() {
            if(!GoGameObjects.Any()) {
                return;
            }
            // The Gold header shows coins and the Diamond header shows cash, matching the
            // currencies OnBuyClick spends.
            GoGameObjects[NameStrings[1]].transform.FindChild("Text").GetComponent<Text>().text = _userVo.coins.ToString();
            GoGameObjects[NameStrings[2]].transform.FindChild("Text").GetComponent<Text>().text = _userVo.cash.ToString();
        }
        /// <summary>
        /// 更新Grid
        /// </summary>
        private void UpdateGrid() {
            if(!GoodsVos.Any() || !GoGameObjects.Any()) {
                return;
            }
            // Copies the entries into an array of key/value pairs before iterating.
            var array = GoodsVos.ToArray();
            for(int i = 0, length1 = array.Length; i < length1; i++) {
                DBGoodsVO dbGoodsVo = DBGoodsManager.Instance.GetDBGoodsVOById(array[i].Value.goodsid);
                // The owned count is shown only when the store has a record with a positive
                // number; a zero or missing record hides it.
                if(dbGoodsVo != null && dbGoodsVo.number > 0) {
                    GoGameObjects[array[i].Key].transform.GetComponent<Text>().text = dbGoodsVo.number.ToString();
                    GoGameObjects[array[i].Key].SetActive(true);
                }else {
                    GoGameObjects[array[i].Key].SetActive(false);
                }
            }
        }
        /// <summary>
        /// 更新布局
        /// </summary>
        private void UpdateLayoutGroup() {
            // The layout is disabled during the opening scale tween, and WaitAnim re-enables it
            // after the same 0.3 s.
            GridLayoutGroups[NameStrings[4]].enabled = false;
            FrameRefreshManager.Instance.StartCoroutine(WaitAnim());
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData() {
            // Refreshes balances and owned counts without replaying the opening animation, for
            // callers outside this view.
            _userVo = DBUserManager.Instance.dbUserVO;
            UpdateInfo();
            UpdateGrid();
        }

        private IEnumerator WaitAnim() {
            // Matches the 0.3 s duration of the Container tween.
            yield return new WaitForSeconds(0.3f);
            GridLayoutGroups[NameStrings[4]].enabled = true;
        }

        /// <summary>
        /// 购买点击
        /// </summary>
        /// <param name="go"></param>
        private void OnBuyClick(GameObject go) {
            // The click sound plays before any check, so it sounds even when the handler returns
            // early.
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003),panel.parent.gameObject);
            if(go == null) {
                return;
            }
            // The button's parent is the item root, which is named after its goods.
            VO.GoodsVO goodsVo = GoodsVos[go.transform.parent.name];
            if(goodsVo == null) {
                return;
            }
            //检查是否有足够的钱购买
            if(goodsVo.selltype == 1) {
                // Example: for a 50-diamond good with 30 cash, the tip is shown and the diamond
                // pack follows; with 80 cash, 50 is deducted through a negative AddData.
                if(goodsVo.price > _userVo.cash) {
                    ComUtils.Tips(panel, "钻石不足！");
                    FrameRefreshManager.Instance.StartCoroutine(WaitShop(true));
                    return;
                }
                DBUserManager.Instance.AddData(DBUserEnum.CASH, -goodsVo.price);
            }else if(goodsVo.selltype == 2) {
                if(goodsVo.price > _userVo.coins) {
                    ComUtils.Tips(panel, "金币不足！");
                    FrameRefreshManager.Instance.StartCoroutine(WaitShop(false));
                    return;
                }
                DBUserManager.Instance.AddData(DBUserEnum.COINS, -goodsVo.price);
            }
            // Each purchase adds exactly one unit, then reads the record back to show the new
            // count.
            DBGoodsManager.Instance.AddOrUpdate(goodsVo.goodsid, 1);
            DBGoodsVO dbgv = DBGoodsManager.Instance.GetDBGoodsVOById(goodsVo.goodsid);
            if(dbgv == null) {
                return;
            }
            // Updates only this item's owned count instead of running UpdateGrid over every item.
            GoGameObjects[go.transform.parent.name].GetComponent<Text>().text = dbgv.number.ToString();
            GoGameObjects[go.transform.parent.name].SetActive(true);
            // Re-reads the user record so the header balances are drawn from DBUserManager after
            // the deduction.
            _userVo = DBUserManager.Instance.dbUserVO;
            UpdateInfo();
            // Reports the purchase to score and target task tracking with an amount of 1 each.
            ComUtils.SetScoreTask(13, 1, false);
            ComUtils.SetTargetTask(16, 1, false);
        }
        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="isForward">是否正向</param>
        private void PlayPosition(bool isForward) {
            // Forward grows the container from zero to open it; backward shrinks it back to close
            // it.
            if(isForward) {
                Tweeners[NameStrings[0]].PlayForward();
            }else {
                Tweeners[NameStrings[0]].PlayBackwards();
            }
        }

        /// <summary>
        /// 0.2 s lets the tip show before the 0.3 s close animation; a diamond shortage opens
        /// the diamond pack (LB_ZUANSHI_WINDOW) and a gold shortage the gold pack (LB_JINBI_WINDOW),
        /// passing this window as the second argument.
        /// </summary>
        private IEnumerator WaitShop(bool isCash) {
            yield return new WaitForSeconds(0.2f);
            PlayPosition(false);
            yield return new WaitForSeconds(0.3f);
            WindowsManager.Instance.ShowWindow(!isCash ? WindowsType.LB_JINBI_WINDOW : WindowsType.LB_ZUANSHI_WINDOW, WindowsType.STAGE_SHOP_WINDOW);

        }

        /// <summary>
        /// Waits for the 0.3 s close tween, then hides this window before opening the one of the
        /// given type.
        /// </summary>
        private IEnumerator HideStop(int type) {
            yield return new WaitForSeconds(0.3f);
            Hide();
            WindowsManager.Instance.ShowWindow(type);
        }
        /// <summary>
        /// 关闭点击
        /// </summary>
        /// <param name="go"></param>
        private void OnCloseClick(GameObject go) {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPosition(false);
            // Closing returns to the home window after the shrink animation.
            FrameRefreshManager.Instance.StartCoroutine(HideStop(WindowsType.HOME_WINDOW));
        }
        /// <summary>
        /// 商店点击
        /// </summary>
        /// <param name="go"></param>
        private void OnShopClick(GameObject go) {
            SoundManager.Instance.Play(SoundConfig.Instance.GetSoundById(1003), panel.parent.gameObject);
            PlayPosition(false);
            // The Add button on either balance header leads to the diamond shop.
            FrameRefreshManager.Instance.StartCoroutine(HideStop(WindowsType.DIAMOND_SHOP_WINDOW));
        }
        /// <summary>
        /// 提示
        /// </summary>
        /// <param name="tips"></param>
        private void Tips(string tips) {
            // Shows a message by placing a pooled MessagePanel under this window's panel and
            // setting the text of its first child Text component.
            GameObject tipsGo = PoolManager.Instance.GetHUDPrefab("MessagePanel");
            tipsGo.transform.SetParent(panel, false);
            tipsGo.GetComponentInChildren<Text>().text = tips;
        }

    }
}
