using System;
using ProtoBuf;

namespace MiniGame.DataBase
{
    /// <summary>
    /// Protobuf record of the saved player. ProtoMember numbers identify fields in stored data;
    /// keep them fixed and give any new field an unused number.
    /// </summary>
    [ProtoContract]
    public class DBUserVO
    {
        [ProtoMember(1)]
        public int viplevel;

        [ProtoMember(2)]
        public int cash;

        [ProtoMember(3)]
        public int coins;

        [ProtoMember(4)]
        public int score;

        [ProtoMember(5)]
        public int tScore;

        [ProtoMember(6)]
        public int extent;

        [ProtoMember(7)]
        public int tExtent;

        [ProtoMember(8)]
        public int kill;

        [ProtoMember(9)]
        public int cCoins;

        //引导等级
        [ProtoMember(10)]
        public int task;

        //显示引导等级
        [ProtoMember(11)]
        public int guide = 1;

        [ProtoMember(12)]
        public DateTime rewardTime;

        //签到记录
        [ProtoMember(13)]
        public string DailySignRewards;

        //PLUS记录
        [ProtoMember(14)]
        public string plus = string.Empty;

        [ProtoMember(15)]
        public bool isFirstGame;

        [ProtoMember(16)]
        public DateTime CreaterUseTime;

        /// <summary>
        /// Initial value for a newly created record.
        /// </summary>
        [ProtoMember(17)]
        public string energy = "5,,0";

        [ProtoMember(18)]
        public bool IsBuyXinShouLiBao;

    }
}
