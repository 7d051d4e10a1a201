using ProtoBuf;

namespace Assets.Script.Game.VO.LiBao
{
    /// <summary>
    /// 签到表(dailysign.txt), one row a day.
    /// </summary>
    [ProtoContract]
    public class DailySignVo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public string rewards;
    }
}
