/*
 * A protobuf-net pair of a level and a float time for it.
 */
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 技能在一个角色等级的持续时间.
    /// </summary>
    [ProtoContract]
    public class LevelVO
    {
        [ProtoMember(1)]
        public int level;

        [ProtoMember(2)]
        public float time;
    }
}
