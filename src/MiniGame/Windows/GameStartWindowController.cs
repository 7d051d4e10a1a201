/*
 * Controller for the game start window: Init runs the base setup, then creates and initializes a
 * GameStartWindowView. It lists LoginProxy as its data source, and when an update arrives with the
 * LOGIN proxy id it asks the view to refresh.
 */
using System.Collections.Generic;
using Assets.Script.Game.Windows;
using MiniGame.Windows;
using MiniGame.Core;
using MiniGame.FrameWork;
using MiniGame.Proxy;
using UnityEngine;

namespace MiniGame.Windows
{
    public class GameStartWindowController : BaseWindowController
    {
        public override int type
        {
            get { return WindowsType.GAME_START_WINDOW; }
        }

        public override void Init()
        {
            base.Init();
            _view = new GameStartWindowView();
            _view.Init();
        }

        protected override void RegisterProxy()
        {
            proxyList = new List<IProxy>()
            {
                LoginProxy.Instance
            };
        }

        /// <summary>
        /// Other proxy ids are ignored, and nothing happens if the view is not a
        /// GameStartWindowView.
        /// </summary>
        protected override void RefreshData(ushort proxyId)
        {
            switch (proxyId)
            {
                case ProxyID.LOGIN:
                    var gameStartWindowView = _view as GameStartWindowView;
                    if (gameStartWindowView == null)
                    {
                        return;
                    }
                    gameStartWindowView.RefreshData();
                    break;
            }
        }
    }
}
