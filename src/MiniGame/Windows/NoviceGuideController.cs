using MiniGame.Core;

namespace MiniGame.Windows
{
    /// <summary>
    /// 新手引导窗口: shown by GuideMananger.DoGuide with the guide's steps (List&lt;GuideVO&gt;).
    /// </summary>
    public class NoviceGuideController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.NOVICE_GUIDE; }
        }

        public override void Init()
        {
            base.Init();
            _view = new NoviceGuideView();
            _view.Init();
        }
    }
}
