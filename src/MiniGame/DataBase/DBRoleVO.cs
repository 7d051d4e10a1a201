/*
 * Protobuf role record stored by DBRoleManager under its id; level and life default to 1.
 */
using ProtoBuf;

namespace MiniGame.DataBase
{
    /// <summary>
    /// 角色VO
    /// </summary>
    [ProtoContract]
    public class DBRoleVO
    {
        [ProtoMember(1)]
        public int id = 0;
        [ProtoMember(2)]
        public int level = 1;
        [ProtoMember(3)]
        public int life = 1;
    }
}
