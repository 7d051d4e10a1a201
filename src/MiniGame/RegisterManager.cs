/*
 * Fills the scene and window registries with one controller per id, so that later ShowScene and
 * ShowWindow calls can find them. GameMain.Start calls Init before it shows the loading window and
 * the start scene. Scenes are registered before windows, and every controller object is
 * constructed here at registration time rather than when it is first shown.
 */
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
    public class RegisterManager
    {
        public RegisterManager()
        {

        }

        /// <summary>
        /// Created once by the static initializer; Init does the actual work.
        /// </summary>
        private static readonly RegisterManager _instance = new RegisterManager();
        public static RegisterManager Instance{get{return _instance;}}

        /// <summary>
        /// Init registers every scene and window in a single pass; it does not check whether an id
        /// was already registered.
        /// </summary>
        public void Init()
        {
            RegisterScene();
            RegisterWindow();
        }

        private void RegisterScene()
        {
            // StartSceneID maps to MainSceneController, the scene that GameMain.Start shows first.
            ScenesManager.Instance.RegisterScene(SceneID.StartSceneID, new MainSceneController());
            // The unlimit and limit scene ids each get their own controller type.
            ScenesManager.Instance.RegisterScene(SceneID.UnLimitSceneID, new UnLimitSceneController());
            ScenesManager.Instance.RegisterScene(SceneID.LimitSceneID, new LimitSceneController());
        }

        private void RegisterWindow()
        {
            // GameMain.Start opens LOADDING_WINDOW first, so it must be registered.
            WindowsManager.Instance.RegisterWindow(WindowsType.LOADDING_WINDOW, new LoadWndController());
            // Window ids are paired one-to-one with controller instances; each id below receives a
            // new controller object.
            WindowsManager.Instance.RegisterWindow(WindowsType.HOME_WINDOW, new HomeWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.ROLE_UPGRADE_WINDOW, new RoleUpgradeWindowController());
            // The game start, stop and resurgence windows are registered together here.
            WindowsManager.Instance.RegisterWindow(WindowsType.GAME_START_WINDOW, new GameStartWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.GAME_STOP_WINDOW, new GameStopWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.RESURGENCE_WINDOW, new ResurgenceWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.VIP_WINDOW, new VipWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.STAGE_SHOP_WINDOW, new StageShopWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.DIAMOND_SHOP_WINDOW, new DiamondShopWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.UNLIMIT_WINDOW, new UnLimitWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.LIMIT_WINDOW, new LimitWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.PASSREWARD_WINDOW, new PassRewardWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.LOTTERY_REAR_WINDOW, new LotteryRearWindowController());
            // GAME_INTRO_WINDOW uses GameIntroController, whose name has no Window suffix.
            WindowsManager.Instance.RegisterWindow(WindowsType.GAME_INTRO_WINDOW, new GameIntroController());
            // The controller class name DaliySignWindowController is used exactly as it is
            // spelled.
            WindowsManager.Instance.RegisterWindow(WindowsType.DAILY_SIGN_WINDOW, new DaliySignWindowController());
            // The NOVICE_GUIDE id has no _WINDOW suffix but is registered the same way as the
            // others.
            WindowsManager.Instance.RegisterWindow(WindowsType.NOVICE_GUIDE, new NoviceGuideController());
            WindowsManager.Instance.RegisterWindow(WindowsType.TASK_WINDOW, new TaskWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.START_GAME_WINDOW, new StartGameWndController());
            WindowsManager.Instance.RegisterWindow(WindowsType.ENERGY_WINDOW, new EnergyWndController());
            // EXIT_WINDOW is the window that GameMain.Update opens on Escape when
            // GiftManager.ShowExit returns true.
            WindowsManager.Instance.RegisterWindow(WindowsType.EXIT_WINDOW, new ExitWndController());
            // The LB_ ids, together with PAY_LOAD_WINDOW, each map to their own controller class.
            WindowsManager.Instance.RegisterWindow(WindowsType.LB_JS_WINDOW, new LBJSWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.LB_GGHH_WINDOW, new LBGGHHWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.LB_GGJP_WINDOW, new LBGGJPWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.LB_XS_WINDOW, new LBXSWindowController());
            // PAY_LOAD_WINDOW uses LoadingController, a different class from the LoadWndController
            // registered for LOADDING_WINDOW.
            WindowsManager.Instance.RegisterWindow(WindowsType.PAY_LOAD_WINDOW, new LoadingController());
            WindowsManager.Instance.RegisterWindow(WindowsType.LB_ROLE_WINDOW, new LBRoleWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.UPGRADE_PAY_WINDOW,new UpgradePayWindowController());
            // The three CHECKPOINT_MAP ids (success, fail, target) each map to a separate
            // controller.
            WindowsManager.Instance.RegisterWindow(WindowsType.CHECKPOINT_MAP_SUCCESS, new MapsuccessWndController());
            WindowsManager.Instance.RegisterWindow(WindowsType.CHECKPOINT_MAP_FAIL, new MapfailWndController());
            WindowsManager.Instance.RegisterWindow(WindowsType.CHECKPOINT_MAP_TARGET, new MaptargetWndController());
            WindowsManager.Instance.RegisterWindow(WindowsType.COUNT_DOWN_WINDOW, new CountDownWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.LB_FREE0_WINDOW, new LBFree0WindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.LB_FREE1_WINDOW, new LBFree1WindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.LB_JINBI_WINDOW, new LBJinBiWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.LB_ZUANSHI_WINDOW, new LBZuanShiWindowController());
            WindowsManager.Instance.RegisterWindow(WindowsType.PASS_CHECKPOINT_WINDOW, new PassCheckPointWndController());
            // ACTIVITY_WINDOW is the last registration and uses ActivityController.
            WindowsManager.Instance.RegisterWindow(WindowsType.ACTIVITY_WINDOW, new ActivityController());
        }
    }
}
