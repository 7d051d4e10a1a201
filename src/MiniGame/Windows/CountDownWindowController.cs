/*
 * Controller for the countdown window. Init creates a CountDownWindowView, stores it in _view and
 * initializes it. RegisterProxy subscribes the controller to LoginProxy only, and RefreshData
 * reacts to nothing because its LOGIN case just breaks. SetData, Show, Hide and Dispose pass
 * straight to the base controller.
 */
using System.Collections.Generic;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Proxy;

namespace MiniGame.Windows
{
    /// <summary>
    /// 倒计时窗口
    /// </summary>
    public class CountDownWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.COUNT_DOWN_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new CountDownWindowView();
            _view.Init();
        }

        public override void SetData(object obj)
        {
            base.SetData(obj);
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

        protected override void RegisterProxy()
        {
            // A new list is built on each registration, so the controller only ever holds
            // LoginProxy.
            proxyList=new List<IProxy>();
            proxyList.Add(LoginProxy.Instance);
        }

        protected override void RefreshData(ushort proxyId)
        {
            switch (proxyId)
            {
                case ProxyID.LOGIN:
                    break;
            }
        }
    }
}
