namespace MiniGame.Enum
{
    /// <summary>
    /// 战斗操作: 输入面板(UnLimitWindowView)的手势, 经 FightDelegate.RunPController 交给主角.
    /// </summary>
    public enum FightInputEnum
    {
        //跑(无操作)
        Run,
        //向左换道
        Left,
        //向右换道
        Right,
        //攻击(点击)
        Fight,
        //跳(上滑)
        Jump,
        //翻滚(下滑)
        Roll
    }
}
