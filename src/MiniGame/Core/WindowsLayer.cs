namespace MiniGame.Core
{
    /// <summary>
    /// The window layers under LayersManager; a higher layer is drawn over a lower one.
    /// </summary>
    public class WindowsLayer
    {
        //全屏底层(闯关地图, 战斗操作面板)
        public const int WindowLayer_1 = 1;
        //弹出窗口
        public const int WindowLayer_3 = 3;
        //弹出窗口之上(加载, 钻石商店, 引导, 角色礼包)
        public const int WindowLayer_4 = 4;
        //支付等待
        public const int WindowLayer_5 = 5;
    }
}
