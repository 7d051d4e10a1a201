namespace MiniGame.Enum
{
    /// <summary>
    /// 性别
    /// </summary>
    public class RoleSexEnum
    {
        //男
        public const int Man = 0;

        //女
        public const int Girl = 1;
    }
}
