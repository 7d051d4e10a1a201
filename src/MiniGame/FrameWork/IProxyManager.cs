using LitJson;

namespace MiniGame.FrameWork
{
    /// <summary>
    /// Hands the data of a command on to the proxy that handles it.
    /// </summary>
    public interface IProxyManager
    {
        void Update(ushort cmd, JsonData data);
    }
}
