using System.Collections.Generic;
using System.Linq;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;
namespace MiniGame
{
    public class MapConfig
    {
        private Dictionary<int, MapVO> _dict;
        private int _middle;
        private int _end;

        public MapConfig()
        {
            //读取配置文件
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("map.txt"))
            {
                _dict = Serializer.Deserialize<Dictionary<int, MapVO>>(stream);
                stream.Close();
                stream.Dispose();

                // end is the highest map id, and middle is read from that same last map entry.
                // Example: ids 1 to 30 give end 30 and map 30's middle. An empty file makes
                // First() throw.
                _end = _dict.Values.OrderByDescending(x => x.id).First().id;
                _middle = _dict.Values.OrderByDescending(x => x.id).First().middle;
            }
        }

        private static MapConfig _instance = new MapConfig();
        public static MapConfig Instance { get { return _instance; } }

        public int middle { get { return _middle; } }

        public int end { get { return _end; } }

        public MapVO GetMapVOById(int id)
        {
            if (_dict.ContainsKey(id))
            {
                return _dict[id];
            }

            return null;
        }
    }
}
