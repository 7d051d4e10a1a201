using System.Collections.Generic;
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 地图限制(maplimit.txt): count 块地皮, dict 为每块的地图.
    /// </summary>
    [ProtoContract]
    public class MapLimitVO
    {
        [ProtoMember(1)]
        public int count;

        [ProtoMember(2)]
        public Dictionary<int, MapVO> dict = new Dictionary<int, MapVO>();
    }
}
