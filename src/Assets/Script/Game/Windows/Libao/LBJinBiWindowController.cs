/*
 * Binds the LB_JINBI_WINDOW type to its view; unlike the other controllers here, the view is built
 * before base Init runs.
 */
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBJinBiWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.LB_JINBI_WINDOW; }
        }

        public override void Init()
        {
            _view = new LBJinBiWindowView();
            _view.Init();
            base.Init();
        }
    }
}
