using ProtoBuf;
using UnityEngine;

namespace MiniGame.VO
{
    /// <summary>
    /// 怪物表(monster.txt). x, y, z is where a called helper appears.
    /// </summary>
    [ProtoContract]
    public class MonsterVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public string modelId;

        [ProtoMember(4)]
        public string animator;

        [ProtoMember(5)]
        public float speed;

        [ProtoMember(6)]
        public int hittimes;

        [ProtoMember(7)]
        public int scode;

        [ProtoMember(8)]
        public int callid;

        [ProtoMember(9)]
        public int bronsound;

        [ProtoMember(10)]
        public int diesound;

        [ProtoMember(11)]
        public float x;

        [ProtoMember(12)]
        public float y;

        [ProtoMember(13)]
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
