/*
 * Creates and initializes the diamond shop view, and when LoginProxy refreshes, has the view
 * reload the user's coin and cash counts. RegisterProxy subscribes only to LoginProxy, so
 * ProxyID.LOGIN is the only id RefreshData acts on.
 */
using System.Collections.Generic;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Proxy;

namespace MiniGame.Windows
{
    public class DiamondShopWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.DIAMOND_SHOP_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new DiamondShopWindowView();
            _view.Init();
        }

        protected override void RegisterProxy()
        {
            proxyList = new List<IProxy> {LoginProxy.Instance};
        }

        protected override void RefreshData(ushort proxyId)
        {
            switch (proxyId)
            {
                case ProxyID.LOGIN:
                    var diamondShopWindowView = _view as DiamondShopWindowView;
                    // Returns quietly if _view is not a DiamondShopWindowView.
                    if (diamondShopWindowView == null)
                    {
                        return;
                    }
                    diamondShopWindowView.RefreshData();
                    break;
            }
        }
    }
}
