/*
 * Controller for the CHECKPOINT_MAP_TARGET window type: Init runs the base setup, then creates a
 * MaptargetWndView in _view and initialises it.
 */
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.Game.Windows.CheckPoint
{
    public class MaptargetWndController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.CHECKPOINT_MAP_TARGET; }
        }
        public override void Init()
        {
            base.Init();
            _view = new MaptargetWndView();
            _view.Init();
        }
    }
}
