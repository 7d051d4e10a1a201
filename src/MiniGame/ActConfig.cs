using System.Collections.Generic;
using MiniGame.VO;
using MiniGame.FrameWork;
using ProtoBuf;
namespace MiniGame
{
    /// <summary>
    /// Activity table read from act.txt once, when the static instance is created on first use of
    /// the class.
    /// </summary>
    public class ActConfig
    {
        //活动数据
        private Dictionary<int, ActVO> _act;

        private static ActConfig _instance = new ActConfig();

        public static ActConfig Instance
        {
            get { return _instance; }
        }

        public ActConfig()
        {
            //读取配置文件
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("act.txt"))
            {
                _act = Serializer.Deserialize<Dictionary<int, ActVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// Returns null when the id is not in the table.
        /// </summary>
        public ActVO GetActVOById(int actId)
        {
            if (_act.ContainsKey(actId))
            {
                return _act[actId];

            }
            return null;
        }

    }
}
