/*
 * Binds the LB_GGJP_WINDOW type to a new LBGGJPWindowView, created and initialised after the base
 * controller's Init.
 */
using UnityEngine;
using MiniGame;
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBGGJPWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.LB_GGJP_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBGGJPWindowView();
            _view.Init();
        }
    }
}
