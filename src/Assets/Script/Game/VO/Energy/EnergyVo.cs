using ProtoBuf;

namespace Assets.Script.Game.VO.Energy
{
    /// <summary>
    /// 体力表(energy.txt): type 1 购买档位 (price 钻石, num 体力), type 2 恢复 (每 price 分钟 +num 体力).
    /// </summary>
    [ProtoContract]
    public class EnergyVo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public int price;

        [ProtoMember(4)]
        public int num;
    }
}
