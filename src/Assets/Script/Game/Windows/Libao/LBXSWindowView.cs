/*
 * Sets the shared pack view up for the XINSHOW pack type with three slots, item1 to item3,
 * assigned before base.Init runs. It then sets the panel title from the XinShouLiBao language key.
 */
using MiniGame;
namespace Assets.Script.Game.Windows.Libao
{
    public class LBXSWindowView : LBBaseWindowView
    {
        public override string viewName
        {
            get
            {
                return "LBxinshou";
            }
        }

        public override void Init()
        {
            lbType = (int)LiBaoEnum.XINSHOW;
            ItemStrings = new string[] { "item1", "item2", "item3" };
            base.Init();
            panel.Find("Container/bg/Text").GetComponent<UnityEngine.UI.Text>().text = LanguageConfig.Instance.GetValueByKey("XinShouLiBao");
        }


    }
}
