/*
 * A protobuf-net contract for one map row; its ProtoMember numbers fix the serialized layout, so
 * renumbering them breaks stored data.
 */
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 地图(map.txt): 材质和 mappool 的范围 [start, end).
    /// </summary>
    [ProtoContract]
    public class MapVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int middle;

        [ProtoMember(3)]
        public string material;

        /// <summary>
        /// With start equal to end, the mappool range holds no pieces.
        /// </summary>
        [ProtoMember(4)]
        public int start;

        [ProtoMember(5)]
        public int end;
    }
}
