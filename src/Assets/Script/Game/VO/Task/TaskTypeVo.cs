using ProtoBuf;

namespace Assets.Script.Game.VO.Task
{
    /// <summary>
    /// 任务类型(tasktype.txt): type (1 成就, 2 目标, or TaskEnum.Title 称号) and taskid (the type id) name a goal; intro has "x" for the amount.
    /// </summary>
    [ProtoContract]
    public class TaskTypeVo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public int taskid;

        [ProtoMember(4)]
        public int subtype;

        [ProtoMember(5)]
        public string intro;
    }
}
