/*
 * Seed role entry that DBCreateManager copies field by field into a DBRoleVO, with roleid becoming
 * id.
 */
using ProtoBuf;

namespace MiniGame.DataBase
{
    /// <summary>
    /// 创建角色
    /// </summary>
    [ProtoContract]
    public class DFRoleVO
    {
        [ProtoMember(1)]
        public int roleid;
        [ProtoMember(2)]
        public int level;
        [ProtoMember(3)]
        public int life;
    }
}
