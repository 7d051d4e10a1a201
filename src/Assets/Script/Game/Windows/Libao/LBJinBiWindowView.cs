/*
 * Coin pack window with no reward slots, so the base class grants the pack's single reward amount
 * as coins.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniGame;
using MiniGame.Core;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBJinBiWindowView : LBBaseWindowView
    {
        public override string viewName
        {
            get { return "LBjinbi"; }
        }

        public override void Init()
        {
            lbType = (int)LiBaoEnum.COINS;
            base.Init();
        }
    }
}
