/*
 * Binds the LB_GGHH_WINDOW type to a new LBGGHHWindowView, created and initialised after the base
 * controller's Init.
 */
using UnityEngine;
using MiniGame;
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBGGHHWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.LB_GGHH_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBGGHHWindowView();
            _view.Init();
        }
    }
}
