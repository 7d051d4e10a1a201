namespace MiniGame.Http
{
    //Api 命令字.
	public class HttpCommond
	{
        /// <summary>
        /// Server command number. ProxyManager routes replies with it to LoginProxy.
        /// </summary>
        public const ushort GET_PLAYER_LOGIN = 15607;//获取玩家账号.
    }
}
