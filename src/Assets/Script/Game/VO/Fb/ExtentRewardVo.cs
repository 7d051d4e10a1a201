/*
 * Holds one row of the extent reward table as a protobuf contract: an id, an extent value and a
 * goods string.
 */
using ProtoBuf;

namespace Assets.Script.Game.VO.Fb
{
    /// <summary>
    /// 程度奖励(extentreward.txt).
    /// </summary>
    [ProtoContract]
    public class ExtentRewardVo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int extent;

        [ProtoMember(3)]
        public string goods;
    }
}
