using MiniGame.Core;

namespace MiniGame.Windows
{
    /// <summary>
    /// 活动窗口: registered under its id; no view of its own (the home screen's activity button
    /// goes to the publisher's GiftManager.GetGift instead).
    /// </summary>
    public class ActivityController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.ACTIVITY_WINDOW; }
        }
    }
}
