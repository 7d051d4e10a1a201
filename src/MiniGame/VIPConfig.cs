/*
 * Loads the VIP table from vip.txt into an int-keyed dictionary and returns the row for a given
 * key. The instance comes from a static field initializer, so the file is read when the class is
 * first used.
 */
using System.Collections.Generic;
using System.IO;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame {
    public class VIPConfig {
        public VIPConfig() {
            using(Stream ms = ConfigLoadManager.Instance.LoadFileToStream("vip.txt")) {
                _dict = Serializer.Deserialize<Dictionary<int, VipVO>>(ms);
                ms.Close();
                ms.Dispose();
            }
        }

        private static VIPConfig _instance = new VIPConfig();

        /// <summary>
        /// 静态实例单例模式
        /// </summary>
        public static VIPConfig Instance {
            get { return _instance; }
        }

        Dictionary<int, VipVO> _dict;

        public VipVO GetVipVO(int level) {
            // The level argument is matched against the dictionary key; a level with no entry
            // returns null.
            if (_dict.ContainsKey(level)) {
                return _dict[level];
            }

            return null;
        }
    }
}
