using UnityEngine;
using MiniGame;
using MiniGame.Core;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBJSWindowController : BaseWindowController
    {
        public override int type
        {
            get { return 10019; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBJSWindowView();
            _view.Init();
        }
    }
}
