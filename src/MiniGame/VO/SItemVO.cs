using ProtoBuf;
using UnityEngine;

namespace MiniGame.VO
{
    /// <summary>
    /// 场景物品(sitems.txt, keyed "type_subtype"; mappool.txt lists). x, y, z place it on a track piece.
    /// </summary>
    [ProtoContract]
    public class SItemVO
    {
        [ProtoMember(1)]
        public int type;

        [ProtoMember(2)]
        public int subtype;

        [ProtoMember(3)]
        public string res;

        [ProtoMember(4)]
        public int goodsid;

        [ProtoMember(5)]
        public int monsterid;

        [ProtoMember(6)]
        public float x;

        [ProtoMember(7)]
        public float y;

        [ProtoMember(8)]
        public float z;

        /// <summary>
        /// The serialized x, y, z as a Vector3.
        /// </summary>
        public Vector3 position
        {
            get { return new Vector3(x, y, z); }
        }
    }
}
