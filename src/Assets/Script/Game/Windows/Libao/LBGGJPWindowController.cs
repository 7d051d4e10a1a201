using UnityEngine;
using MiniGame;
using MiniGame.Core;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBGGJPWindowController : BaseWindowController
    {
        public override int type
        {
            get { return 10022; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBGGJPWindowView();
            _view.Init();
        }
    }
}
