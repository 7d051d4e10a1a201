using ProtoBuf;

namespace Assets.Script.DataBase.VO
{
    /// <summary>
    /// Protobuf record for one saved task. The ProtoMember numbers identify fields in stored data,
    /// so each number must stay with its field.
    /// </summary>
    [ProtoContract]
    public class DBTaskVO
    {

        //id
        [ProtoMember(1)]
        public int id;

        //类型
        [ProtoMember(2)]
        public int type;

        //任务id
        [ProtoMember(3)]
        public int taskId;

        //进度
        [ProtoMember(4)]
        public string progress;

        //是否领取奖励
        [ProtoMember(5)]
        public bool isReceive;

        //目标id
        [ProtoMember(6)]
        public string targetId;

        //显示标志
        [ProtoMember(7)]
        public string showNotes = string.Empty;
    }
}
