using MiniGame.Core;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBJinBiWindowController : BaseWindowController
    {
        public override int type
        {
            get { return 10033; }
        }

        public override void Init()
        {
            _view = new LBJinBiWindowView();
            _view.Init();
            base.Init();
        }
    }
}
