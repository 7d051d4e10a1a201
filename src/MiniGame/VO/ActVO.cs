using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 活动表(act.txt), keyed by id.
    /// </summary>
    [ProtoContract]
    public class ActVO
    {
        [ProtoMember(1)]
        public int id;
    }
}
