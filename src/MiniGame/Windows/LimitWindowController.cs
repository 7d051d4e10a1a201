/*
 * Controller for LIMIT_WINDOW. Init creates and initialises a LimitWindowView after the base
 * setup. RegisterProxy subscribes only to LoginProxy, and the other overrides pass straight
 * through to the base class.
 */
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Proxy;
using System.Collections.Generic;

namespace MiniGame.Windows
{
    /// <summary>
    /// 限时活动
    /// </summary>
    public class LimitWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.LIMIT_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LimitWindowView();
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
            // proxyList is replaced with a new list holding LoginProxy.Instance alone.
            proxyList = new List<IProxy>();
            proxyList.Add(LoginProxy.Instance);
        }

        protected override void RefreshData(ushort proxyId)
        {
            // No proxy id triggers any action, not even ProxyID.LOGIN.
            switch (proxyId)
            {
                case ProxyID.LOGIN:
                    break;

                default:
                    break;
            }
        }
    }
}
