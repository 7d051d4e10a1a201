/*
 * Controller for LB_XS_WINDOW. After the base Init, it creates an LBXSWindowView, initialises it
 * and keeps it in _view.
 */
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBXSWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.LB_XS_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBXSWindowView();
            _view.Init();
        }
    }
}
