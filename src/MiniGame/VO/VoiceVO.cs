/*
 * One sound entry for protobuf-net: the clip name, the flags isBg and loop, and a float distance
 * and volume.
 */
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 声音表(sound.txt), keyed by sound id.
    /// </summary>
    [ProtoContract]
    public class VoiceVO
    {
        [ProtoMember(1)]
        public string name;

        [ProtoMember(2)]
        public bool isBg;

        [ProtoMember(3)]
        public bool loop;

        [ProtoMember(4)]
        public float distance;

        [ProtoMember(5)]
        public float volume;
    }
}
