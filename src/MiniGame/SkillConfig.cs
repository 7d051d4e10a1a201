/*
 * Loads the skill table from skill.txt into an int-keyed dictionary and returns one skill by its
 * key. The single instance is built by a static field initializer, so loading happens when the
 * class is first touched.
 */
using System.Collections.Generic;
using System.IO;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame {
    public class SkillConfig {
        public SkillConfig() {
            using(Stream ms = ConfigLoadManager.Instance.LoadFileToStream("skill.txt")) {
                _skills = Serializer.Deserialize<Dictionary<int, SkillVO>>(ms);
                ms.Close();
                ms.Dispose();
            }
        }

        private static SkillConfig _instance = new SkillConfig();

        /// <summary>
        /// 静态实例单例模式
        /// </summary>
        public static SkillConfig Instance {
            get { return _instance; }
        }

        Dictionary<int, SkillVO> _skills;

        public SkillVO GetSkillById(int id) {
            // A key that is not present gives null, so callers must check before using the result.
            if (_skills.ContainsKey(id)) {
                return _skills[id];
            }

            return null;
        }
    }
}
