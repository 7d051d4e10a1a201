/*
 * Loads the revive table from resurgence.txt into an int-keyed dictionary and answers two queries
 * on it: the row for a given revive count and the row with the highest count. Both queries scan
 * the row values by their num field rather than looking up the dictionary key. The instance is
 * created lazily on the first read of Instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Script.Game.VO.Fb;
using MiniGame.FrameWork;
using ProtoBuf;

namespace Assets.Script.Game.Config
{
    /// <summary>
    /// 复活配置表
    /// </summary>
    public class ResurgenceConfig
    {
        private static ResurgenceConfig _instance;
        private readonly Dictionary<int, ResurgenceVo> _resurgenceVos;

        private ResurgenceConfig()
        {
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream("resurgence.txt"))
            {
                _resurgenceVos = Serializer.Deserialize<Dictionary<int, ResurgenceVo>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }
   
        /// <summary>
        /// 单例模式
        /// </summary>
        public static ResurgenceConfig Instance
        {
            get { return _instance ?? (_instance = new ResurgenceConfig()); }
        }

        /// <summary>
        /// num 次数配置表
        /// </summary>
        public ResurgenceVo GetByNumResurgenceVo(int num)
        {
            // Linear scan over the rows; if several rows share the same num, the first one in
            // enumeration order wins, and a missing num gives null.
            return _resurgenceVos != null && _resurgenceVos.Any() ? _resurgenceVos.Values.FirstOrDefault(x => x.num == num) :
                null;
        }

        public ResurgenceVo GetMaxResurgenceVo
        {
            // Sorts all rows by num, highest first, and takes the head; with rows numbered 1, 2
            // and 3 it returns the row with num 3. Because the sort is stable, ties on the top
            // value keep the earliest row in enumeration order.
            get { return _resurgenceVos != null && _resurgenceVos.Any() ? _resurgenceVos.Values.OrderByDescending(x => x.num).First() : null; }
        }
    }
}
