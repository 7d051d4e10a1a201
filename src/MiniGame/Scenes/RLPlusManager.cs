using System.Linq;
using Assets.Script.DataBase.Common;
using Assets.Script.DataBase.VO;
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.Task;
using MiniGame.VO;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 角色加成: 出战角色的等级加成(rolelevel.txt: skill3 金币, askill 得分)和已领取任务的称号加成
    /// (roleskill.txt skill5), 开局时由主角设置, ResultManager 用来计算 mscore/mcoins.
    /// </summary>
    public class RLPlusManager
    {
        private static readonly RLPlusManager _instance = new RLPlusManager();
        public static RLPlusManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 得分加成比例: 0.2 即多得 20%.
        /// </summary>
        public float scorePlus;
        /// <summary>
        /// 金币加成比例.
        /// </summary>
        public float coinPlus;

        /// <summary>
        /// 设置出战角色和它的等级.
        /// </summary>
        public void SetLevel(RoleInfoVO vo, int level)
        {
            RoleLevelVO levelVO = RoleLevelConfig.Instance.GetRoleLeveVO(level);
            coinPlus = levelVO != null ? levelVO.skill3 : 0;
            scorePlus = levelVO != null ? levelVO.askill : 0;
            scorePlus += GetTaskPlus();
        }

        /// <summary>
        /// The bonus of the received task the HUD shows next to the score (the one with the highest
        /// task id): a multiplier of 1 or more ("x2" doubles the score, so it adds 1), or a title's
        /// fraction below 1 (0.05 adds 5%).
        /// </summary>
        private float GetTaskPlus()
        {
            DBTaskVO[] dbTaskVos = DBTaskManager.Instance.GetAllDbTaskVos;
            if (dbTaskVos == null)
            {
                return 0;
            }
            DBTaskVO taskVo = dbTaskVos.Where(x => x.isReceive).OrderByDescending(x => x.taskId).FirstOrDefault();
            if (taskVo == null)
            {
                return 0;
            }
            TaskVo taskConfigVo = TaskConfig.Instance.GetByIdTaskVos(taskVo.taskId);
            if (taskConfigVo == null || taskConfigVo.roleskillId <= 0)
            {
                return 0;
            }
            RoleSkillVO roleSkillVo = RoleSkillConfig.Instance.GetRoleSkillById(taskConfigVo.roleskillId);
            if (roleSkillVo == null || roleSkillVo.skill5 <= 0)
            {
                return 0;
            }
            return roleSkillVo.skill5 >= 1 ? roleSkillVo.skill5 - 1 : roleSkillVo.skill5;
        }
    }
}
