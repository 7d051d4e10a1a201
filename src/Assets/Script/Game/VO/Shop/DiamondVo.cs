/*
 * Holds one diamond shop row as a protobuf contract: ids, a subtype, the display name and icon,
 * the amount given and its integer price.
 */
using ProtoBuf;

namespace Assets.Script.Game.VO.Shop
{
    /// <summary>
    /// 钻石商店(cashshop.txt).
    /// </summary>
    [ProtoContract]
    public class DiamondVo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int pid;

        [ProtoMember(3)]
        public int subtype;

        [ProtoMember(4)]
        public string name;

        [ProtoMember(5)]
        public string icon;

        [ProtoMember(6)]
        public int num;

        [ProtoMember(7)]
        public int price;
    }
}
