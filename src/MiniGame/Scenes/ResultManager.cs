namespace MiniGame.Scenes
{
    /// <summary>
    /// 一局跑酷的结果: 得分, 金币, 杀怪, 距离, 速度, 生命, 以及开局选择的角色, 关卡和模式.
    /// The run's values are written while it runs (the scene: distance and speed; the player:
    /// life and coins; the monsters: kills) and read by the HUD and the result windows.
    /// </summary>
    public class ResultManager
    {
        private static readonly ResultManager _instance = new ResultManager();
        public static ResultManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 模式: 1 无尽模式, 2 闯关模式 (LimitSceneView).
        /// </summary>
        public int model;
        /// <summary>
        /// 闯关模式的关卡地图id (maplimit.txt).
        /// </summary>
        public int mapid;
        /// <summary>
        /// 出战角色id.
        /// </summary>
        public int roleid;
        /// <summary>
        /// 剩余生命.
        /// </summary>
        public int life;
        /// <summary>
        /// 杀怪数量.
        /// </summary>
        public int kill;
        /// <summary>
        /// 杀怪得分.
        /// </summary>
        public int killScore;
        /// <summary>
        /// 跑过的距离(米).
        /// </summary>
        public float extent;
        /// <summary>
        /// 闯关模式的总距离.
        /// </summary>
        public int allExtent;
        /// <summary>
        /// 跑道速度: 60帧下每帧前进的距离.
        /// </summary>
        public float speed;
        /// <summary>
        /// 本局拾取的金币.
        /// </summary>
        public int bcoins;
        /// <summary>
        /// 本局已复活次数(决定复活价格).
        /// </summary>
        public int Resurgence;
        /// <summary>
        /// 预设的距离奖励 {goodsid, count}; 发放一次后置空.
        /// </summary>
        public int[] GoodsIds;

        public ResultManager()
        {
            // The home screen opens on the first role of the table without choosing it, so that
            // role is the one played until another is chosen.
            InitRoleId();
            ReStart();
        }

        /// <summary>
        /// 本局得分: 每米1分加杀怪得分.
        /// </summary>
        public int bscore
        {
            get { return (int)extent + killScore; }
        }

        /// <summary>
        /// 得分加成: 角色等级和任务称号的加成部分.
        /// </summary>
        public int mscore
        {
            get { return (int)(bscore * RLPlusManager.Instance.scorePlus); }
        }

        /// <summary>
        /// 总得分(含加成).
        /// </summary>
        public int tscore
        {
            get { return bscore + mscore; }
        }

        /// <summary>
        /// 金币加成: 角色等级的加成部分.
        /// </summary>
        public int mcoins
        {
            get { return (int)(bcoins * RLPlusManager.Instance.coinPlus); }
        }

        /// <summary>
        /// 总金币(含加成).
        /// </summary>
        public int tcoins
        {
            get { return bcoins + mcoins; }
        }

        /// <summary>
        /// 重新开始一局: 清零本局的距离, 得分, 金币, 杀怪和复活次数, 速度回到起始速度. Life,
        /// the role, the map, the mode and a preset reward stay: the player sets life itself.
        /// </summary>
        public void ReStart()
        {
            kill = 0;
            killScore = 0;
            extent = 0;
            bcoins = 0;
            Resurgence = 0;
            speed = CoefficientConfig.Instance.GetValueByKey("speed");
        }

        private void InitRoleId()
        {
            MiniGame.VO.RoleInfoVO[] vos = RoleInfoConfig.Instance.GetRoleInfo();
            if (vos != null && vos.Length > 0)
            {
                roleid = vos[0].id;
            }
        }
    }
}
