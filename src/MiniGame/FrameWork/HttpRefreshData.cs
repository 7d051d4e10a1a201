namespace MiniGame.FrameWork
{
    /// <summary>
    /// Called by a proxy after its data changed, with the proxy's id (ProxyID).
    /// </summary>
    public delegate void HttpRefreshData(ushort proxyId);
}
