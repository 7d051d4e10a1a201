/*
 * Shows a modal panel with the current level's name, three star score thresholds and up to four
 * drop icons, and starts the level from it. Init finds the named children once, wires the close
 * and start buttons and builds a paused slide-in tween that is kept alive. Show refills the texts
 * and icons from CheckPointManager, plays that tween forward and calls GuideMananger's DoNextStep
 * when it ends. Both buttons play the tween backwards, wait 0.3 s for it and hide the window. The
 * start path first checks the role and may spend one energy, then resets run state and loads the
 * limit scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.VO;
using UnityEngine;
using UnityEngine.UI;

using MiniGame.Windows;
using MiniGame.DataBase;
using MiniGame.Scenes;
namespace Assets.Script.Game.Windows.CheckPoint
{
	public class MaptargetWndView:BasicWindow
	{
		/// <summary>
		/// Drop list of the current level, read again from CheckPointManager on each Show by
		/// SetGoodsData.
		/// </summary>
		private List<DropItemVO> _dropItemVos;

		/// <summary>
		/// Child names looked up under panel; InitTransform matches them by index 0 to 4, so
		/// reordering this array changes which child gets which role.
		/// </summary>
		private readonly string[] _transformStrings = new []{"Close","Goods","Stars","Start","Name"};
		/// <summary>
		/// Slot order is fixed here, so drop i goes to slot Goods(i+1) and drops past the fourth
		/// are not shown.
		/// </summary>
		private readonly string[] _goodsStrings = new []{"Goods1", "Goods2", "Goods3", "Goods4"};
		private readonly string[] _starStrings = new []{"Star1", "Star2", "Star3"};
		/// <summary>
		/// These lists are filled by ComUtils.GetTransformInChild from the name arrays above; the
		/// goods and star lists stay empty until InitTransform has found the Goods and Stars
		/// parents.
		/// </summary>
		private readonly List<Transform> _transformsTransforms = new List<Transform>(); 
		private readonly List<Transform> _goodsTransforms = new List<Transform>(); 
		private readonly List<Transform> _starTransforms = new List<Transform>(); 
		/// <summary>
		/// Keyed by viewName; holds the one slide tween that Show and PlayPanelAnim look up and
		/// Dispose kills.
		/// </summary>
		private readonly Dictionary<string,Tweener> _tweeners = new Dictionary<string, Tweener>();
		/// <summary>
		/// This map and _images are keyed by slot name and serve only to build the ordered
		/// _goodsGameObjects and _goodsImages lists.
		/// </summary>
		private readonly Dictionary<string, GameObject> _goGameObjects = new Dictionary<string, GameObject>(); 
		/// <summary>
		/// Objects given a click handler, kept so Dispose can remove those handlers.
		/// </summary>
		private readonly Dictionary<string, GameObject> _onGameObjects = new Dictionary<string, GameObject>();
		/// <summary>
		/// Holds the Name text and one Num text per star under Star1 to Star3, so the name and star
		/// labels share one map.
		/// </summary>
		private readonly Dictionary<string, Text> _texts = new Dictionary<string, Text>();
		private readonly Dictionary<string, Image> _images = new Dictionary<string, Image>();
		private readonly List<Image> _goodsImages = new List<Image>(); 
		private readonly List<GameObject> _goodsGameObjects = new List<GameObject>(); 
		/// <summary>
		/// Set by the start press, so the level is started once per Show.
		/// </summary>
		private bool _isClick;

		public MaptargetWndView()
		{
		}

		public override int layer
		{
			get { return WindowsLayer.WindowLayer_3; }
		}

		protected override bool ismodel
		{
			get { return true; }
		}

		public override string viewName
		{
			get { return "Maptarget"; }
		}
		/// <summary>
		/// Order matters: the top-level lookup fills _transformsTransforms, and InitTransform then
		/// finds the Goods and Stars children that InitGoods and InitStar need.
		/// </summary>
		public override void Init ()
		{
			base.Init ();
			ComUtils.GetTransformInChild (panel, _transformStrings, _transformsTransforms);
			InitButtonName ();
			InitTransform ();
			InitGoods ();
			InitStar ();
		}

		public override void SetData (object obj)
		{
		}

		/// <summary>
		/// _isClick is reset before the data is refilled, so each showing allows one start;
		/// assigning onComplete replaces the guide callback each time instead of adding another.
		/// </summary>
		public override void Show()
		{
			base.Show ();
			_isClick = false;
			SetInfoData ();
			SetStarData ();
			SetGoodsData ();
			PlayPanelAnim (true);
			_tweeners [viewName].onComplete = delegate {
		      GuideMananger.Instance.DoNextStep();
			};
		}

		/// <summary>
		/// Handlers are cleared and tweens killed while the collections still hold them, and only
		/// then are the collections emptied; base.Dispose runs last.
		/// </summary>
		public override void Dispose()
		{
			using (var en = _onGameObjects.Values.GetEnumerator ()) {
				while (en.MoveNext ()) {
					var go = en.Current;
					EventTriggerListener.Get (go).onClick = null;
				}
			}
			using (var en = _tweeners.Values.GetEnumerator ()) {
				while (en.MoveNext ()) {
					var tweener = en.Current;
					tweener.Kill();
				}
			}
			_transformsTransforms.Clear ();
			_tweeners.Clear ();
			_goGameObjects.Clear ();
			_onGameObjects.Clear ();
			_texts.Clear ();
			_images.Clear ();
			_goodsGameObjects.Clear ();
			_goodsImages.Clear ();
			base.Dispose ();
		}

		/// <summary>
		/// Labels are set by fixed child paths, so this does not depend on InitTransform; all three
		/// star descriptions get the same MapScore text.
		/// </summary>
		private void InitButtonName()
		{
			panel.Find ("Name").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey ("MapTargetCheckPoint");
			panel.Find ("StarIntro").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey ("MapTargetStarIntro");
			panel.Find ("Stars/Star1/Des").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey ("MapScore");
			panel.Find ("Stars/Star2/Des").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey ("MapScore");
			panel.Find ("Stars/Star3/Des").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey ("MapScore");
			panel.Find ("RewardIntro").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey ("MapTargetRewardIntro");
			panel.Find ("Start/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey ("StartGame");
		}

		private void InitTransform()
		{
			if (!_transformsTransforms.Any ())
				return;
			// From makes the panel start 2000 units below its laid-out position and move up into
			// place; SetAutoKill(false) keeps the tween alive so PlayForward and PlayBackwards can
			// reuse it on every open and close.
			_tweeners [viewName] = panel.DOLocalMoveY (-2000, 0.3f).From ();
			_tweeners [viewName].SetAutoKill (false);
			_tweeners [viewName].Pause ();
			// Each child is tested against the five names in turn; a child matching none of them
			// is ignored.
			for (int i = 0,imax = _transformsTransforms.Count; i < imax; i++) {
				if(_transformsTransforms[i].name.Equals(_transformStrings[0]))
				{
					EventTriggerListener.Get(_transformsTransforms[i].gameObject).onClick = OnCloseClick;
					_onGameObjects [_transformsTransforms [i].name] = _transformsTransforms [i].gameObject;
					continue;
				}
				if(_transformsTransforms[i].name.Equals(_transformStrings[1]))
				{
					ComUtils.GetTransformInChild(_transformsTransforms[i],_goodsStrings,_goodsTransforms);
					continue;
				}
				if(_transformsTransforms[i].name.Equals(_transformStrings[2]))
				{
					ComUtils.GetTransformInChild(_transformsTransforms[i],_starStrings,_starTransforms);
					continue;
				}
				if(_transformsTransforms[i].name.Equals(_transformStrings[3]))
				{
					EventTriggerListener.Get(_transformsTransforms[i].gameObject).onClick = OnStartClick;
					_onGameObjects [_transformsTransforms [i].name] = _transformsTransforms [i].gameObject;
					continue;
				}
				if(_transformsTransforms[i].name.Equals(_transformStrings[4]))
				{
					_texts[_transformsTransforms[i].name] = _transformsTransforms[i].GetComponent<Text>();
					continue;
				}
			}
		}

		private void InitGoods()
		{
			if (!_goodsTransforms.Any ())
				return;
			// Slots are first indexed by name, then copied in _goodsStrings order, so list index i
			// means slot Goods(i+1) whatever order the children were found in.
			for (int i = 0,imax = _goodsTransforms.Count; i < imax; i++) {
				_images [_goodsTransforms [i].name] = _goodsTransforms [i].GetComponent<Image> ();
				_goGameObjects[_goodsTransforms[i].name] = _goodsTransforms[i].gameObject;
			}
			// Every name in _goodsStrings must have been found under Goods, or the dictionary
			// lookup throws.
			for (int i = 0,imax = _goodsStrings.Length; i < imax; i++) {
				_goodsImages.Add (_images [_goodsStrings [i]]);
				_goodsGameObjects.Add (_goGameObjects[_goodsStrings[i]]);
			}
		}

		private void InitStar()
		{
			if (!_starTransforms.Any ())
				return;
			for (int i = 0,imax = _starTransforms.Count; i < imax; i++) {
				// Each star's score label is its child named Num, stored under the star's own
				// name, such as Star2.
				_texts [_starTransforms [i].name] = _starTransforms [i].FindChild ("Num").GetComponent<Text>();
			}
		}

		private void SetInfoData()
		{
			_texts [_transformStrings [4]].text = CheckPointManager.Instance.name;
		}

		private void SetStarData()
		{
			_texts [_starStrings [0]].text = CheckPointManager.Instance.Star1Score.ToString ();
			_texts [_starStrings [1]].text = CheckPointManager.Instance.Star2Score.ToString ();
			_texts [_starStrings [2]].text = CheckPointManager.Instance.Star3Score.ToString ();
		}

		private void SetGoodsData()
		{
			_dropItemVos = CheckPointManager.Instance.DropItemVos;
			// Slots shown for an earlier level are hidden first; only this level's drops show.
			_goodsGameObjects.ForEach (x => x.SetActive (false));
			if(_dropItemVos == null || !_dropItemVos.Any())
				return;
			// Drop i fills slot i; with five drops the fifth reaches i >= 4 and the loop returns,
			// so drops beyond the slots are left out.
			for (int i = 0,imax = _dropItemVos.Count; i < imax; i++) {
				if(i >= _goodsGameObjects.Count)
					return;
				string sprite;
				// Types 1 and 3 use fixed icon names; other types look up the icon by goodsid, and
				// a missing config entry or empty icon leaves that slot hidden while later drops
				// still fill their own slots.
				switch (_dropItemVos[i].type) {
				case 1:
					sprite = "1000";
					break;
				case 3:
					sprite = "4100";
					break;
				default:
					var goodsVo = GoodsConfig.Instance.GetGoodsVOById (_dropItemVos [i].goodsid);
					if (goodsVo == null)
						continue;
					sprite = goodsVo.icon;
					break;
				}
				if(string.IsNullOrEmpty(sprite))
					continue;
				// The sprite is taken from the pool by the path Icon/ plus the name and set as
				// overrideSprite before the slot is shown.
				_goodsImages [i].overrideSprite = PoolManager.Instance.GetSprite (string.Concat("Icon/", sprite));
				_goodsGameObjects [i].SetActive (true);
			}
		}

		private void PlayPanelAnim(bool isFroward)
		{
			if (isFroward) 
				_tweeners [viewName].PlayForward ();
			else 
				_tweeners [viewName].PlayBackwards ();
		}
		
		/// <summary>
		/// Waits 0.3 s, the tween's length, so the window hides only after it has slid out; with
		/// isStart false, as from the close button, nothing else happens.
		/// </summary>
		private IEnumerator WaitPanelAnim(bool isStart)
		{
			PlayPanelAnim (false);
			yield return new WaitForSeconds (0.3f);
			WindowsManager.Instance.HideWindow (WindowsType.CHECKPOINT_MAP_TARGET);
			if (!isStart)
				yield break;
			// Before the scene change the resurgence flag, skill count and result state are reset
			// so the new run starts fresh, and the limit and home windows are hidden.
			ComUtils.IsResurgence = false;
			ComUtils.UseSkillCount = 0;
			ResultManager.Instance.Resurgence = 0;
			ResultManager.Instance.ReStart ();
			WindowsManager.Instance.HideWindow (WindowsType.LIMIT_WINDOW);
			WindowsManager.Instance.HideWindow (WindowsType.HOME_WINDOW);
			ScenesManager.Instance.ShowScene (SceneID.LimitSceneID);
			WindowsManager.Instance.ShowWindow (WindowsType.LOADDING_WINDOW,WindowsType.GAME_START_WINDOW);
		}
		/// <summary>
		/// Same slide-out and hide, then opens the energy window, passing this window's type as the
		/// second argument.
		/// </summary>
		private IEnumerator WaitEneryAnim()
		{
			PlayPanelAnim (false);
			yield return new WaitForSeconds (0.3f);
			WindowsManager.Instance.HideWindow (WindowsType.CHECKPOINT_MAP_TARGET);
			WindowsManager.Instance.ShowWindow (WindowsType.ENERGY_WINDOW,WindowsType.CHECKPOINT_MAP_TARGET);
		}

		private void OnCloseClick(GameObject go)
		{
			SoundManager.Instance.Play (SoundConfig.Instance.GetSoundById (1003), panel.parent.gameObject);
			FrameRefreshManager.Instance.StartCoroutine (WaitPanelAnim (false));
		}

		private void OnStartClick(GameObject go)
		{
			// _isClick blocks repeat presses while the slide-out runs; it is set only after every
			// check has passed, so a press refused for role or energy can be tried again.
			if (_isClick)
				return;
			SoundManager.Instance.Play (SoundConfig.Instance.GetSoundById (1003), panel.parent.gameObject);
			//If the character is open
			var vo = RoleInfoConfig.Instance.GetByIdRoleInfo (ResultManager.Instance.roleid);
			// An unknown role id returns without showing any tip.
			if (vo == null)
				return;
			if (vo.type == 0) {
				ComUtils.Tips (panel, "角色没有开放");
				return;
			}
			//If the character is unlocked
			if (DBRoleManager.Instance.GetDBRoleVOById (vo.id) == null) {
				ComUtils.Tips (panel, "请解锁角色");
				return;
			}
			// Energy is only checked and spent once guide is above 1; the energy field is comma
			// separated, with the count at index 0 and a timestamp at index 1.
			if (DBUserManager.Instance.dbUserVO.guide > 1) {
				var energys = DBUserManager.Instance.dbUserVO.energy.Split (',');
				// A count of zero or less shows a tip and opens the energy window instead of
				// starting the level.
				if (int.Parse (energys [0]) <= 0) {
					ComUtils.Tips (panel, "体力不足！");
					FrameRefreshManager.Instance.StartCoroutine (WaitEneryAnim ());
					return;
				}
				// When the count is exactly 5 before spending, index 1 is stamped with the current
				// time in invariant culture, the format EnergyWndView parses; for example
				// "5,old,0" is saved as "4,now,0".
				if (int.Parse (energys [0]) == 5) {
					energys [1] = DateTime.Now.ToString (CultureInfo.InvariantCulture);
				}
				energys [0] = (int.Parse (energys [0]) - 1).ToString ();
				DBUserManager.Instance.UpdateData (DBUserEnum.Energy,String.Join (",", energys));
			}
			_isClick = true;
			FrameRefreshManager.Instance.StartCoroutine (WaitPanelAnim (true));
		}
	}
}
