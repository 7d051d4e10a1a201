/*
 * Runs the home screen. Init builds and initialises a HomeWindowView, RegisterProxy subscribes
 * only the login proxy, and RefreshData passes login data changes on to the view's own
 * RefreshData.
 */
using System.Collections.Generic;

using MiniGame.Core;
using MiniGame.Enum;
using MiniGame.FrameWork;
using MiniGame.Proxy;
using MiniGame.Scenes;

namespace MiniGame.Windows
{
    // 主界面
    public class HomeWindowController : BaseWindowController
    {
        public HomeWindowController()
        { }
        #region 继承
        //窗体Id
        public override int type
        {
            get { return WindowsType.HOME_WINDOW; }
        }
        //初始化
        public override void Init()
        {
            base.Init();
            this._view = new HomeWindowView();
            this._view.Init();
        }
        //初始化代理
        protected override void RegisterProxy()
        {
            this.proxyList = new List<IProxy>();
            this.proxyList.Add(LoginProxy.Instance);
        }
        //数据监听
        protected override void RefreshData(ushort proxyId)
        {
            switch (proxyId)
            {
                case ProxyID.LOGIN:
                    // The as-cast gives null if Init has not yet created the view or the view is
                    // another type, and the early return then skips the refresh.
                    HomeWindowView window = this._view as HomeWindowView;
                    if (window == null)
                        return;
                    window.RefreshData();
                    break;
                // Ids from any other proxy are ignored.
                default:
                    break;
            }
        }
        #endregion
    }
}
