/*
 * Pack window for pack type 2 with five reward slots and the base buy and close flow. After base
 * Init it sets the header under Container/bg from the TiYanLiBao language key.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniGame;
using MiniGame.Core;

namespace Assets.Script.Game.Windows.Libao
{
    public class LBJSWindowView : LBBaseWindowView
    {
        public override string viewName
        {
            get { return "LBjisu"; }
        }

        public override void Init()
        {
            lbType = 2;
            ItemStrings = new[] { "item1", "item2", "item3", "item4", "item5" };
            base.Init();
            panel.Find("Container/bg/Text").GetComponent<Text>().text = LanguageConfig.Instance.GetValueByKey("TiYanLiBao");
        }
    }
}
