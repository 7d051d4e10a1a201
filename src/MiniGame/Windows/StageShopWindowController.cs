/*
 * Creates and initializes a StageShopWindowView and passes LoginProxy refreshes on to its
 * RefreshData. Because RegisterProxy lists only LoginProxy, ProxyID.LOGIN is the only id handled.
 */
using System.Collections.Generic;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Proxy;

namespace MiniGame.Windows
{
    public class StageShopWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.STAGE_SHOP_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new StageShopWindowView();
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
                    var stageShopWindowView = _view as StageShopWindowView;
                    // Returns early if _view is not a StageShopWindowView, so no refresh is
                    // attempted.
                    if (stageShopWindowView == null)
                    {
                        return;
                    }
                    stageShopWindowView.RefreshData();
                    break;
            }
        }
    }
}
