using MiniGame.Core;

namespace MiniGame.Windows
{
    /// <summary>
    /// 复活窗口: opened by the run's scene when the player has died.
    /// </summary>
    public class ResurgenceWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.RESURGENCE_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new ResurgenceWindowView();
            _view.Init();
        }
    }
}
