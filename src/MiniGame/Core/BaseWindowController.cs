using System.Collections.Generic;
using MiniGame.FrameWork;

namespace MiniGame.Core
{
    /// <summary>
    /// A window's controller, registered once with WindowsManager. Init (run by WindowsManager
    /// once, on the first show) subscribes to the data proxies; the subclass then creates its
    /// view in _view and initialises it. SetData, Show, Hide and Dispose hand on to the view.
    /// </summary>
    public class BaseWindowController
    {
        protected BasicWindow _view;

        /// <summary>
        /// The proxies whose refresh events reach RefreshData, filled by RegisterProxy.
        /// </summary>
        protected List<IProxy> proxyList;

        /// <summary>
        /// The window id (WindowsType) this controller stands for.
        /// </summary>
        public virtual int type
        {
            get { return 0; }
        }

        /// <summary>
        /// Subscribes RefreshData to each proxy of RegisterProxy. Does not touch _view, which the
        /// subclass creates after this.
        /// </summary>
        public virtual void Init()
        {
            RegisterProxy();
            if (proxyList == null)
            {
                return;
            }
            for (int i = 0; i < proxyList.Count; i++)
            {
                proxyList[i].AddRefreshEvent(RefreshData);
            }
        }

        public virtual void SetData(object obj)
        {
            if (_view != null)
            {
                _view.SetData(obj);
            }
        }

        public virtual void Show()
        {
            if (_view != null)
            {
                _view.Show();
            }
        }

        public virtual void Hide()
        {
            if (_view != null)
            {
                _view.Hide();
            }
        }

        /// <summary>
        /// Unsubscribes from the proxies and disposes the view.
        /// </summary>
        public virtual void Dispose()
        {
            if (proxyList != null)
            {
                for (int i = 0; i < proxyList.Count; i++)
                {
                    proxyList[i].RemoveRefreshEvent(RefreshData);
                }
                proxyList = null;
            }
            if (_view != null)
            {
                _view.Dispose();
                _view = null;
            }
        }

        /// <summary>
        /// Fills proxyList with the proxies this window listens to; none by default.
        /// </summary>
        protected virtual void RegisterProxy()
        {
        }

        /// <summary>
        /// Called with the proxy's id (ProxyID) when a proxy of proxyList has new data.
        /// </summary>
        protected virtual void RefreshData(ushort proxyId)
        {
        }
    }
}
