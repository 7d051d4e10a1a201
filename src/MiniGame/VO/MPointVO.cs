using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;

namespace MiniGame.VO
{
    /// <summary>
    /// 城市中的一个关卡点. x, y, z are the point's place on the city map.
    /// </summary>
    [ProtoContract]
    public class MPointVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int cityid;

        [ProtoMember(3)]
        public string name;

        //地图限制id(maplimit.txt)
        [ProtoMember(4)]
        public int resid;

        //掉落id(drop.txt)
        [ProtoMember(5)]
        public int dropid;

        [ProtoMember(6)]
        public int star1;

        [ProtoMember(7)]
        public int star2;

        [ProtoMember(8)]
        public int star3;

        [ProtoMember(9)]
        public float x;

        [ProtoMember(10)]
        public float y;

        [ProtoMember(11)]
        public float z;

        //显示的奖励
        [ProtoMember(12)]
        public List<DropItemVO> list = new List<DropItemVO>();

        /// <summary>
        /// The serialized x, y, z as a Vector3.
        /// </summary>
        public Vector3 position
        {
            get { return new Vector3(x, y, z); }
        }
    }
}
