/*
 * Describes one gift pack row for protobuf: display fields, a reward string of goods and counts,
 * and its cost, where price is read according to costtype.
 */
using ProtoBuf;

namespace Assets.Script.Game.VO.LiBao
{
    /// <summary>
    /// 礼包表(libao.txt). reward: "goodsid,num#goodsid,num...".
    /// </summary>
    [ProtoContract]
    public class LiBaoVo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public string name;

        [ProtoMember(4)]
        public string intro;

        [ProtoMember(5)]
        public string icon;

        [ProtoMember(6)]
        public string reward;

        //1 钻石 2 金币 3 人民币
        [ProtoMember(7)]
        public int costtype;

        /// <summary>
        /// A float, so a price can carry a fractional part.
        /// </summary>
        [ProtoMember(8)]
        public float price;

        [ProtoMember(9)]
        public int pid;
    }
}
