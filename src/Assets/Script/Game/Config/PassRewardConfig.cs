using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniGame.FrameWork;
using MiniGame.VO;
using ProtoBuf;
using UnityEngine;

namespace Assets.Script.Game.Config
{
    /// <summary>
    /// 副本类-关卡奖励配置类
    /// </summary>
    public class PassRewardConfig
    {
        private static PassRewardConfig _instance;
        private readonly Dictionary<int, PassRewardVo> _rewardVos;

        private PassRewardConfig()
        {
            using (Stream stream = ConfigLoadManager.Instance.LoadFileToStream("passreward.txt"))
            {
                _rewardVos = Serializer.Deserialize<Dictionary<int, PassRewardVo>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// 单例模式
        /// </summary>
        public static PassRewardConfig Instance
        {
            get { return _instance ?? (_instance = new PassRewardConfig()); }
        }

        /// <summary>
        /// 随机获取奖励
        /// @param type 奖励类型（1表示普通战斗胜利后奖励  2表示boss战斗胜利的奖励）
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public PassRewardVo RandomPassRewardVo(int type)
        {
            // Returns null for an empty table. Only rows of the given type take part. Each row's
            // probability is a weight out of 10000, added up in enumeration order until the sum
            // reaches the roll.
            if (_rewardVos == null || !_rewardVos.Any())
            {
                return null;
            }
            //随机一个数
            int rand = UnityEngine.Random.Range(0, 10000);
            float probabilityCount = 0;
            PassRewardVo[] passRewardArray = _rewardVos.Values.Where(x => x.Type == type).ToArray(); 
            PassRewardVo passRewardVo = null;
            // With weights 3000 and 7000, rolls 0 to 2999 pick the first row and rolls 3000 to
            // 9999 pick the second. If the weights add up to no more than the roll, null is returned.
            for (int i = 0, len = passRewardArray.Length; i < len; i++)
            {
                probabilityCount += passRewardArray[i].probability;
                if (probabilityCount > rand)
                {
                    passRewardVo = passRewardArray[i];
                    break;
                }
            }
            return passRewardVo;
        }

    }
}
