/*
 * One goods row as a protobuf-net contract: name, shop type and subtype, the currency code
 * selltype with its price, an icon, intro text and a skill id. ProtoMember numbers are the wire
 * tags and must stay fixed.
 */
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 物品表(goods.txt), keyed by goodsid. subtype 5 金币, 9 钻石.
    /// </summary>
    [ProtoContract]
    public class GoodsVO
    {
        [ProtoMember(1)]
        public int goodsid;

        [ProtoMember(2)]
        public string goodsname;

        //1 关卡商店
        [ProtoMember(3)]
        public int type;

        [ProtoMember(4)]
        public int subtype;

        //1 钻石 2 金币
        [ProtoMember(5)]
        public int selltype;

        [ProtoMember(6)]
        public int price;

        [ProtoMember(7)]
        public string icon;

        [ProtoMember(8)]
        public string intro;

        [ProtoMember(9)]
        public int skillid;
    }
}
