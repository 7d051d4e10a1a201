namespace MiniGame.Core
{
    /// <summary>
    /// What a price is paid in (LiBaoVo.costtype); the same codes as GoodsVO.selltype and
    /// RoleInfoVO.xianjin.
    /// </summary>
    public enum CostEnum
    {
        //钻石
        CASH = 1,
        //金币
        COIN = 2,
        //人民币(计费)
        RMB = 3
    }
}
