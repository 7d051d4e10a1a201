/*
 * Registers the daily sign-in window under WindowsType.DAILY_SIGN_WINDOW. On Init it builds and
 * initialises a DaliySignWindowView, which holds all of the window's behaviour.
 */
using System;
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.LiBao;
using DG.Tweening;
using MiniGame;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Windows;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

namespace Assets.Script.Game.Windows.Libao {
    public class DaliySignWindowController:BaseWindowController {
        public override int type {
            get { return WindowsType.DAILY_SIGN_WINDOW; }
        }

        public override void Init() {
            base.Init();
            // The view is created only after base.Init has run, and it is built once per
            // controller.
            _view = new DaliySignWindowView();
            _view.Init();
        }
    }
}
