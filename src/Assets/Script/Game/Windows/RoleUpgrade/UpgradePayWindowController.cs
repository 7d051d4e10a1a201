/*
 * Registers the window type UPGRADE_PAY_WINDOW and, on Init, runs the base setup, then creates and
 * initializes an UpgradePayWindowView as its view.
 */
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Proxy;
using MiniGame.Scenes;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.RoleUpgrade
{
    public class UpgradePayWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.UPGRADE_PAY_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new UpgradePayWindowView();
            _view.Init();
        }
    }
}
