namespace Assets.Script.Game.Windows.Libao
{
    /// <summary>
    /// Pack types (LiBaoVo.type in libao.txt) that the pack windows ask LiBaoConfig for.
    /// </summary>
    public enum LiBaoEnum
    {
        //新手礼包
        XINSHOW = 3,
        //豪华礼包
        GGHH = 4,
        //精品礼包
        GGJP = 5,
        //角色礼包(RoleEnum 的三个角色)
        艾尔瓦 = 6,
        赫恩妮特 = 7,
        玛佛亚 = 8,
        //钻石礼包: reward 为钻石数
        CASH = 11,
        //金币礼包: reward 为金币数
        COINS = 12
    }
}
