using System.Collections.Generic;
using MiniGame.FrameWork;

namespace MiniGame.Core
{
    /// <summary>
    /// A scene's controller, registered once with ScenesManager. Each time the scene is shown,
    /// ScenesManager runs Init and Show, loads sceneName and then calls SceneLoaded; when another
    /// scene is shown, it runs Hide and Dispose. Init subscribes to the data proxies; the subclass
    /// then creates its view in _view. The rest hands on to the view.
    /// </summary>
    public class BaseSceneController
    {
        protected BaseSceneView _view;

        /// <summary>
        /// The proxies whose refresh events reach RefreshData, filled by RegisterProxy.
        /// </summary>
        protected List<IProxy> proxyList;

        /// <summary>
        /// The scene id (SceneID) this controller stands for.
        /// </summary>
        public virtual int type
        {
            get { return 0; }
        }

        /// <summary>
        /// The Unity scene loaded for it.
        /// </summary>
        public virtual string sceneName
        {
            get { return string.Empty; }
        }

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

        public virtual void Show()
        {
            if (_view != null)
            {
                _view.Show();
            }
        }

        public virtual void SceneLoaded()
        {
            if (_view != null)
            {
                _view.SceneLoaded();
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
        /// Unsubscribes from the proxies and disposes the view; the next Init starts afresh.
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
        /// Fills proxyList with the proxies this scene listens to; none by default.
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
