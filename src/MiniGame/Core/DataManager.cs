using LitJson;
using MiniGame.FrameWork;

namespace MiniGame.Core
{
    /// <summary>
    /// Where data updates come in: each (command, data) is handed on to the proxy manager that
    /// GameMain sets, which passes it to the proxy of that command. Before one is set, updates go
    /// nowhere.
    /// </summary>
    public class DataManager
    {
        private static DataManager _instance = new DataManager();

        public static DataManager Instance
        {
            get { return _instance; }
        }

        private IProxyManager _proxyManager;

        public IProxyManager proxyManager
        {
            set { _proxyManager = value; }
        }

        public void Update(ushort cmd, JsonData data)
        {
            if (_proxyManager != null)
            {
                _proxyManager.Update(cmd, data);
            }
        }
    }
}
