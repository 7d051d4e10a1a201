/*
 * Seed goods entry from the creation data; its number is added to DBGoodsManager's count for
 * goodsid.
 */
using ProtoBuf;

namespace MiniGame.DataBase
{
    /// <summary>
    /// 创建数据物品VO
    /// </summary>
    [ProtoContract]
    public class DFGoodsVO
    {
        [ProtoMember(1)]
        public int goodsid;
        [ProtoMember(2)]
        public int number;
    }
}
