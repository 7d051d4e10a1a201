/*
 * Loads the prompt-extent table from PromptExtent.txt as a protobuf-serialized int-keyed
 * dictionary and hands out its rows as an array. The instance is created the first time Instance
 * is read, so loading happens then. Callers must handle a null result, because an absent or empty
 * table gives null rather than an empty array.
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
    /// 提示程度配置表
    /// </summary>
    public class PromptExtentconfig
    {
            private static PromptExtentconfig _instance;

            private readonly Dictionary<int, PromptExtentVo> _promptExtentVos;

            private PromptExtentconfig()
            {
                using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream("PromptExtent.txt"))
                {
                    // The result may be null if the stream holds no data, which the getter below
                    // checks for.
                    _promptExtentVos = Serializer.Deserialize<Dictionary<int, PromptExtentVo>>(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }

            /// <summary>
            /// 单例模式
            /// </summary>
            public static PromptExtentconfig Instance
            {
                // Lazy creation: the file is loaded only on first access, and the same object is
                // returned after that.
                get { return _instance ?? (_instance = new PromptExtentconfig()); }
            }

            public PromptExtentVo[] GetPromptExtentVos
            {
                get
                {
                    // Each call copies the values into a new array, in dictionary enumeration
                    // order rather than sorted by key.
                    return _promptExtentVos != null && _promptExtentVos.Values.Any() ? _promptExtentVos.Values.ToArray() : null;
                }
            }
    }
}
