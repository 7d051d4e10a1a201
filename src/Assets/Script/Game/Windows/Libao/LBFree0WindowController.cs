/*
 * Binds the LB_FREE0_WINDOW type to a new LBFree0WindowView, which is created and initialised
 * after the base controller's Init.
 */
using UnityEngine;
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBFree0WindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.LB_FREE0_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBFree0WindowView();
            _view.Init();
        }
    }
}
