/*
 * Seed record that DBCreateManager reads from DFCreate.txt. Its coins and chash are added to the
 * user's coins and cash, and its roles and goods are copied into their managers.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace MiniGame.DataBase
{
    /// <summary>
    /// 创建用户
    /// </summary>
    [ProtoContract]
    public class DFUserVO
    {
        [ProtoMember(1)]
        public int coins;
        [ProtoMember(2)]
        public int chash;
        [ProtoMember(3)]
        public List<DFRoleVO> roles;
        [ProtoMember(4)]
        public List<DFGoodsVO> goods;
    }
}
