/*
 * Keeps the last duration given to each of four skill types for the item bar's cooldown.
 * PlayerState.AddBuff writes it through SetTime just before raising FightDelegate.RunSkillTime, so
 * readers see the new value.
 */
namespace MiniGame.Scenes
{
    /// <summary>
    /// 道具栏的冷却时间(秒): 道具生效时按技能类型(物品 subtype)记下它的持续时间, HUD 收到
    /// FightDelegate.RunSkillTime 后用它开始冷却.
    /// </summary>
    public class SkillTimeManager
    {
        private static readonly SkillTimeManager _instance = new SkillTimeManager();
        public static SkillTimeManager Instance
        {
            get { return _instance; }
        }

        //无敌
        public float skill1;
        //护盾
        public float skill2;
        //金币磁铁
        public float skill4;
        //清屏
        public float skill7;

        /// <summary>
        /// 记下一种技能的持续时间; 不在道具栏里的类型不记.
        /// </summary>
        public void SetTime(int type, float time)
        {
            // Other types, such as 0 or 6, leave every field unchanged.
            switch (type)
            {
                case 1:
                    skill1 = time;
                    break;
                case 2:
                    skill2 = time;
                    break;
                case 4:
                    skill4 = time;
                    break;
                case 7:
                    skill7 = time;
                    break;
            }
        }
    }
}
