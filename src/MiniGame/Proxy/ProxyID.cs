/*
 * Ids that proxies pass to refresh handlers to identify their data.
 */
namespace MiniGame.Proxy
{
    public class ProxyID
    {
        public const ushort LOGIN = 10000;//用户登录.

        public const ushort FIGHT = 10001;//战斗数据.
    }
}
