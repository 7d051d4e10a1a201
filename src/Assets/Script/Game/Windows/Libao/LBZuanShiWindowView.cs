/*
 * Sets the shared pack view up for the CASH pack type, assigning lbType before base.Init. It keeps
 * the base slot names and uses the LBzuanshi panel.
 */
using MiniGame;
namespace Assets.Script.Game.Windows.Libao
{
    /// <summary>
    /// 钻石礼包界面
    /// </summary>
    public class LBZuanShiWindowView : LBBaseWindowView
    {
        public override string viewName
        {
            get
            {
                return "LBzuanshi";
            }
        }

        public override void Init()
        {
            lbType = (int)LiBaoEnum.CASH;
            base.Init();
        }

    }
}
