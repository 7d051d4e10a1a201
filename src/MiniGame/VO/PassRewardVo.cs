using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 关卡奖励(passreward.txt).
    /// </summary>
    [ProtoContract]
    public class PassRewardVo
    {
        [ProtoMember(1)]
        public int Id;

        //抽奖池 PayTypeEum (Free, CostCoin, CostCash)
        [ProtoMember(2)]
        public int Type;

        [ProtoMember(3)]
        public int GoodsId;

        [ProtoMember(4)]
        public int GooldsNum;

        //价格类型 PayTypeEum
        [ProtoMember(5)]
        public int PriceType;

        [ProtoMember(6)]
        public float Price;

        //权重, 满值10000
        [ProtoMember(7)]
        public int probability;
    }
}
