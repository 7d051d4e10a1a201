/*
 * Registers the start game window under START_GAME_WINDOW; unlike the loading controller, it
 * creates and initialises its view before calling base.Init.
 */
using MiniGame;
using MiniGame.Core;
using MiniGame.Windows;
using MiniGame.FrameWork;

namespace Assets.Script.Game.Windows.Load
{
    class StartGameWndController : BaseWindowController
    {
        public override void Init()
        {
            _view = new StartGameWndView();
            _view.Init();
            base.Init();
        }

        public override int type
        {
            get { return WindowsType.START_GAME_WINDOW; }
        }
    }
}
