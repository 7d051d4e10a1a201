/*
 * Loads the item table from sitems.txt into a dictionary keyed by string and returns a row by that
 * key. The instance comes from a static field initializer, so the file is read when the class is
 * first used.
 */
using System.Collections.Generic;
using System.IO;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame {
    public class SItemsConfig {
        public SItemsConfig() {
            using(Stream ms = ConfigLoadManager.Instance.LoadFileToStream("sitems.txt")) {
                _dict = Serializer.Deserialize<Dictionary<string, SItemVO>>(ms);
                ms.Close();
                ms.Dispose();
            }
        }

        private static SItemsConfig _instance = new SItemsConfig();

        /// <summary>
        /// 静态实例单例模式
        /// </summary>
        public static SItemsConfig Instance {
            get { return _instance; }
        }

        Dictionary<string, SItemVO> _dict;

        public SItemVO GetSitemByT_ST(string t_st) {
            // Keys are compared with the dictionary's default string comparison, which is
            // case-sensitive; a null key makes ContainsKey throw.
            if (_dict.ContainsKey(t_st)) {
                return _dict[t_st];
            }

            return null;
        }
    }
}
