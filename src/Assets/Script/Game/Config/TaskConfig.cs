/*
 * Loads the task table from task.txt into an int-keyed dictionary and offers lookups by id, by
 * type and for all rows. The instance is created on the first read of Instance. Every query scans
 * the row values rather than using the dictionary key, and an absent or empty table makes each one
 * return null.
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
    /// 任务配置类
    /// </summary>
    public class TaskConfig
    {
        private static TaskConfig _instance;
        /// <summary>
        /// Task配置
        /// </summary>
        private readonly Dictionary<int, TaskVo> _taskVos;

        private TaskConfig()
        {
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream("task.txt"))
            {
                // The dictionary keys are not used by any lookup below; only the fields on each
                // row are matched.
                _taskVos = Serializer.Deserialize<Dictionary<int, TaskVo>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// 单例模式
        /// </summary>
        public static TaskConfig Instance
        {
            get { return _instance ?? (_instance = new TaskConfig()); }
        }

        /// <summary>
        /// 根据id获取任务配置
        /// </summary>
        public TaskVo GetByIdTaskVos(int id)
        {
            // Matches the row's id field, so the first row in enumeration order with that id is
            // returned, or null if none matches.
            return _taskVos != null && _taskVos.Any() ? _taskVos.Values.FirstOrDefault(x => x.id == id) :
                null;
        }

        public TaskVo[] GetByTypeTaskVos(int type)
        {
            // When the table has rows but none has this type, the result is an empty array, not
            // null; null only means there is no table.
            return _taskVos != null && _taskVos.Any() ? _taskVos.Values.Where(x => x.type == type).ToArray() :
                 null;
        }

        public TaskVo[] GetAllTaskVos
        {
            get {
                // Builds a new array on every read, so callers that read this property often
                // allocate each time.
                return _taskVos != null && _taskVos.Any() ? _taskVos.Values.ToArray() :
                    null;
            }
        }
    }
}
