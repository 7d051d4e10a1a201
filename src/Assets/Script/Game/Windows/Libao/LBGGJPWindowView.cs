/*
 * Pack window for LiBaoEnum.GGJP with four reward slots, using the base class's buy and close flow
 * unchanged. After base Init it sets the header under Container/bg from the JingPingBaoXiang
 * language key.
 */
using Assets.Script.Game.VO.LiBao;
using UnityEngine;
using UnityEngine.UI;
using MiniGame;
using MiniGame.Core;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBGGJPWindowView : LBBaseWindowView
    {
        public override string viewName
        {
            get { return "LBGGjinping"; }
        }

        public override void Init()
        {
            lbType = (int) LiBaoEnum.GGJP;
            ItemStrings = new[] { "item1", "item2", "item3", "item4" };
            base.Init();
            panel.Find("Container/bg/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("JingPingBaoXiang");
        }
    }
}
