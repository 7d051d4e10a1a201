using MiniGame.Core;

namespace MiniGame.Windows
{
    /// <summary>
    /// 暂停窗口: opened by the HUD's StopButton once the run is paused; continue resumes it.
    /// </summary>
    public class GameStopWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.GAME_STOP_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new GameStopWindowView();
            _view.Init();
        }
    }
}
