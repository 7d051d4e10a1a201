/*
 * Controller for the endless-mode window. Init creates an UnLimitWindowView, stores it in _view
 * and initializes it. RegisterProxy subscribes the controller only to LoginProxy, and RefreshData
 * does nothing for the LOGIN case. SetData, Show, Hide and Dispose add nothing to the base
 * controller.
 */
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Proxy;
using System.Collections.Generic;

/// <summary>
/// 无限闯关主界面控制
/// </summary>
namespace MiniGame.Windows
{
    /// <summary>
    /// 无限闯关主界面控制器
    /// </summary>
    public class UnLimitWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.UNLIMIT_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new UnLimitWindowView();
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
            // A fresh list is built each time, so LoginProxy stays the only proxy even if
            // registration runs again.
            proxyList = new List<IProxy>();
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
