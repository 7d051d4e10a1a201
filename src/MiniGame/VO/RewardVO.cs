/*
 * Protobuf-net contract carrying just two ints, an id and a type.
 */
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 奖励表(reward.txt).
    /// </summary>
    [ProtoContract]
    public class RewardVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int type;
    }
}
