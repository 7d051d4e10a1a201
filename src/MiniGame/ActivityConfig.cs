using System.Collections.Generic;
using MiniGame.VO;
using MiniGame.FrameWork;
using ProtoBuf;
namespace MiniGame
{
    /// <summary>
    /// Activity table loaded from activity.txt by the static initializer, so the file is read when
    /// the class is first touched.
    /// </summary>
    public class ActivityConfig
    {
        private Dictionary<int, ActivityVO> _dict;

        private static ActivityConfig _instance = new ActivityConfig();

        public static ActivityConfig Instance
        {
            get { return _instance; }
        }

        public ActivityConfig()
        {
            //读取配置文件
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("activity.txt"))
            {
                _dict = Serializer.Deserialize<Dictionary<int, ActivityVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// Looks up an activity entry by id. Returns null when the id is absent.
        /// </summary>
        public ActivityVO GetActivityVOById(int activityId)
        {
            if (_dict.ContainsKey(activityId))
            {
                return _dict[activityId];
            }

            return null;
        }
    }
}
