using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// VIP表(vip.txt), keyed by level.
    /// </summary>
    [ProtoContract]
    public class VipVO
    {
        [ProtoMember(1)]
        public int level;
    }
}
