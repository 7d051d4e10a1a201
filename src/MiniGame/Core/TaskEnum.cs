namespace MiniGame.Core
{
    /// <summary>
    /// Task kinds: DBTaskVO.type and TaskTypeVo.type.
    /// </summary>
    public class TaskEnum
    {
        //成就任务
        public const int Score = 1;
        //目标任务
        public const int Target = 2;
        //称号
        public const int Title = 3;
    }
}
