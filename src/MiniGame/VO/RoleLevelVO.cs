/*
 * One role level row for protobuf-net: life and two float skill values at that level, the single
 * and multi-level upgrade prices kept as unparsed comma-separated strings, two intro texts and two
 * billing ids.
 */
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 角色等级表(rolelevel.txt), keyed by level.
    /// </summary>
    [ProtoContract]
    public class RoleLevelVO
    {
        [ProtoMember(1)]
        public int level;

        [ProtoMember(2)]
        public int life;

        [ProtoMember(3)]
        public float skill3;

        [ProtoMember(4)]
        public float askill;

        //单级升级价格 "钻石,金币,人民币"
        [ProtoMember(5)]
        public string single;

        //多级升级价格 "钻石,金币,人民币"
        [ProtoMember(6)]
        public string more;

        [ProtoMember(7)]
        public string intro1;

        [ProtoMember(8)]
        public string intro2;

        [ProtoMember(9)]
        public int pid1;

        [ProtoMember(10)]
        public int pid2;
    }
}
