using MiniGame;
using MiniGame.Core;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBRoleWindowController : BaseWindowController
    {
        public override int type
        {
            get { return 10025; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBRoleWindowView();
            _view.Init();
        }
    }
}
