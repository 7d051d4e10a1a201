/*
 * Controller for EXIT_WINDOW; base Init runs first, then its ExitWndView is created and
 * initialised.
 */
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Exit
{
	public class ExitWndController:BaseWindowController
	{
		public ExitWndController()
		{
		}

		public override int type
		{
			get
			{
				return WindowsType.EXIT_WINDOW;
			}
		}

		public override void Init()
		{
			base.Init ();
			_view = new ExitWndView();
			_view.Init();
		}
	}
}
