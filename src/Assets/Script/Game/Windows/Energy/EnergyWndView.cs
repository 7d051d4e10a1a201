/*
 * Offers one energy purchase per press, priced by how many purchases have been made today. The
 * user's energy field is a comma separated triple of count, last timestamp and purchase count.
 * Show splits it, and SetInfoData picks the price tier from EnergyConfig by the purchase count,
 * resetting that count when the timestamp is from an earlier day. Buying deducts diamonds or
 * coins, adds energy, stamps the time, raises the purchase count, writes the triple back and
 * refreshes the tier. Closing slides the panel out and reopens the window type given in SetData,
 * if there is one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.Energy;
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.VO;
using UnityEngine;
using UnityEngine.UI;

using MiniGame.Windows;
using MiniGame.Scenes;
namespace Assets.Script.Game.Windows.Energy
{
	public class EnergyWndView:BasicWindow
	{
		private DBUserVO _dbUserVo;
		/// <summary>
		/// Price tiers of config type 1, loaded once in Init and indexed by the purchase count.
		/// </summary>
		private EnergyVo[] _energyVos; 
		private EnergyVo _energyVo;
		/// <summary>
		/// The split energy field: index 0 is the count, 1 the last time, 2 the purchase count.
		/// </summary>
		private string[] _energys;
		private readonly string[] TransformNameStrings = new[]{"Button","Intro","jiesuo"};
		private readonly List<Transform> Transforms = new List<Transform>(); 
		private readonly Dictionary<string,GameObject> OnGameObjects = new Dictionary<string, GameObject>();
		private readonly Dictionary<string,Text> Texts = new Dictionary<string, Text>();
		private readonly Dictionary<string,Tweener> Tweeners = new Dictionary<string, Tweener>();
		/// <summary>
		/// Window to reopen on close; -1 means none, and a value from an earlier SetData stays
		/// until replaced.
		/// </summary>
		private int _wndType = -1;
		public EnergyWndView()
		{
		}

		public override string viewName
		{
			get { return "EnergyWnd"; }
		}

		public override int layer
		{
			get { return WindowsLayer.WindowLayer_3; }
		}

		protected override bool ismodel
		{
			get
			{
				return true;
			}
		}

		public override void Init ()
		{
			_energyVos = EnergyConfig.Instance.GetByTypeEnergyVo (1);
			base.Init ();
			ComUtils.GetTransformInChild (panel, TransformNameStrings, Transforms);
			InitTransform ();
		}

		public override void SetData (object obj)
		{
			// A null argument keeps the previous value; anything else must be a boxed int, or the
			// cast throws.
			if (obj == null)
				return;
			_wndType = (int)obj;
		}

		public override void Show()
		{
			// The energy field is read again on every Show, so changes made elsewhere, such as the
			// map target start press, are picked up before the text is set.
			_dbUserVo = DBUserManager.Instance.dbUserVO;
			_energys = _dbUserVo.energy.Split (',');
			SetInfoData ();
			base.Show ();
			PlayAnim (true);
		}

		public override void Dispose()
		{
			using (var en = OnGameObjects.Values.GetEnumerator ()) {
				while (en.MoveNext ()) {
					var go = en.Current;
					EventTriggerListener.Get (go).onClick = null;
				}
			}
			using (var en = Tweeners.Values.GetEnumerator ()) {
				while (en.MoveNext ()) {
					var tweener = en.Current;
					tweener.Kill ();
				}
			}
			OnGameObjects.Clear ();
			Texts.Clear ();
			base.Dispose ();
		}

		private void InitTransform()
		{
			if (!Transforms.Any ())
				return;
			// Slides up from 2000 units below, like the map target window; kept alive and paused
			// until Show plays it.
			Tweeners [viewName] = panel.DOLocalMoveY (panel.transform.localPosition.y + -2000, 0.3f).From ();
			Tweeners [viewName].Pause ();
			Tweeners [viewName].SetAutoKill (false);
			for (int i = 0,imax = Transforms.Count; i < imax; i++) {
				if(Transforms[i].name.Equals(TransformNameStrings[0]))
				{
					OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
					EventTriggerListener.Get(OnGameObjects[Transforms[i].name]).onClick = OnCloseClick;
					continue;
				}
				if(Transforms[i].name.Equals(TransformNameStrings[1]))
				{
					Texts[Transforms[i].name] = Transforms[i].GetComponent<Text>();
					continue;
				}
				if(Transforms[i].name.Equals(TransformNameStrings[2]))
				{
					OnGameObjects[Transforms[i].name] = Transforms[i].gameObject;
					EventTriggerListener.Get(OnGameObjects[Transforms[i].name]).onClick = OnBuyClick;
					continue;
				}
			}
		}

		private void SetInfoData()
		{
			if(_energyVos == null || !_energyVos.Any())
				return;
			//Today
			if (!string.IsNullOrEmpty (_energys [1])) {
				// A timestamp from an earlier calendar day resets the purchase count to 0, so the
				// first tier applies again; a blank timestamp keeps the count.
				var lastTime = DateTime.Parse(_energys[1], CultureInfo.InvariantCulture);
				if (lastTime.Date < DateTime.Now.Date) {
					_energys [2] = "0";
				}
			}
			// The purchase count indexes the tiers, clamped to the last one; for example with 3
			// tiers and 5 purchases, index 2 is used.
			_energyVo = _energyVos[int.Parse(_energys[2]) < _energyVos.Length ? int.Parse(_energys[2]) : _energyVos.Length - 1];
			if(_energyVo == null)
				return;
			// Fills Intro with the tier's price, a currency word chosen by type 1 versus any other
			// type, and the energy amount.
			Texts [TransformNameStrings [1]].text = string.Format("使用{0}{1}增加{2}点体力",_energyVo.price,_energyVo.type == 1 ? "钻石" : "金币",_energyVo.num);
		}

		private void PlayAnim(bool isForward)
		{
			if (isForward) {
				Tweeners [viewName].PlayForward ();
			} else {
				Tweeners [viewName].PlayBackwards ();
			}
		}
		private IEnumerator WaitAnim()
		{
			PlayAnim (false);
			yield return new WaitForSeconds (0.3f);
			WindowsManager.Instance.HideWindow (WindowsType.ENERGY_WINDOW);
			// -1 means there is nothing to return to; otherwise the stored type is shown again
			// after the slide-out.
			if(_wndType == -1)
				yield break;
			WindowsManager.Instance.ShowWindow (_wndType);
		}
		/// <summary>
		/// Used when funds are short: slides out, hides this window and opens the given window,
		/// passing ENERGY_WINDOW along.
		/// </summary>
		private IEnumerator WaitEnery(int type)
		{
			PlayAnim (false);
			yield return new WaitForSeconds (0.3f);
			WindowsManager.Instance.HideWindow (WindowsType.ENERGY_WINDOW);
			WindowsManager.Instance.ShowWindow (type,WindowsType.ENERGY_WINDOW);
		}
		private void OnCloseClick(GameObject go)
		{
			FrameRefreshManager.Instance.StartCoroutine (WaitAnim ());
		}

		private void OnBuyClick(GameObject go)
		{
			SoundManager.Instance.Play (SoundConfig.Instance.GetSoundById (1003), panel.parent.gameObject);
			if (_energyVo == null)
				return;
			//Diamonds are sufficient
			if (_energyVo.type == 1 && _energyVo.price > _dbUserVo.cash) {
				ComUtils.Tips(panel,"钻石不足！");
				FrameRefreshManager.Instance.StartCoroutine (WaitEnery(WindowsType.LB_ZUANSHI_WINDOW));
				return;
			}
			//Coins are sufficient
			if (_energyVo.type == 2 && _energyVo.price > _dbUserVo.coins) {
				ComUtils.Tips(panel,"金币不足！");
				FrameRefreshManager.Instance.StartCoroutine (WaitEnery(WindowsType.LB_JINBI_WINDOW));
				return;
			}
			//Pay the price
			DBUserManager.Instance.AddData (_energyVo.type == 1 ? DBUserEnum.CASH : DBUserEnum.COINS, -_energyVo.price);
			//Update number of energy
			_energys[0] = (int.Parse(_energys[0]) + _energyVo.num).ToString();
			_energys[1] = DateTime.Now.ToString (CultureInfo.InvariantCulture);
			_energys[2] = (int.Parse(_energys[2]) + 1).ToString();
			DBUserManager.Instance.UpdateData (DBUserEnum.Energy,String.Join(",",_energys));
			ComUtils.Tips (panel,string.Format ("获得{0}体力",_energyVo.num));
			SetInfoData ();
			// FlushHomeWndData is an optional callback and is called only when set.
			if (ComUtils.FlushHomeWndData != null)
				ComUtils.FlushHomeWndData ();
		}

		private void Tips(string tips)
		{
			GameObject go = PoolManager.Instance.GetHUDPrefab ("MessagePanel");
			go.transform.SetParent (panel, false);
			go.GetComponentInChildren<Text> ().text = tips;
		}
	}
}
