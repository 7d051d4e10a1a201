using ProtoBuf;

namespace Assets.Script.Game.VO.Fb
{
    /// <summary>
    /// 复活(resurgence.txt): the diamonds the num-th revival of a run costs.
    /// </summary>
    [ProtoContract]
    public class ResurgenceVo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int num;

        //复活所需钻石
        [ProtoMember(3)]
        public int price;
    }
}
