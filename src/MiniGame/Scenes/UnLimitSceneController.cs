using MiniGame.Core;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 无尽模式场景控制器: 载入战斗场景, 交给 UnLimitSceneView.
    /// </summary>
    public class UnLimitSceneController : BaseSceneController
    {
        public override int type
        {
            get { return SceneID.UnLimitSceneID; }
        }
        public override string sceneName
        {
            get { return "FightScene"; }
        }
        public override void Init()
        {
            base.Init();
            _view = new UnLimitSceneView();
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
