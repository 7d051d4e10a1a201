using System.Collections.Generic;
using System.Linq;
using Assets.Script.Game.VO.LiBao;
using MiniGame.FrameWork;
using ProtoBuf;

namespace Assets.Script.Game.Config
{
    /// <summary>
    /// Gift-pack table from libao.txt. The constructor is private, so it is built on first access
    /// through Instance.
    /// </summary>
    public class LiBaoConfig
    {
        private static LiBaoConfig _instance;

        private readonly Dictionary<int, LiBaoVo> _liBaoVos; 

        private LiBaoConfig()
        {
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("libao.txt"))
            {
                _liBaoVos = Serializer.Deserialize<Dictionary<int, LiBaoVo>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public static LiBaoConfig Instance
        {
            get { return _instance ?? (_instance = new LiBaoConfig()); }
        }

        /// <summary>
        /// Gives null when the table is missing or empty.
        /// </summary>
        public LiBaoVo[] GetLiBaoVos
        {
            get { return _liBaoVos != null && _liBaoVos.Any() ? _liBaoVos.Values.ToArray() : null; }
        }

        /// <summary>
        /// Returns the first entry of this type, or null when there is none or the table is empty.
        /// With several entries of one type, the pick follows dictionary order.
        /// </summary>
        public LiBaoVo GetbyTypeLiBaoVo(int type)
        {
            return _liBaoVos != null && _liBaoVos.Any() ? _liBaoVos.Values.FirstOrDefault(x => x.type == type) : null;
        }
    }
}
