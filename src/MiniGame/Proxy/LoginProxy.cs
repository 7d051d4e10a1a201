/*
 * A singleton proxy that ProxyManager calls for GET_PLAYER_LOGIN responses. Update ignores the
 * JSON payload and notifies each subscribed handler with ProxyID.LOGIN.
 */
using LitJson;
using MiniGame.FrameWork;

namespace MiniGame.Proxy
{
    public class LoginProxy : IProxy
    {
        public LoginProxy() { }

        private static readonly LoginProxy _instance = new LoginProxy();
        public static LoginProxy Instance{get{return _instance;}}

        private HttpRefreshData _refreshEvent = null;

        public void Update(JsonData data)
        {
            // With no subscribers attached, the response has no effect.
            if (null != _refreshEvent)
            {
                _refreshEvent(ProxyID.LOGIN);
            }
        }

        public void AddRefreshEvent(HttpRefreshData func)
        {
            _refreshEvent += func;
        }

        public void RemoveRefreshEvent(HttpRefreshData func)
        {
            _refreshEvent -= func;
        }
    }
}
