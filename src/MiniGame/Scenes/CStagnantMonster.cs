namespace MiniGame.Scenes
{
    /// <summary>
    /// 静止怪物
    /// </summary>
    public class CStagnantMonster : MonsterBehaviour
    {
        
    }
}
