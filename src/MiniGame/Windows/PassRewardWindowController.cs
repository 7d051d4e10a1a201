/*
 * Registers a controller for the PASSREWARD_WINDOW type; its Init calls the base setup, then
 * creates a PassRewardWindowView, stores it in _view and initializes it.
 */
using MiniGame.Core;

namespace MiniGame.Windows
{
    public class PassRewardWindowController : BaseWindowController
    {
        public override int type
        {
            get
            {
                return WindowsType.PASSREWARD_WINDOW;
            }
        }
        public override void Init()
        {
            base.Init();

            _view = new PassRewardWindowView();
            _view.Init();
        }
    }
}
