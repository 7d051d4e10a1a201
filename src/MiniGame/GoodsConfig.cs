using System.Collections.Generic;
using System.Linq;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame
{
    /// <summary>
    /// Goods table from goods.txt, kept both as a dictionary by id and as a list of the same
    /// objects.
    /// </summary>
    public class GoodsConfig
    {
        private Dictionary<int, GoodsVO> dict;
        private List<GoodsVO> _list;

        public GoodsConfig()
        {
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("goods.txt"))
            {
                dict = Serializer.Deserialize<Dictionary<int, GoodsVO>>(stream);
                stream.Close();
                stream.Dispose();
                _list = dict.Values.ToList();
            }
        }

        private static GoodsConfig _instance = new GoodsConfig();

        public static GoodsConfig Instance
        {
            get { return _instance; }
        }

        public GoodsVO GetGoodsVOById(int goodsid)
        {
            if (dict.ContainsKey(goodsid))
                return dict[goodsid];
            return null;
        }

        /// <summary>
        /// Returns the first goods entry with this subtype, or null if there is none. When several
        /// share a subtype, the pick follows dictionary order.
        /// </summary>
        public GoodsVO GetByTtpeGoodsVo(int subtype)
        {
            return GoodsVos.FirstOrDefault(x => x.subtype == subtype);
        }

        /// <summary>
        /// Returns the same list instance on every call, so a change by one caller is seen by all.
        /// </summary>
        public List<GoodsVO> GoodsVos
        {
            get { return _list; }
        }
    }
}
