/*
 * Protobuf record of one challenge point, kept by DBMapManager under its key; star starts at 1.
 */
using ProtoBuf;

namespace MiniGame.DataBase
{
    /// <summary>
    /// 挑战点VO
    /// </summary>
    [ProtoContract]
    public class DBMPointVO
    {
        [ProtoMember(1)]
        public string key = string.Empty;
        /// <summary>
        /// 挑战的星星数
        /// </summary>
        [ProtoMember(2)]
        public int star = 1;
    }
}
