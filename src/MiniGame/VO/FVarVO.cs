using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 战斗变量: the runner's lane offsets, heights (units) and times (seconds). No table carries it;
    /// PlayerBehaviour takes a new one with these values (a flight or big jump overwrites bjhigh).
    /// </summary>
    [ProtoContract]
    public class FVarVO
    {
        //跑道偏移
        [ProtoMember(1)]
        public float line = 3.2f;

        //墙偏移
        [ProtoMember(2)]
        public float wall = 3.5f;

        //大跳落下时, 此高度以上播放 jumpdown
        [ProtoMember(3)]
        public float fhigh = 4f;

        //跳
        [ProtoMember(4)]
        public float jhigh = 2.5f;

        [ProtoMember(5)]
        public float jtime = 0.35f;

        //高跳
        [ProtoMember(6)]
        public float mjhigh = 4f;

        [ProtoMember(7)]
        public float mjtime = 0.45f;

        //大跳
        [ProtoMember(8)]
        public float bjhigh = 8f;

        [ProtoMember(9)]
        public float bjtime = 0.5f;

        //空中翻滚落下
        [ProtoMember(10)]
        public float dbtime = 0.3f;

        [ProtoMember(11)]
        public float dmtime = 0.2f;

        [ProtoMember(12)]
        public float djtime = 0.1f;

        //换道
        [ProtoMember(13)]
        public float lrtime = 0.1f;

        //落地
        [ProtoMember(14)]
        public float jdown = 0.3f;

        //撞飞死亡
        [ProtoMember(15)]
        public float diefly = 0.5f;

        [ProtoMember(16)]
        public float diestand = 1f;

        [ProtoMember(17)]
        public float diedown = 0.3f;
    }
}
