using Assets.Script.Game.Windows.Energy;
using Assets.Script.Game.Windows.Exit;
using Assets.Script.Game.Windows.Game;
using Assets.Script.Game.Windows.Libao;
using Assets.Script.Game.Windows.Load;
using MiniGame.Core;
using MiniGame.Scenes;
using MiniGame.Windows;
using Assets.Script.Game.Windows.CheckPoint;
using Assets.Script.Game.Windows.RoleUpgrade;
using Assets.Script.Game.Windows.Task;

namespace MiniGame
{
    /// <summary>
    /// Builds every scene and window controller once and maps each one to its ID.
    /// </summary>
    public class RegisterManager
    {
        public RegisterManager()
        {

        }

        private static readonly RegisterManager _instance = new RegisterManager();
        public static RegisterManager Instance{get{return _instance;}}

        /// <summary>
        /// Called from GameMain.Start before any scene or window is shown. Each controller is
        /// constructed here, so all their constructors run at startup.
        /// </summary>
        public void Init()
        {
            RegisterScene();
            RegisterWindow();
        }

        /// <summary>
        /// Three scenes: start, unlimited and limited.
        /// </summary>
        private void RegisterScene()
        {
            // GameMain.Start shows StartSceneID right after registration, so this entry must
            // exist.
            ScenesManager.Instance.RegisterScene(SceneID.StartSceneID, new MainSceneController());
            ScenesManager.Instance.RegisterScene(SceneID.UnLimitSceneID, new UnLimitSceneController());
            ScenesManager.Instance.RegisterScene(SceneID.LimitSceneID, new LimitSceneController());
        }

        /// <summary>
        /// Each ID is bound to one controller instance for the life of the app.
        /// </summary>
        private void RegisterWindow()
        {
            // GameMain.Start opens LoadWndID first, so it must be registered.
            WindowsManager.Instance.RegisterWindow(WndID.LoadWndID, new LoadWndController());
            WindowsManager.Instance.RegisterWindow(WndID.HomeWindowID, new HomeWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.RoleUpgradeWindowID, new RoleUpgradeWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.GameStartWindowID, new GameStartWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.GameStopWindowID, new GameStopWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.ResurgenceWindowID, new ResurgenceWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.VipWindowID, new VipWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.StageShopWindowID, new StageShopWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.DiamondShopWindowID, new DiamondShopWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.UnLimitWindowID, new UnLimitWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.LimitWindowID, new LimitWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.PassRewardWindowID, new PassRewardWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.LotteryRearWindowID, new LotteryRearWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.GameIntroID, new GameIntroController());
            WindowsManager.Instance.RegisterWindow(WndID.DaliySignWindowID, new DaliySignWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.NoviceGuideWindowID, new NoviceGuideController());
            WindowsManager.Instance.RegisterWindow(WndID.TaskWindowID, new TaskWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.StartGameWndID, new StartGameWndController());
            WindowsManager.Instance.RegisterWindow(WndID.EnergyWndID, new EnergyWndController());
            // GameMain shows this window on Escape when GiftManager.ShowExit returns true.
            WindowsManager.Instance.RegisterWindow(WndID.ExitWndID, new ExitWndController());
            WindowsManager.Instance.RegisterWindow(WndID.LBJSWndID, new LBJSWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.LBGGHHWndID, new LBGGHHWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.LBGGJPWndID, new LBGGJPWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.LBXSWndID, new LBXSWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.LoadingWindowID, new LoadingController());
            WindowsManager.Instance.RegisterWindow(WndID.LBRoleWndID, new LBRoleWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.UpgradePayWndID,new UpgradePayWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.MapsuccessWndID, new MapsuccessWndController());
            WindowsManager.Instance.RegisterWindow(WndID.MapfailWndID, new MapfailWndController());
            WindowsManager.Instance.RegisterWindow(WndID.MaptargetWndID, new MaptargetWndController());
            WindowsManager.Instance.RegisterWindow(WndID.CountDownWindowID, new CountDownWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.LBFree0WndID, new LBFree0WindowController());
            WindowsManager.Instance.RegisterWindow(WndID.LBFree1WndID, new LBFree1WindowController());
            WindowsManager.Instance.RegisterWindow(WndID.LBJinBiWndID, new LBJinBiWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.LBZuanShiWndID, new LBZuanShiWindowController());
            WindowsManager.Instance.RegisterWindow(WndID.PassCheckPointWndID, new PassCheckPointWndController());
            WindowsManager.Instance.RegisterWindow(WndID.ActivityWindowID, new ActivityController());
        }
    }
}
