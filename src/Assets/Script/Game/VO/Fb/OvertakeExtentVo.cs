/*
 * Holds one row of the overtake extent table for protobuf: an id, an extent value and its intro
 * text.
 */
using ProtoBuf;

namespace Assets.Script.Game.VO.Fb
{
    /// <summary>
    /// 赶超程度(overtakeextent.txt).
    /// </summary>
    [ProtoContract]
    public class OvertakeExtentVo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int extent;

        [ProtoMember(3)]
        public string intro;
    }
}
