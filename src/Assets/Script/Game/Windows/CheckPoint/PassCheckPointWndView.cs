/*
 * Plays a level-cleared banner, then hands off to the next window. Show chains three tweens
 * through their onComplete callbacks: the banner slides in from the right, its text scales down
 * from three times its size, then the banner slides up and away. The last step resets the banner,
 * hides this window, logs an analytics event and opens the success window, in some cases with a
 * gift window first, chosen by level and GiftManager. The banner and text transforms are looked up
 * on first use and cached.
 */
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.Windows;
using MiniGame.DataBase;
using SDK.Reference;
using SDK.UMeng;
using UnityEngine;

using MiniGame.Scenes;

namespace Assets.Script.Game.Windows.CheckPoint
{
	public class PassCheckPointWndView:BasicWindow
	{
		private Transform _viewTransform;
		private Transform _textTransform;
		private GameObject _textGameObject;

		public PassCheckPointWndView()
		{
		}

		public override int layer
		{
			get { return WindowsLayer.WindowLayer_3; }
		}

		public override string viewName
		{
			get { return "PassCheckPointWnd"; }
		}

		protected override bool ismodel
		{
			get { return true; }
		}

		public override void Show()
		{
			base.Show ();
			ViewTransform.DOLocalMoveX (1000,0.5f).From ().onComplete = delegate {
				TextGameObject.SetActive(true);
				TextTransform.DOScale(new Vector2(3f,3f),0.5f).From().onComplete = delegate {
					ViewTransform.DOLocalMoveY(1000,0.3f).onComplete = delegate {
						TextGameObject.SetActive(false);
						// Putting the banner back at zero undoes the upward move, so the next Show
						// slides in from the same place.
						ViewTransform.localPosition = Vector3.zero;
                        WindowsManager.Instance.HideWindow(WindowsType.PASS_CHECKPOINT_WINDOW);
						AnalysisManager.Instance.Event("showshop");
						// Level 1 checks IsDropGiftA and other levels IsDropGift; a gift opens
						// LB_JS_WINDOW on level 4 and LB_FREE0_WINDOW otherwise, each passing
						// CHECKPOINT_MAP_SUCCESS along.
						switch (CheckPointManager.Instance.Level) {
						case 1:
							if(GiftManager.Instance.IsDropGiftA())
								WindowsManager.Instance.ShowWindow(WindowsType.LB_FREE0_WINDOW,WindowsType.CHECKPOINT_MAP_SUCCESS);
							else
								WindowsManager.Instance.ShowWindow(WindowsType.CHECKPOINT_MAP_SUCCESS);
							break;
						default:
							if(GiftManager.Instance.IsDropGift())
							{
								switch (CheckPointManager.Instance.Level)
								{
								case 4:
									WindowsManager.Instance.ShowWindow(WindowsType.LB_JS_WINDOW,WindowsType.CHECKPOINT_MAP_SUCCESS);
									break;
								default:
									WindowsManager.Instance.ShowWindow(WindowsType.LB_FREE0_WINDOW,WindowsType.CHECKPOINT_MAP_SUCCESS);
									break;
								}
							}
							else
							{
								WindowsManager.Instance.ShowWindow(WindowsType.CHECKPOINT_MAP_SUCCESS);
							}
							break;
						}
					};
				};
			};
		}

		public Transform ViewTransform
		{
			get
			{
				// Found once under panel and cached; TextTransform and TextGameObject are derived
				// from it.
				return this._viewTransform ?? (_viewTransform = panel.FindChild ("Tongguan"));
			}
		}

		public Transform TextTransform
		{
			get
			{
				return this._textTransform ?? (_textTransform = ViewTransform.FindChild ("ImageText"));
			}
		}

		public GameObject TextGameObject
		{
			get
			{
				return this._textGameObject ?? (_textGameObject = TextTransform.gameObject);
			}
		}
	}
}
