using ProtoBuf;

namespace MiniGame.DataBase
{
    /// <summary>
    /// 物品VO
    /// </summary>
    [ProtoContract]
    public class DBGoodsVO
    {
        /// <summary>
        /// ID
        /// </summary>
        [ProtoMember(1)]
        public int goodsid;
        /// <summary>
        /// 数量
        /// </summary>
        [ProtoMember(2)]
        public int number;
    }
}
