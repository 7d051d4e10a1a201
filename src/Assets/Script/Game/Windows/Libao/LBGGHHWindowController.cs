using UnityEngine;
using MiniGame;
using MiniGame.Core;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBGGHHWindowController : BaseWindowController
    {
        public override int type
        {
            get { return 10021; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBGGHHWindowView();
            _view.Init();
        }
    }
}
