/*
 * Registers under CHECKPOINT_MAP_SUCCESS and, in Init, creates a MapsuccessWndView, stores it in
 * _view and initializes it.
 */
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.CheckPoint
{
    public class MapsuccessWndController : BaseWindowController
    {
        public override int type { get { return WindowsType.CHECKPOINT_MAP_SUCCESS; } }

        public override void Init()
        {
            base.Init();
            _view = new MapsuccessWndView();
            _view.Init();
        }
    }
}
