using System.Collections.Generic;
using System.Linq;
using Assets.Script.Game.VO.Shop;
using MiniGame.FrameWork;
using ProtoBuf;

namespace Assets.Script.Game.Config
{
    /// <summary>
    /// Cash-shop table read from cashshop.txt when Instance is first accessed. The getter has no
    /// locking.
    /// </summary>
    public class DiamondConfig
    {
        private static DiamondConfig _instance;
        /// <summary>
        /// Internal so other code in the assembly can read entries by key.
        /// </summary>
        internal readonly Dictionary<int, DiamondVo> DiamondVos;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DiamondConfig()
        {
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("cashshop.txt"))
            {
                DiamondVos = Serializer.Deserialize<Dictionary<int, DiamondVo>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public static DiamondConfig Instance
        {
            get { return _instance ?? (_instance = new DiamondConfig()); }
        }

        public DiamondVo[] GetDiamondVos
        {
            // Gives null for a missing or empty table, so callers must null-check.
            get { return DiamondVos != null && DiamondVos.Any() ? DiamondVos.Values.ToArray() : null; }
        }
    }
}
