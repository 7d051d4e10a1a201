/*
 * Loads the payment point table once, when the static singleton is created, by deserializing
 * identifier.txt with protobuf-net into a dictionary with string keys.
 */
using MiniGame.FrameWork;
using System.Collections.Generic;

namespace SDK.Pay
{
    /// <summary>
    /// 计费点
    /// </summary>
    public class PayConfig
    {
        //计费点表字典
        private Dictionary<string, PayVO> _dict;

        private string _key = string.Empty;

        public PayConfig()
        {
            using (var stream = ConfigLoadManager.Instance.LoadFileToStream("identifier.txt"))
            {
                _dict = ProtoBuf.Serializer.Deserialize<Dictionary<string, PayVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        private static PayConfig _instance = new PayConfig();

        public static PayConfig Instance
        {
            get { return _instance; }
        }

        public PayVO GetPayVOById(int payid)
        {
            // Keys are "0_" followed by the pay id, so id 3 looks up "0_3". An id with no entry
            // returns null.
            _key = "0_" + payid;
            if (_dict.ContainsKey(_key))
            {
                return _dict[_key];
            }
            return null;
        }
    }
}
