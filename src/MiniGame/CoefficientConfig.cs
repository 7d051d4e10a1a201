using System.Collections.Generic;
using MiniGame.FrameWork;
using ProtoBuf;
namespace MiniGame
{
     /// <summary>
     /// Coefficient table keyed by string, loaded from coefficient.txt on first use of the class.
     /// </summary>
     public class CoefficientConfig
    {
        //系数表
         private Dictionary<string, float> dict;

        private static CoefficientConfig _instance = new CoefficientConfig();

        public static CoefficientConfig Instance
        {
            get { return _instance; }
        }

       public CoefficientConfig()
        {
            //读取配置文件
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("coefficient.txt"))
            {
                dict = Serializer.Deserialize<Dictionary<string, float>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// A missing key yields 0, so a caller that multiplies by the result gets zero instead of
        /// an error.
        /// </summary>
        public float GetValueByKey(string key)
        {
            if (dict.ContainsKey(key))
            {
                return dict[key];
            }

            return 0F;
        }
    }
}
