using System.Collections.Generic;
using System.Linq;
using Assets.Script.Game.VO.Fb;
using MiniGame.FrameWork;
using ProtoBuf;

namespace Assets.Script.Game.Config
{
    /// <summary>
    /// Reward table from extentreward.txt. The constructor is private, so Instance is the only way
    /// to get it.
    /// </summary>
    public class ExtentRewardConfig
    {
        private static ExtentRewardConfig _instance;
        private readonly Dictionary<int, ExtentRewardVo> _extentRewardVos;

        private ExtentRewardConfig()
        {
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("extentreward.txt"))
            {
                _extentRewardVos = Serializer.Deserialize<Dictionary<int, ExtentRewardVo>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public static ExtentRewardConfig Instance
        {
            get { return _instance ?? (_instance = new ExtentRewardConfig()); }
        }

        /// <summary>
        /// Picks the entry with the smallest extent at or above the given one. Past the largest
        /// threshold it returns the largest. Example: thresholds 100, 200 and 500 with extent 150
        /// give 200; extent 600 gives 500.
        /// </summary>
        public ExtentRewardVo GetByExtentRewardVo(int extent)
        {
            if (_extentRewardVos == null || _extentRewardVos.Any() == false) return null;

            var valueCollection = _extentRewardVos.Values;
            var atOrAbove = valueCollection.Where(x => x.extent >= extent).ToArray();
            if (atOrAbove.Any())
            {
                return atOrAbove.OrderBy(o => o.extent).First();
            }
            return valueCollection.ToArray().OrderByDescending(x => x.extent).First();
        }

        /// <summary>
        /// Returns null when the table is empty or no entry has this id.
        /// </summary>
        public ExtentRewardVo GetByIdExtentRewardVo(int id)
        {
            return _extentRewardVos != null && _extentRewardVos.Any()
                ? _extentRewardVos.Values.FirstOrDefault(x => x.id == id)
                : null;
        }
        
    }
}
