/*
 * Registers the loading window under the LOADDING_WINDOW type and, after base setup, creates and
 * initialises its LoadWndView.
 */
using MiniGame;
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Load
{
    class LoadWndController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.LOADDING_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LoadWndView();
            _view.Init();
        }
    }
}
