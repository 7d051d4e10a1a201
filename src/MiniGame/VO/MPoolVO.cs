using System.Collections.Generic;
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 地皮物品池(mappool.txt): the items of one track piece; an empty piece reads back with an empty
    /// list (protobuf-net writes no empty list, so the list starts empty rather than null).
    /// </summary>
    [ProtoContract]
    public class MPoolVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public List<SItemVO> list = new List<SItemVO>();
    }
}
