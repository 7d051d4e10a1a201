/*
 * Holds one animator row for protobuf-net: an id, an int for each state field such as run, jump,
 * fly and behit, and the float times acttime and rolltime. Each ProtoMember number is that field's
 * tag in the serialized data, so renumbering or reusing a number would misread data written with
 * the old tags. Fields left at 0 are not written, and a missing field reads back as 0.
 */
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 动作表(animator.txt): the animator state of each act.
    /// </summary>
    [ProtoContract]
    public class AnimatorVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int run;

        [ProtoMember(3)]
        public int act;

        [ProtoMember(4)]
        public float acttime;

        [ProtoMember(5)]
        public int rolling;

        [ProtoMember(6)]
        public float rolltime;

        [ProtoMember(7)]
        public int jump;

        [ProtoMember(8)]
        public int jumpdown;

        [ProtoMember(9)]
        public int highjump;

        [ProtoMember(10)]
        public int bigjump;

        [ProtoMember(11)]
        public int left;

        [ProtoMember(12)]
        public int right;

        [ProtoMember(13)]
        public int flyleft;

        [ProtoMember(14)]
        public int flyright;

        [ProtoMember(15)]
        public int fly;

        [ProtoMember(16)]
        public int flydown;

        [ProtoMember(17)]
        public int down;

        [ProtoMember(18)]
        public int rush;

        [ProtoMember(19)]
        public int behit;

        [ProtoMember(20)]
        public int hitdie;

        [ProtoMember(21)]
        public int hitflydie;

        [ProtoMember(22)]
        public int falldie;
    }
}
