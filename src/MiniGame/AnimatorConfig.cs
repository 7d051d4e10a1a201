using System.Collections.Generic;
using MiniGame.VO;
using MiniGame.FrameWork;
using ProtoBuf;
namespace MiniGame
{
    /// <summary>
    /// Animator table read from animator.txt once, when the static instance is created on first use
    /// of the class.
    /// </summary>
    public class AnimatorConfig
    {
        private Dictionary<int, AnimatorVO> dict;

        private static AnimatorConfig _instance = new AnimatorConfig();

        public static AnimatorConfig Instance
        {
            get { return _instance; }
        }

       public AnimatorConfig()
        {
            //读取配置文件
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("animator.txt"))
            {
                dict = Serializer.Deserialize<Dictionary<int, AnimatorVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// Returns null for an id that is not in the table.
        /// </summary>
        public AnimatorVO GetAnimatorById(int id)
        {
            if (dict.ContainsKey(id))
            {
                return dict[id];
            }

            return null;
        }
    }
}
