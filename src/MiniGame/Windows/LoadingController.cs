/*
 * Registers the payment loading window under PAY_LOAD_WINDOW and, after base setup, creates and
 * initialises its LoadingWindow view as _view.
 */
namespace MiniGame.Windows
{
    using MiniGame.Core;

    /// <summary>
    /// 加载进度控制类
    /// </summary>
    public class LoadingController : BaseWindowController
    {
        public override int type
        {
            get
            {
                return WindowsType.PAY_LOAD_WINDOW;
            }
        }

        public override void Init()
        {
            base.Init();

            _view = new LoadingWindow();
            _view.Init();
        }
    }
}
