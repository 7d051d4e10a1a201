/*
 * Controller for the lottery rear window: it reports LOTTERY_REAR_WINDOW as its type and, after
 * base initialization, creates and initializes a LotteryRearWindowView.
 */
using MiniGame.Core;
using MiniGame.FrameWork;

namespace MiniGame.Windows
{
    public class LotteryRearWindowController : BaseWindowController
    {
        public LotteryRearWindowController() { }

        public override int type
        {
            get
            {
                return WindowsType.LOTTERY_REAR_WINDOW;
            }
        }
        public override void Init()
        {
            base.Init();
            _view = new LotteryRearWindowView();
            _view.Init();
        }
    }
}
