namespace MiniGame.Enum
{
    /// <summary>
    /// 购买类型.
    /// </summary>
    public class BuyTypeEnum
    {
        //金币购买.
        public const int Gold = 0;
        //钻石购买.
        public const int Diamond = 1;
    }
}
