using UnityEngine;
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBFree1WindowController : BaseWindowController
    {
        public override int type
        {
            get { return 10032; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBFree1WindowView();
            _view.Init();
        }
    }
}
