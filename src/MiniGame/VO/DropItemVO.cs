/*
 * A protobuf-net contract for one drop: a type, a goodsid and a count, num.
 */
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 掉落的一件物品.
    /// </summary>
    [ProtoContract]
    public class DropItemVO
    {
        [ProtoMember(1)]
        public int type;

        [ProtoMember(2)]
        public int goodsid;

        [ProtoMember(3)]
        public int num;
    }
}
