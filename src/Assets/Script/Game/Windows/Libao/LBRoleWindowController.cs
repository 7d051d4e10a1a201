/*
 * Binds the LB_ROLE_WINDOW type to a new LBRoleWindowView, created and initialised after the base
 * controller's Init.
 */
using MiniGame;
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBRoleWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.LB_ROLE_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBRoleWindowView();
            _view.Init();
        }
    }
}
