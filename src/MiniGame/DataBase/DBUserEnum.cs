namespace MiniGame.DataBase
{
    /// <summary>
    /// The fields of DBUserVO that DBUserManager.UpdateData/AddData change.
    /// </summary>
    public enum DBUserEnum
    {
        //钻石
        CASH,
        CCOINS,
        //金币
        COINS,
        EXTENT,
        KILL,
        SCORE,
        TASK,
        TEXTENT,
        TSCORE,
        VIP,
        Guide,
        //签到记录
        Daily,
        //PLUS记录
        Plus,
        //体力 "体力,恢复开始时间,..."
        Energy
    }
}
