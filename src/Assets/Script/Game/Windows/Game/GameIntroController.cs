/*
 * Binds the intro window to the GAME_INTRO_WINDOW type; Init creates and initializes the
 * GameIntroView first, then runs the base controller's own initialization.
 */
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.Game.Windows.Game
{
    /// <summary>
    /// 游戏介绍简介
    /// </summary>
    public class GameIntroController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.GAME_INTRO_WINDOW; }
        }

        public override void Init()
        {
            _view = new GameIntroView();
            _view.Init();
            base.Init();
        }
    }
}
