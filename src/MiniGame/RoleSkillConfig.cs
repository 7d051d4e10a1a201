/*
 * Loads the role skill table from roleskill.txt into an int-keyed dictionary and returns a skill
 * row by key. The instance is created by a static field initializer, so the file is read when the
 * class is first used.
 */
using System.Collections.Generic;
using System.IO;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame {
    public class RoleSkillConfig {
        public RoleSkillConfig() {
            using(Stream ms = ConfigLoadManager.Instance.LoadFileToStream("roleskill.txt")) {
                _dict = Serializer.Deserialize<Dictionary<int, RoleSkillVO>>(ms);
                ms.Close();
                ms.Dispose();
            }
        }

        private static RoleSkillConfig _instance = new RoleSkillConfig();

        /// <summary>
        /// 静态实例单例模式
        /// </summary>
        public static RoleSkillConfig Instance {
            get { return _instance; }
        }

        Dictionary<int, RoleSkillVO> _dict;

        public RoleSkillVO GetRoleSkillById(int roleskillId) {
            // Looks up by dictionary key; an id that is not present returns null rather than
            // throwing.
            if (_dict.ContainsKey(roleskillId)) {
                return _dict[roleskillId];
            }

            return null;
        }
    }
}
