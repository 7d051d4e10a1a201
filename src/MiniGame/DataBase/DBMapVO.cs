using ProtoBuf;

namespace MiniGame.DataBase
{
    /// <summary>
    /// 挑战大区VO
    /// </summary>
    [ProtoContract]
    public class DBMapVO
    {
        /// <summary>
        /// 挑战大区ID
        /// </summary>
        [ProtoMember(1)]
        public int city = 1;
        /// <summary>
        /// 挑战点ID
        /// </summary>
        [ProtoMember(2)]
        public int point = 1;
        /// <summary>
        /// 星星数
        /// </summary>
        [ProtoMember(3)]
        public int star = 0;
    }
}
