/*
 * One city row for protobuf-net: an id, a background name and its map points.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 城市(mappoint.txt): 背景和它的关卡点.
    /// </summary>
    [ProtoContract]
    public class CityVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string bg;

        /// <summary>
        /// Initialized here, so a city with no points in the data still gets an empty list, not
        /// null.
        /// </summary>
        [ProtoMember(3)]
        public List<MPointVO> list = new List<MPointVO>();
    }
}
