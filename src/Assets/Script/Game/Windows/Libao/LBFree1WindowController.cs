/*
 * Binds the LB_FREE1_WINDOW type to a new LBFree1WindowView, which is created and initialised
 * after the base controller's Init.
 */
using UnityEngine;
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBFree1WindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.LB_FREE1_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBFree1WindowView();
            _view.Init();
        }
    }
}
