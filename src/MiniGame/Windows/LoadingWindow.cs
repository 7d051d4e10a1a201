/*
 * Defines a modal view bound to the Loading prefab on WindowLayer_5. Its lifecycle overrides only
 * forward to the base window, so all behaviour comes from BasicWindow.
 */
namespace MiniGame.Windows
{
    using MiniGame.Core;

    /// <summary>
    /// 加载进度
    /// </summary>
    public class LoadingWindow : BasicWindow
    {
        public LoadingWindow()
        {
        }

        public override int layer
        {
            get
            {
                return WindowsLayer.WindowLayer_5;
            }
        }

        public override string viewName
        {
            get
            {
                return "Loading";
            }
        }

        protected override bool ismodel
        {
            get
            {
                return true;
            }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Ignores its argument; nothing in this view depends on data.
        /// </summary>
        public override void SetData(object obj)
        {
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
