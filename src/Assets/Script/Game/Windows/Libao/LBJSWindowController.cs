/*
 * Binds the LB_JS_WINDOW type to a new LBJSWindowView, created and initialised after the base
 * controller's Init.
 */
using UnityEngine;
using MiniGame;
using MiniGame.Core;
using MiniGame.Windows;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBJSWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.LB_JS_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new LBJSWindowView();
            _view.Init();
        }
    }
}
