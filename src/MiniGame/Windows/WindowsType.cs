/*
 * Integer ids, one per window, used as each controller's type and passed to WindowsManager to show
 * or hide windows. For example, VIP_WINDOW is what VipWindowController reports, COUNT_DOWN_WINDOW
 * is hidden by CountdownBehaviour, and PAY_LOAD_WINDOW is opened before a real payment and closed
 * by the payment callbacks. The values run one after another from 10000 to 10036 and must stay
 * unique, because a repeated value would make two windows indistinguishable.
 */
namespace MiniGame.Windows
{
    /// <summary>
    /// Holds only constants, so a new window takes the next unused value, 10037.
    /// </summary>
    public class WindowsType
    {
        //加载界面
        public const int LOADDING_WINDOW = 10000;
        //主界面
        public const int HOME_WINDOW = 10001;
        //角色升级
        public const int ROLE_UPGRADE_WINDOW = 10002;
        //游戏介绍
        public const int GAME_INTRO_WINDOW = 10003;
        //游戏开始等待
        public const int GAME_START_WINDOW = 10004;
        //游戏暂停
        public const int GAME_STOP_WINDOW = 10005;
        //游戏复活
        public const int RESURGENCE_WINDOW = 10006;
        //中生有效
        public const int VIP_WINDOW = 10007;
        //阶段商店
        public const int STAGE_SHOP_WINDOW = 10008;
        //钻石商店
        public const int DIAMOND_SHOP_WINDOW = 10009;
        //无尽界面
        public const int UNLIMIT_WINDOW = 10010;
        //阶梯奖励
        public const int PASSREWARD_WINDOW = 10011;
        //抽取转盘
        public const int LOTTERY_REAR_WINDOW = 10012;
        //退出游戏
        public const int EXIT_WINDOW = 10013;
        //每日签到
        public const int DAILY_SIGN_WINDOW = 10014;
        //新手引导
        public const int NOVICE_GUIDE = 10015;
        //每日任务
        public const int TASK_WINDOW = 10016;
        //开始闯关
        public const int START_GAME_WINDOW = 10017;
        //体力
        public const int ENERGY_WINDOW = 10018;
        //疯狂金猪
        public const int LB_JS_WINDOW = 10019;
        //超值相送
        public const int LB_XS_WINDOW = 10020;
        //超高豪华
        public const int LB_GGHH_WINDOW = 10021;
        //超高精品
        public const int LB_GGJP_WINDOW = 10022;
        //支付载入
        public const int PAY_LOAD_WINDOW = 10023;
        //购买限时礼包
        public const int LIMIT_WINDOW = 10024;
        //角色礼包
        public const int LB_ROLE_WINDOW=10025;
        //升级支付礼包
        public const int UPGRADE_PAY_WINDOW = 10026;
        //矩阵小游戏+ 挑战失败
        public const int CHECKPOINT_MAP_FAIL = 10027;
        //矩阵小游戏+ 挑战成功
        public const int CHECKPOINT_MAP_SUCCESS = 10028;
        //矩阵小游戏+目标打印
        public const int CHECKPOINT_MAP_TARGET=10029;
        //游戏开始倒计时
        public const int COUNT_DOWN_WINDOW=10030;
        //免费拿署金币
        public const int LB_FREE0_WINDOW = 10031;
        //免费拿美咸钻石
        public const int LB_FREE1_WINDOW = 10032;
        //金币礼包
        public const int LB_JINBI_WINDOW = 10033;
        //钻石礼包
        public const int LB_ZUANSHI_WINDOW = 10034;
        //通过关卡
        public const int PASS_CHECKPOINT_WINDOW = 10035;
        //活动界面
        public const int ACTIVITY_WINDOW = 10036;
    }
}
