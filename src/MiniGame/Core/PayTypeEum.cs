namespace MiniGame.Core
{
    /// <summary>
    /// Pass reward draws (PassRewardVo.Type) and their price (PassRewardVo.PriceType).
    /// </summary>
    public enum PayTypeEum
    {
        //免费(VIP)
        Free = 0,
        //金币
        CostCoin = 1,
        //钻石
        CostCash = 2
    }
}
