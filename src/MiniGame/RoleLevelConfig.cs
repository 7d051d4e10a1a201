/*
 * Loads the role level table from rolelevel.txt, keyed by int, and records the highest level at
 * load time. The instance comes from a static field initializer, so loading happens when the class
 * is first used, and lookups by key afterwards read only the dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame {
    public class RoleLevelConfig {
        public RoleLevelConfig() {
            using(Stream ms = ConfigLoadManager.Instance.LoadFileToStream("rolelevel.txt")) {
                _dict = Serializer.Deserialize<Dictionary<int, RoleLevelVO>>(ms);
                ms.Close();
                ms.Dispose();
                // Takes the largest level field among all rows; with levels 1 to 60 this stores
                // 60. An empty table makes First throw during the static initializer, so the type
                // cannot be used at all.
                _totleLevel = _dict.Values.OrderByDescending(x => x.level).First().level;
            }
        }

        private static RoleLevelConfig _instance = new RoleLevelConfig();

        /// <summary>
        /// 静态实例单例模式
        /// </summary>
        public static RoleLevelConfig Instance {
            get { return _instance; }
        }


        Dictionary<int, RoleLevelVO> _dict;
        int _totleLevel;

        public int totleLevel {
            get { return _totleLevel; }
        }

        public RoleLevelVO GetRoleLeveVO(int level) {
            // Lookup uses the dictionary key, whereas totleLevel comes from each row's level
            // field.
            if (_dict.ContainsKey(level)) {
                return _dict[level];
            }

            return null;
        }
    }
}
