/*
 * Holds one protobuf row of the prompt extent table, pairing an id with an extent value.
 */
using ProtoBuf;

namespace Assets.Script.Game.VO.Fb
{
    /// <summary>
    /// 提示程度(PromptExtent.txt).
    /// </summary>
    [ProtoContract]
    public class PromptExtentVo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int extent;
    }
}
