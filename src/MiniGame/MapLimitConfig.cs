using System.Collections.Generic;
using MiniGame.VO;
using MiniGame.FrameWork;
using ProtoBuf;
namespace MiniGame
{
    /// <summary>
    /// Map limit table from maplimit.txt, loaded when the class is first used.
    /// </summary>
    public class MapLimitConfig
    {
        private Dictionary<int, MapLimitVO> _dict;

        public MapLimitConfig()
        {
            //读取配置文件
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("maplimit.txt"))
            {
                _dict = Serializer.Deserialize<Dictionary<int, MapLimitVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        private static MapLimitConfig _instance = new MapLimitConfig();
        public static MapLimitConfig Instance { get { return _instance; } }

        /// <summary>
        /// Returns null for an id not in the table, so callers must check before use.
        /// </summary>
        public MapLimitVO GetMapLimitById(int id)
        {
            if (_dict.ContainsKey(id))
            {
                return _dict[id];
            }

            return null;
        }
    }
}
