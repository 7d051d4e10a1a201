/*
 * Controller for the VIP window: Init creates a VipWindowView, stores it in _view and initializes
 * it, and Dispose only defers to the base.
 */
using MiniGame.Core;

namespace MiniGame.Windows
{
    public class VipWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.VIP_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new VipWindowView();
            _view.Init();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
