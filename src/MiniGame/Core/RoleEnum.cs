namespace MiniGame.Core
{
    /// <summary>
    /// Ids (role.txt) of the three roles sold in the role packs 6, 7 and 8.
    /// </summary>
    public enum RoleEnum
    {
        艾尔瓦 = 2,
        赫恩妮特 = 3,
        玛佛亚 = 5
    }
}
