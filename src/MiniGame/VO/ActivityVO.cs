using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 活动表(activity.txt), keyed by id.
    /// </summary>
    [ProtoContract]
    public class ActivityVO
    {
        [ProtoMember(1)]
        public int id;
    }
}
