/*
 * Scene controller for limit mode. It reports SceneID.LimitSceneID, loads the scene named
 * "FightScene", and in Init creates and initialises a LimitSceneView. Its lifecycle overrides only
 * call the base class. Its proxy hooks are empty, so it registers no data proxies and ignores
 * refreshes.
 */
using MiniGame.Core;

namespace MiniGame.Scenes
{
    public class LimitSceneController : BaseSceneController
    {
        public override int type
        {
            get { return SceneID.LimitSceneID; }
        }
        public override string sceneName
        {
            get { return "FightScene"; }
        }
        public override void Init()
        {
            base.Init();
            _view = new LimitSceneView();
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
