/*
 * Scene controller for the endless mode: it loads the FightScene scene and creates and initialises
 * UnLimitSceneView as its view, under SceneID.UnLimitSceneID.
 */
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
    }
}
