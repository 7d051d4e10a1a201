using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.DataBase.Common;
using Assets.Script.DataBase.VO;
using Assets.Script.Game.Config;
using Assets.Script.Game.VO.Task;
using MiniGame.Core;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.FrameWork
{
    public static class ComUtils
    {
        #region 任务
        // Task records (DBTask.txt), as the task windows read them back:
        // - target task (DBTaskVO.type TaskEnum.Target): one record per task type id (taskId);
        //   progress is the count, e.g. "12"; targetId lists the target task ids (TaskVo.id)
        //   already claimed, "3,7".
        // - score task (DBTaskVO.type TaskEnum.Score): one record per score task (taskId =
        //   TaskVo.id); progress has one "typeId,count" group per group of the task's types, in
        //   the same order, "3,12#0,0#5,800"; a group not yet counted is "0,0". isReceive marks
        //   the task done, and the current score task is the one of lowest coeff not done.

        /// <summary>
        /// 目标任务: counts value on the record of task type id type; isMax keeps the larger of
        /// the stored count and value, otherwise value is added.
        /// </summary>
        public static void SetTargetTask(int type, int value, bool isMax = false)
        {
            DBTaskVO dbTaskVo = DBTaskManager.Instance.GetByIdDbTaskVo(TaskEnum.Target, type);
            if (dbTaskVo == null)
            {
                dbTaskVo = new DBTaskVO { type = TaskEnum.Target, taskId = type };
            }
            int count = 0;
            if (!string.IsNullOrEmpty(dbTaskVo.progress))
            {
                int.TryParse(dbTaskVo.progress, out count);
            }
            count = isMax ? (value > count ? value : count) : count + value;
            dbTaskVo.progress = count.ToString();
            DBTaskManager.Instance.SetTaskVo(dbTaskVo);
            if (CheckTask != null)
            {
                CheckTask(TaskEnum.Target, type);
            }
        }

        /// <summary>
        /// 成就任务: counts value on each group of the current score task whose type id is type;
        /// isMax keeps the larger of the stored count and value, otherwise value is added. A type
        /// the current task does not ask for is not counted.
        /// </summary>
        public static void SetScoreTask(int type, int value, bool isMax = false)
        {
            TaskVo taskVo = GetScoreTask();
            if (taskVo == null || string.IsNullOrEmpty(taskVo.types))
            {
                return;
            }
            int[][] types = ParseGroups(taskVo.types);
            if (!types.Any(x => x[0] == type))
            {
                return;
            }
            DBTaskVO dbTaskVo = DBTaskManager.Instance.GetByIdDbTaskVo(TaskEnum.Score, taskVo.id);
            if (dbTaskVo == null)
            {
                dbTaskVo = new DBTaskVO { type = TaskEnum.Score, taskId = taskVo.id };
            }
            int[][] progress = ScoreProgress(dbTaskVo, types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                if (types[i][0] != type)
                {
                    continue;
                }
                int count = progress[i][0] == type ? progress[i][1] : 0;
                count = isMax ? (value > count ? value : count) : count + value;
                progress[i] = new[] { type, count };
            }
            dbTaskVo.progress = string.Join("#", progress.Select(x => x[0] + "," + x[1]).ToArray());
            DBTaskManager.Instance.SetTaskVo(dbTaskVo);
            if (CheckTask != null)
            {
                CheckTask(TaskEnum.Score, type);
            }
        }

        /// <summary>
        /// The current score task: the one of lowest coeff whose record is not done; null when
        /// every score task is done (or there is none).
        /// </summary>
        public static TaskVo GetScoreTask()
        {
            TaskVo[] taskVos = TaskConfig.Instance.GetByTypeTaskVos(TaskEnum.Score);
            if (taskVos == null)
            {
                return null;
            }
            return taskVos.OrderBy(x => x.coeff).FirstOrDefault(x =>
            {
                DBTaskVO dbTaskVo = DBTaskManager.Instance.GetByIdDbTaskVo(TaskEnum.Score, x.id);
                return dbTaskVo == null || !dbTaskVo.isReceive;
            });
        }

        /// <summary>
        /// Marks the current score task done when every group is: its count reached the target,
        /// or, for type ids 14 and 15 (a level cleared), it was counted at all. The next call of
        /// GetScoreTask then gives the next task.
        /// </summary>
        public static void CheckSuccessScoreTask()
        {
            TaskVo taskVo = GetScoreTask();
            if (taskVo == null || string.IsNullOrEmpty(taskVo.types))
            {
                return;
            }
            DBTaskVO dbTaskVo = DBTaskManager.Instance.GetByIdDbTaskVo(TaskEnum.Score, taskVo.id);
            if (dbTaskVo == null || string.IsNullOrEmpty(dbTaskVo.progress))
            {
                return;
            }
            int[][] types = ParseGroups(taskVo.types);
            int[][] progress = ScoreProgress(dbTaskVo, types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                bool done = progress[i][1] >= types[i][1]
                    || (progress[i][0] == types[i][0] && (types[i][0] == 14 || types[i][0] == 15));
                if (!done)
                {
                    return;
                }
            }
            dbTaskVo.isReceive = true;
            DBTaskManager.Instance.SetTaskVo(dbTaskVo);
        }

        /// <summary>
        /// The target tasks (task.txt type TaskEnum.Target) not yet claimed; null when the table
        /// has none.
        /// </summary>
        public static TaskVo[] GetUndoneTargeTask()
        {
            TaskVo[] taskVos = TaskConfig.Instance.GetByTypeTaskVos(TaskEnum.Target);
            if (taskVos == null)
            {
                return null;
            }
            List<int> claimed = new List<int>();
            DBTaskVO[] dbTaskVos = DBTaskManager.Instance.GetAllDbTaskVos;
            if (dbTaskVos != null)
            {
                foreach (DBTaskVO dbTaskVo in dbTaskVos.Where(x => x.type == TaskEnum.Target && !string.IsNullOrEmpty(x.targetId)))
                {
                    claimed.AddRange(dbTaskVo.targetId.Split(',').Select(x => int.Parse(x)));
                }
            }
            return taskVos.Where(x => !claimed.Contains(x.id)).ToArray();
        }

        /// <summary>
        /// "a,b,c#d,e,f" as [[a,b,c],[d,e,f]].
        /// </summary>
        private static int[][] ParseGroups(string text)
        {
            return text.Split('#').Select(x => x.Split(',').Select(o => int.Parse(o)).ToArray()).ToArray();
        }

        /// <summary>
        /// The "typeId,count" groups of a score record, one for each of the task's length groups;
        /// a record of another shape starts again from "0,0" groups.
        /// </summary>
        private static int[][] ScoreProgress(DBTaskVO dbTaskVo, int length)
        {
            int[][] progress = null;
            if (!string.IsNullOrEmpty(dbTaskVo.progress))
            {
                progress = ParseGroups(dbTaskVo.progress);
            }
            if (progress == null || progress.Length != length || progress.Any(x => x.Length < 2))
            {
                progress = new int[length][];
                for (int i = 0; i < length; i++)
                {
                    progress[i] = new[] { 0, 0 };
                }
            }
            return progress.Select(x => new[] { x[0], x[1] }).ToArray();
        }
        #endregion

        #region 界面
        // Hooks a window sets for others to call; null while that window is not set up.

        /// <summary>
        /// HomeWindowView: catches up the stamina restored while away (GameMain on resume).
        /// </summary>
        public static Action CheckEnergyTimer;

        /// <summary>
        /// GameStartWindowView: refreshes the skill slots.
        /// </summary>
        public static Action CheckSkill;

        /// <summary>
        /// GameStartWindowView: shows a finished task (task type, task type id); called by
        /// SetScoreTask and SetTargetTask after each count.
        /// </summary>
        public static Action<int, int> CheckTask;

        /// <summary>
        /// HomeWindowView: shows the player's coins, diamonds and stamina again.
        /// </summary>
        public static Action FlushHomeWndData;

        /// <summary>
        /// HomeWindowView: hides (true) or shows again (false) the home buttons.
        /// </summary>
        public static Action<bool> IsHideAllButton;

        // State of the run shared between the windows.
        public static bool IsDie;
        public static bool IsGameStop;
        public static bool IsMoreUpgrade;
        public static bool IsPushRoleBuy;
        public static bool IsPushRoleUpgrade;
        public static bool IsPushVip;
        public static bool IsResurgence;
        public static int UseSkillCount;

        /// <summary>
        /// Adds to list, for each of names in turn, the child of parent of that name at any depth,
        /// inactive ones included: the shallowest one, and of those the first in order. So list[i]
        /// is names[i] when every name is found; a name not found adds nothing.
        /// </summary>
        public static void GetTransformInChild(this Transform parent, string[] names, List<Transform> list)
        {
            for (int i = 0; i < names.Length; i++)
            {
                Transform found = FindInChild(parent, names[i]);
                if (found != null)
                {
                    list.Add(found);
                }
            }
        }

        private static Transform FindInChild(Transform parent, string name)
        {
            List<Transform> level = new List<Transform> { parent };
            while (level.Count > 0)
            {
                List<Transform> next = new List<Transform>();
                for (int i = 0; i < level.Count; i++)
                {
                    for (int j = 0; j < level[i].childCount; j++)
                    {
                        Transform child = level[i].GetChild(j);
                        if (child.name == name)
                        {
                            return child;
                        }
                        next.Add(child);
                    }
                }
                level = next;
            }
            return null;
        }

        /// <summary>
        /// Shows text in a message panel (the HUD prefab MessagePanel) over parent; the panel's
        /// own script moves it up and removes it after a second.
        /// </summary>
        public static void Tips(Transform parent, string text)
        {
            GameObject tip = PoolManager.Instance.GetHUDPrefab("MessagePanel");
            tip.name = "MessagePanel";
            tip.transform.SetParent(parent, false);
            tip.GetComponentInChildren<Text>().text = text;
        }
        #endregion
    }
}
