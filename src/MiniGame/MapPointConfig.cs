/*
 * Loads the list of map points from mappoint.txt as a protobuf-serialized list and exposes it
 * directly. The instance is created by a static field initializer, so the file is read when the
 * class is first used.
 */
using System.Collections.Generic;
using System.IO;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;
using UnityEngine;

namespace MiniGame {
    public class MapPointConfig {
        /// <summary>
        /// The constructor is public, so calling it directly reads and deserializes the file again
        /// into a separate object.
        /// </summary>
        public MapPointConfig() {
            using(Stream ms = ConfigLoadManager.Instance.LoadFileToStream("mappoint.txt")) {
                _list = Serializer.Deserialize<List<CityVO>>(ms);
                ms.Close();
                ms.Dispose();
            }
        }

        private static MapPointConfig _instance = new MapPointConfig();

        /// <summary>
        /// 静态实例单例模式
        /// </summary>
        public static MapPointConfig Instance {
            get { return _instance; }
        }

        private List<CityVO> _list;

        public List<CityVO> cityList {
            // Returns the stored list itself, so any change a caller makes to it is seen by every
            // other user of the instance.
            get { return _list; }
        }
    }
}
