using MiniGame.Core;
using MiniGame.VO;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 物品和任务类型的对应: 跑酷中使用一个道具, 推进"使用道具"的成就任务和目标任务.
    /// </summary>
    public static class GoodsIds
    {
        //成就任务类型: 使用道具x次
        public const int SCORE_TASK_USE = 6;
        //目标任务类型: 累计使用道具x次
        public const int TARGET_TASK_USE = 7;

        /// <summary>
        /// {成就任务类型, 目标任务类型}; 0 表示没有. 道具(金币, 钻石, 体力和碎片以外的物品)计入
        /// "使用道具", 其他物品不计.
        /// </summary>
        public static int[] GetTaskIds(int goodsid)
        {
            GoodsVO vo = GoodsConfig.Instance.GetGoodsVOById(goodsid);
            if (vo == null)
            {
                return new int[] { 0, 0 };
            }
            switch (vo.subtype)
            {
                case GoodsEnum.Coin:
                case GoodsEnum.Diamond:
                case GoodsEnum.Stamina:
                case 12://碎片
                    return new int[] { 0, 0 };
            }
            return new int[] { SCORE_TASK_USE, TARGET_TASK_USE };
        }
    }
}
