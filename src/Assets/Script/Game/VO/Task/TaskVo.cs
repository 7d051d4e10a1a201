/*
 * Describes one task row for protobuf; how the types string is laid out depends on type, while
 * coeff and rewards are kept as read from the table.
 */
using ProtoBuf;

namespace Assets.Script.Game.VO.Task
{
    /// <summary>
    /// 任务表(task.txt). type 1 成就任务 (types "typeId,target,cost#..."), 2 目标任务 (types "typeId,target").
    /// </summary>
    [ProtoContract]
    public class TaskVo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public string types;

        [ProtoMember(4)]
        public int coeff;

        [ProtoMember(5)]
        public string rewards;

        [ProtoMember(6)]
        public int roleskillId;
    }
}
