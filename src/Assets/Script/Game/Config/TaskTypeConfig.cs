/*
 * Loads the task-type table from tasktype.txt into an int-keyed dictionary and finds a row by the
 * pair of type and task id. The instance is created lazily on the first read of Instance. The
 * lookup scans every row's fields and does not use the dictionary key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Script.Game.VO.Task;
using MiniGame.FrameWork;
using ProtoBuf;

namespace Assets.Script.Game.Config
{
    /// <summary>
    /// 任务类型配置表
    /// </summary>
    public class TaskTypeConfig
    {
        private static TaskTypeConfig _instance;
        /// <summary>
        /// 任务类型配置
        /// </summary>
        private readonly Dictionary<int, TaskTypeVo> _taskTypeVos;

        private TaskTypeConfig()
        {
           using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream("tasktype.txt"))
            {
                // Deserialization runs only once per instance, inside the first Instance access.
                _taskTypeVos = Serializer.Deserialize<Dictionary<int, TaskTypeVo>>(stream);
                 stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// 单例模式
        /// </summary>
        public static TaskTypeConfig Instance
        {
            get { return _instance ?? (_instance = new TaskTypeConfig()); }
        }

        /// <summary>
        /// 根据类型和任务id获取任务类型配置
        /// </summary>
        public TaskTypeVo GetByIdTaskTypeVo(int type , int taskId)
        {
            // Both fields must match; for example type 2 with taskId 7 skips a row with type 2 and
            // taskid 8. Duplicate pairs return the first in enumeration order, and no match gives
            // null.
            return _taskTypeVos != null && _taskTypeVos.Any() ? _taskTypeVos.Values.FirstOrDefault(x => x.type == type && x.taskid == taskId) :
                null;
        }
    }
}
