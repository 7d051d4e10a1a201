/*
 * Loads the reward table from reward.txt into an int-keyed dictionary and offers lookups by id, by
 * a set of ids, by type, and for all rows. The instance is created lazily on the first read of
 * Instance. All queries scan the row values by their fields. Unlike the Game.Config tables, an
 * empty table gives null only from the single-id lookup and empty arrays from the rest; a null
 * result means no table was loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;

namespace MiniGame
{
    /// <summary>
    /// 奖励表
    /// </summary>
    public class RewardConfig
    {
            private static RewardConfig _instance;
            private readonly Dictionary<int, RewardVO> _rewards;

            private RewardConfig()
            {
                using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream("reward.txt"))
                {
                    _rewards = Serializer.Deserialize<Dictionary<int, RewardVO>>(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }

            /// <summary>
            /// 单例模式
            /// </summary>
            public static RewardConfig Instance
            {
                get { return _instance ?? (_instance = new RewardConfig()); }
            }

            /// <summary>
            /// 根据id获取奖励
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public RewardVO GetReward(int id)
            {
                // Matches the row's id field; an unknown id or an empty table both give null, and
                // duplicate ids return the first in enumeration order.
                return _rewards != null ? _rewards.Values.FirstOrDefault(a => a.id == id) : null;
            }

            /// <summary>
            /// 根据id获取奖励List
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public RewardVO[] GetReward(int[] id)
            {
                // Each row is tested against the whole id array, so the cost grows with rows times
                // ids. Results follow dictionary enumeration order, not the order of the array,
                // and repeated ids add nothing: ids 5, 5 and 9 with rows 5 and 9 give two rows.
                return _rewards != null ? _rewards.Values.Where(a => id.Contains(a.id)).ToArray() : null;
            }

            public RewardVO[] GetByTypeReward(int type)
            {
                // No rows of that type gives an empty array.
                return _rewards != null ? _rewards.Values.Where(a => a.type == type).ToArray() : null;
            }

            /// <summary>
            /// 获取全部奖励List
            /// </summary>
            /// <returns></returns>
            public RewardVO[] GetReward()
            {
                // Each call builds a new array of every row.
                return _rewards != null ? _rewards.Values.ToArray() : null;
            }
    }
}
