/*
 * Registers a RoleUpgradWindowView as the ROLE_UPGRADE_WINDOW view and listens to LoginProxy. When
 * that proxy reports data, the controller asks the view to reload the user and role records and
 * repaint.
 */
using System.Collections.Generic;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Proxy;
using MiniGame.Scenes;

namespace MiniGame.Windows
{
    public class RoleUpgradeWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.ROLE_UPGRADE_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new RoleUpgradWindowView();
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
                    // The cast yields null if _view is another type, and then nothing is
                    // refreshed.
                    var roleUpgradWindowView = _view as RoleUpgradWindowView;
                    if (roleUpgradWindowView == null) return;
                    roleUpgradWindowView.RefreshData();
                    break;
            }
        }
    }
}
