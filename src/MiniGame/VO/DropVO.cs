using System.Collections.Generic;
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 掉落表(drop.txt)的一组: 权重 pro (out of 10000) 和物品.
    /// </summary>
    [ProtoContract]
    public class DropVO
    {
        [ProtoMember(1)]
        public int pro;

        [ProtoMember(2)]
        public List<DropItemVO> list = new List<DropItemVO>();
    }
}
