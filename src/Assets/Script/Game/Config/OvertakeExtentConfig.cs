/*
 * Loads the overtake-extent table from overtakeextent.txt as a protobuf-serialized dictionary
 * keyed by int and exposes its rows as an array. The single instance is built on the first read of
 * Instance, so the file is read at that moment and is not read again afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Script.Game.VO.Fb;
using MiniGame.FrameWork;
using ProtoBuf;

namespace Assets.Script.Game.Config
{
    /// <summary>
    /// 赶超程度数值表
    /// </summary>
    public class OvertakeExtentConfig
    {
        private static OvertakeExtentConfig _instance;

        private readonly Dictionary<int, OvertakeExtentVo> _overtakeExtentVos;

        private OvertakeExtentConfig()
        {
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream("overtakeextent.txt"))
            {
                _overtakeExtentVos = Serializer.Deserialize<Dictionary<int, OvertakeExtentVo>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// 单例模式
        /// </summary>
        public static OvertakeExtentConfig Instance
        {
            // The first access runs the private constructor and stores the result; every later
            // access returns that stored object.
            get { return _instance ?? (_instance = new OvertakeExtentConfig()); }
        }

        public OvertakeExtentVo[] GetOvertakeExtentVos
        {
            get
            {
                // Returns null, not an empty array, when the table is missing or has no rows;
                // otherwise each call builds a new array in dictionary enumeration order, not key
                // order.
                return _overtakeExtentVos != null && _overtakeExtentVos.Any() ? _overtakeExtentVos.Values.ToArray() : null;
            }
        }
    }
}
