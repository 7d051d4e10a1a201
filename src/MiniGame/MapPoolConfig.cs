/*
 * Loads the map pool table from mappool.txt into an int-keyed dictionary and returns one entry by
 * its key. The instance comes from a static field initializer, so the file is read when the class
 * is first used.
 */
using System.Collections.Generic;
using System.IO;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;
/**地图配置文件 **/
namespace MiniGame {
    public class MapPoolConfig {
        public MapPoolConfig() {
            using(Stream ms = ConfigLoadManager.Instance.LoadFileToStream("mappool.txt")) {
                dict = Serializer.Deserialize<Dictionary<int, MPoolVO>>(ms);
                ms.Close();
                ms.Dispose();
            }
        }

        /// <summary>
        /// Built eagerly, unlike the lazily created Game.Config tables.
        /// </summary>
        private static MapPoolConfig _instance = new MapPoolConfig();

        /// <summary>
        /// 静态实例单例模式
        /// </summary>
        public static MapPoolConfig Instance {
            get { return _instance; }
        }

        Dictionary<int, MPoolVO> dict;

        public MPoolVO GetScreenById(int id) {
            // A key that is not present returns null; a present key whose stored value is null
            // also returns null.
            if (dict.ContainsKey(id)) {
                return dict[id];
            }

            return null;
        }
    }
}
