/*
 * Controller for LB_ZUANSHI_WINDOW. Unlike the XS controller, Init creates and initialises its
 * LBZuanShiWindowView before calling base.Init, so the view already exists when the base setup
 * runs.
 */
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBZuanShiWindowController : BaseWindowController
    {
        public override int type
        {
            get
            {
                return WindowsType.LB_ZUANSHI_WINDOW;
            }
        }

        public override void Init()
        {
            _view = new LBZuanShiWindowView();
            _view.Init();
            base.Init();
        }
    }
}
