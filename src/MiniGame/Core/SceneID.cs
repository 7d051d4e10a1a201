namespace MiniGame.Core
{
    /// <summary>
    /// Scene ids under which RegisterManager registers the scene controllers.
    /// </summary>
    public class SceneID
    {
        //主场景(MainSceneController)
        public const int StartSceneID = 10000;
        //无尽场景(UnLimitSceneController)
        public const int UnLimitSceneID = 10001;
        //闯关场景(LimitSceneController)
        public const int LimitSceneID = 10002;
    }
}
