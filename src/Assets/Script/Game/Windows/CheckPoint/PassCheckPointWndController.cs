/*
 * Controller for PASS_CHECKPOINT_WINDOW; Init creates and initialises its PassCheckPointWndView
 * before the base Init runs.
 */
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.CheckPoint
{
	public class PassCheckPointWndController:BaseWindowController
	{
		public PassCheckPointWndController()
		{
		}

		public override int type
		{
			get
			{
				return WindowsType.PASS_CHECKPOINT_WINDOW;
			}
		}

		public override void Init()
		{
			_view = new PassCheckPointWndView();
			_view.Init();
			base.Init();
		}
	}
}
