using Assets.Script.Game.Windows.AwardsReminder;
using Assets.Script.Game.Windows.Shops;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.TouchInputDispatch;

namespace MiniGame.Windows
{
    /// <summary>
    /// Opens the lottery results window under its window type id.
    /// </summary>
    public class LotteryRearWindowController : BaseWindowController
    {
        public LotteryRearWindowController() { }

        public override int type
        {
            get
            {
                return (int)BasicWindowType.WT_LotteryRearWindow;
            }
        }
        public override void Init()
        {
            // Base setup runs before the view is created and initialised.
            base.Init();
            _view = new LotteryRearWindowView();
            _view.Init();
        }
    }
}
