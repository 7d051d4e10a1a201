using System.Collections.Generic;
using MiniGame.FrameWork;
using ProtoBuf;
namespace MiniGame
{
    /// <summary>
    /// Text table from language.txt, keyed by string and loaded on first use of the class.
    /// </summary>
    public class LanguageConfig
    {
        private Dictionary<string, string> dict;

        private static LanguageConfig _instance = new LanguageConfig();

        public static LanguageConfig Instance
        {
            get { return _instance; }
        }

       public LanguageConfig()
        {
            //读取配置文件
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("language.txt"))
            {
                dict = Serializer.Deserialize<Dictionary<string, string>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// An unknown key gives an empty string rather than null, so text shows blank instead of
        /// failing.
        /// </summary>
        public string GetValueByKey(string key)
        {
            if (dict.ContainsKey(key))
            {
                return dict[key];
            }

            return string.Empty;
        }
    }
}
