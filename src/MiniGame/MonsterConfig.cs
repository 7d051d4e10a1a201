/*
 * Loads the monster table from monster.txt into an int-keyed dictionary and returns a monster row
 * by its dictionary key. The single instance is created by a static field initializer, so loading
 * happens when the class is first used.
 */
using System.Collections.Generic;
using System.IO;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame {
    public class MonsterConfig {
        /// <summary>
        /// A public constructor means a direct new call reads and deserializes the file again into
        /// an independent copy.
        /// </summary>
        public MonsterConfig() {
            using(Stream ms = ConfigLoadManager.Instance.LoadFileToStream("monster.txt")) {
                dict = Serializer.Deserialize<Dictionary<int, MonsterVO>>(ms);
                ms.Close();
                ms.Dispose();
            }
        }

        private static MonsterConfig _instance = new MonsterConfig();

        /// <summary>
        /// 静态实例单例模式
        /// </summary>
        public static MonsterConfig Instance {
            get { return _instance; }
        }

        Dictionary<int, MonsterVO> dict;

        public MonsterVO GetMonsterVOById(int monsterid) {
            // Looks up by dictionary key, not by a field on the row; an unknown id yields null.
            if (dict.ContainsKey(monsterid)) {
                return dict[monsterid];
            }

            return null;
        }
    }
}
