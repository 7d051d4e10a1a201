using ProtoBuf;
using UnityEngine;

namespace MiniGame.VO
{
    /// <summary>
    /// 新手引导一步(guide.txt). x, y, z place the hand.
    /// </summary>
    [ProtoContract]
    public class GuideVO
    {
        [ProtoMember(1)]
        public int type;

        [ProtoMember(2)]
        public int subtype;

        [ProtoMember(3)]
        public float extent;

        [ProtoMember(4)]
        public string res;

        [ProtoMember(5)]
        public string uiname;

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
