using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Proxy;
using MiniGame.Scenes;

namespace Assets.Script.Game.Windows.RoleUpgrade
{
    public class UpgradePayWindowController : BaseWindowController
    {
        public override int type
        {
            get { return 10026; }
        }

        public override void Init()
        {
            base.Init();
            _view = new UpgradePayWindowView();
            _view.Init();
        }
    }
}
