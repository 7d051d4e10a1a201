using System.Collections.Generic;
using ProtoBuf;

namespace MiniGame.VO
{
    /// <summary>
    /// 技能表(skill.txt), keyed by int.Parse(goods skillid + role id). type is the goods subtype it acts for;
    /// list holds the duration of each role level.
    /// </summary>
    [ProtoContract]
    public class SkillVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public string res;

        [ProtoMember(4)]
        public float results;

        [ProtoMember(5)]
        public List<LevelVO> list = new List<LevelVO>();

        /// <summary>
        /// The entry of this level; past the last level, the highest one below it; null without entries.
        /// </summary>
        public LevelVO GetLevelVO(int level)
        {
            if (list == null || list.Count == 0)
            {
                return null;
            }
            LevelVO vo = null;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].level == level)
                {
                    return list[i];
                }
                if (list[i].level < level && (vo == null || list[i].level > vo.level))
                {
                    vo = list[i];
                }
            }
            return vo ?? list[0];
        }
    }
}
