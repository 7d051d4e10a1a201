namespace MiniGame.Enum
{
    /// <summary>
    /// 主角所在的跑道.
    /// </summary>
    public enum StandEnum
    {
        //左道
        Left,
        //中道
        Center,
        //右道
        Right
    }
}
