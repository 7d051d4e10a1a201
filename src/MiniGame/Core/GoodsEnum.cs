namespace MiniGame.Core
{
    /// <summary>
    /// Goods subtypes (GoodsVO.subtype) that are credited to the player record instead of the
    /// goods store.
    /// </summary>
    public class GoodsEnum
    {
        //金币
        public const int Coin = 5;
        //钻石
        public const int Diamond = 9;
        //体力
        public const int Stamina = 10;
    }
}
