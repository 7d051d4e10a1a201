using MiniGame.Core;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBXSWindowController : BaseWindowController
    {
        public override int type
        {
            get { return (int)WindowsEnum.XSGIFT; }
        }

        public override void Init()
        {
            base.Init();
            // The view is created after base.Init here, while the diamond controller does it in
            // the opposite order.
            _view = new LBXSWindowView();
            _view.Init();
        }
    }
}
