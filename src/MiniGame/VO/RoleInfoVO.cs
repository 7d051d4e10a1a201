/*
 * One role row as a protobuf-net contract: display text, how the role is bought and at what price,
 * model and animation asset names plus a second ic set, the fragment item and count needed to
 * exchange for it, and life, gift and sound values. Two payment codes exist: type includes 0 for
 * not open, while xianjin has only the three currencies.
 */
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 角色表(role.txt)的一行, keyed by id.
    /// </summary>
    [ProtoContract]
    public class RoleInfoVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string name;

        //购买方式 0 未开放 1 钻石 2 金币 3 人民币
        [ProtoMember(3)]
        public int type;

        [ProtoMember(4)]
        public int price;

        //计费点
        [ProtoMember(5)]
        public int pid;

        [ProtoMember(6)]
        public string des;

        [ProtoMember(7)]
        public string model;

        [ProtoMember(8)]
        public string animation;

        /// <summary>
        /// An int id, unlike the model and animation strings beside it.
        /// </summary>
        [ProtoMember(9)]
        public int animatorid;

        [ProtoMember(10)]
        public string icmodel;

        [ProtoMember(11)]
        public string icanimation;

        [ProtoMember(12)]
        public string iceffect;

        //兑换所需碎片(物品id)
        [ProtoMember(13)]
        public int item;

        //兑换所需碎片数量
        [ProtoMember(14)]
        public int num;

        [ProtoMember(15)]
        public int life;

        [ProtoMember(16)]
        public int libaoId;

        [ProtoMember(17)]
        public int sound;

        //价格类型 1 钻石 2 金币 3 人民币
        [ProtoMember(18)]
        public int xianjin;
    }
}
