namespace MiniGame.Scenes
{
    /// <summary>
    /// Type values match MonsterVO.type; behaviour checks use 3 for calling a helper and 4 for
    /// dropping coins.
    /// </summary>
    public class MonsterType
    {
        /// <summary>
        /// 2D怪物1（追逐）
        /// </summary>
        public const int TYPE_1 = 1;
        /// <summary>
        /// 2D怪物2（横向运动）
        /// </summary>
        public const int TYPE_2 = 2;
        /// <summary>
        /// 呼叫小怪
        /// </summary>
        public const int TYPE_3 = 3;
        /// <summary>
        /// 掉落金币
        /// </summary>
        public const int TYPE_4 = 4;
        /// <summary>
        /// 随机生成的怪物子类型
        /// </summary>
        public const int SUB_TYPE_1 = 1;
        public const int SUB_TYPE_2 = 2;
        public const int SUB_TYPE_3 = 3;
        public const int SUB_TYPE_4 = 4;
    }
}
