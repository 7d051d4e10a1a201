using System.Collections.Generic;
using System.Linq;
using Assets.Script.Game.VO.LiBao;
using MiniGame.FrameWork;
using ProtoBuf;

namespace Assets.Script.Game.Config
{
    /// <summary>
    /// Daily sign-in table from dailysign.txt, loaded on the first Instance access. The getter has
    /// no locking, so use it from one thread.
    /// </summary>
    public class DailySignConfig
    {
        private static DailySignConfig _instance;
        private readonly Dictionary<int, DailySignVo> _dailySignVos;

        public DailySignConfig()
        {
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("dailysign.txt"))
            {
                _dailySignVos = Serializer.Deserialize<Dictionary<int, DailySignVo>>(stream);
                stream.Close();
                stream.Dispose();

            }
        }

        public static DailySignConfig Instance
        {
            get { return _instance ?? (_instance = new DailySignConfig()); }
        }

        public DailySignVo[] GetAll
        {
            // Gives null, not an empty array, when the table is missing or empty. The order
            // follows dictionary enumeration, not key order.
            get { return _dailySignVos != null && _dailySignVos.Any() ? _dailySignVos.Values.ToArray() : null; }
        }

      
    }
}
