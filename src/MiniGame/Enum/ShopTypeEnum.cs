namespace MiniGame.Enum
{
    /// <summary>
    /// 商店类型,
    /// </summary>
    public class ShopTypeEnum
    {
        //钻石
        public const int Diamond = 0;

        //关卡
        public const int Stage = 1;

        //复活
        public const int Resurgence = 2;

        //角色
        public const int Role = 3;
    }
}
