using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.CheckPoint
{
    /// <summary>
    /// Level-failed window: opened after a death without revival in a level (model 2).
    /// </summary>
    public class MapfailWndController : BaseWindowController
    {
        /// <summary>
        /// Window id that WindowsManager uses for this controller.
        /// </summary>
        public override int type { get { return WindowsType.CHECKPOINT_MAP_FAIL; } }

        public override void Init()
        {
            base.Init();
            _view = new MapfailWndView();
            _view.Init();
        }
    }
}
