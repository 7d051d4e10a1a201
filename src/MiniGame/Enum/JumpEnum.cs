namespace MiniGame.Enum
{
    /// <summary>
    /// 主角的空中状态.
    /// </summary>
    public enum JumpEnum
    {
        //在地面
        None,
        //跳
        Jump,
        //落下
        Down,
        //飞行
        Fly,
        //大跳
        BigJump,
        //高跳
        HighJump
    }
}
