using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 角色技能(roleskill.txt), keyed by id. skill5 is the score multiplier.
    /// </summary>
    [ProtoContract]
    public class RoleSkillVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public float skill5;
    }
}
