/*
 * Scene controller for the home screen. It reports SceneID.StartSceneID, loads the scene named
 * "HomeScene", and in Init creates and initialises a MainSceneView. Show, SceneLoaded, Hide and
 * Dispose only pass through to the base class, and the proxy hooks are empty, so nothing here
 * reacts to data refreshes.
 */
using MiniGame.Core;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 主界面场景控制器
    /// </summary>
    public class MainSceneController : BaseSceneController
    {
        public override int type
        {
            get { return SceneID.StartSceneID; }
        }
        public override string sceneName
        {
            get { return "HomeScene"; }
        }
        public override void Init()
        {
            base.Init();

            _view = new MainSceneView();
            _view.Init();
        }
        public override void Show()
        {
            base.Show();
        }
        public override void SceneLoaded()
        {
            base.SceneLoaded();
        }
        public override void Hide()
        {
            base.Hide();
        }
        public override void Dispose()
        {
            base.Dispose();
        }
        protected override void RegisterProxy()
        {
        }
        protected override void RefreshData(ushort proxyId)
        {
        }
    }
}
