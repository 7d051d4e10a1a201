using System.Collections.Generic;
using MiniGame.VO;
using MiniGame.FrameWork;
using ProtoBuf;
namespace MiniGame
{
    /// <summary>
    /// Drop table from drop.txt. Each id maps to a list of drop entries.
    /// </summary>
    public class DropConfig
    {
        //掉落
        private Dictionary<int, List<DropVO>> dict;

        private static DropConfig _instance = new DropConfig();

        public static DropConfig Instance
        {
            get { return _instance; }
        }

        public DropConfig()
        {
            //读取配置文件
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("drop.txt"))
            {
                dict = Serializer.Deserialize<Dictionary<int, List<DropVO>>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's changes show in every later lookup.
        /// Returns null for an unknown id.
        /// </summary>
        public List<DropVO> GetDropsById(int id)
        {
            if (dict.ContainsKey(id))
            {
                return dict[id];
            }

            return null;
        }
    }
}
