/*
 * Controller for ENERGY_WINDOW; unlike the pass controller, base Init runs before its
 * EnergyWndView is created and initialised.
 */
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Energy
{
	public class EnergyWndController:BaseWindowController
	{
		public EnergyWndController()
		{
		}

		public override int type
		{
			get
			{
				return WindowsType.ENERGY_WINDOW;
			}
		}

		public override void Init()
		{
			base.Init ();
			_view = new EnergyWndView();
			_view.Init();
		}
	}
}
