namespace MiniGame.Scenes
{
    /// <summary>
    /// 主角的动作(状态号见 AnimatorVO).
    /// </summary>
    public class PlayerAct : BaseAct
    {

    }
}
