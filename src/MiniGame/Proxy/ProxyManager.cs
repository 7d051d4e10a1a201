/*
 * Routes each incoming HTTP command to its proxy. Only GET_PLAYER_LOGIN is handled, going to
 * LoginProxy; any other command is silently ignored.
 */
using LitJson;
using MiniGame.FrameWork;
using MiniGame.Http;

namespace MiniGame.Proxy
{
    public class ProxyManager : IProxyManager
    {
        public ProxyManager()
        {

        }

        private static readonly ProxyManager _instance = new ProxyManager();
        public static ProxyManager Instance{get{return _instance;}}

        public void Update(ushort cmd, JsonData data)
        {
            switch (cmd)
            {
                case HttpCommond.GET_PLAYER_LOGIN: LoginProxy.Instance.Update(data); break;
            }
        }
    }
}
