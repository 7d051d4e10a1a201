namespace MiniGame.Core
{
    /// <summary>
    /// A scene's view: the steps its controller hands on (Init, Show, SceneLoaded once the Unity
    /// scene has loaded, Hide, Dispose). The objects of a scene are all the subclass's own, so the
    /// base steps have nothing to do.
    /// </summary>
    public class BaseSceneView
    {
        public virtual void Init()
        {
        }

        public virtual void Show()
        {
        }

        public virtual void SceneLoaded()
        {
        }

        public virtual void Hide()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
