/*
 * Tracks which buff skills are active on the player and how long each has left, applying each
 * skill's effect when it starts and undoing it when its time runs out. AddBuff starts or restarts
 * a timer keyed by skill type; OnUpdate, registered with FrameRefreshManager while the game runs,
 * counts the timers down and calls EndBuff for each expired type. After every change the
 * invincible flag is recomputed from the active types and from the guide flag set through
 * FightDelegate. Dispose drops the FightDelegate subscription made in the constructor.
 */
using MiniGame.FrameWork;
using MiniGame.VO;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 主角的增益状态: 道具技能(skill.txt)按技能类型(物品 subtype)生效, 持续角色等级对应的时间
    /// (SkillVO.GetLevelVO(roleLevel).time), 到时结束. 暂停时计时停止.
    /// 0 冲刺(无敌并加速), 1 无敌(换无敌模型), 2 护盾(挡一次伤害), 4 金币磁铁, 6 大跳, 7 清屏(撞飞
    /// 碰到的一切), 8 自动(金币双倍), 11 飞行. 新手引导的 FightDelegate.RunInvincible 也让主角无敌.
    /// </summary>
    public class PlayerState
    {
        public PlayerBehaviour player;
        /// <summary>
        /// 角色等级, 决定技能持续时间.
        /// </summary>
        public int roleLevel;

        //无敌: 撞飞碰到的障碍和怪物
        public bool invincible;
        //护盾: 挡掉一次伤害
        public bool shield;
        //飞行中
        public bool fly;
        //大跳中
        public bool bigJump;
        //高跳
        public bool highJump;
        //金币双倍
        public bool twofold;

        /// <summary>
        /// 生效中的技能类型和剩余时间(秒).
        /// </summary>
        private Dictionary<int, float> _times = new Dictionary<int, float>();
        /// <summary>
        /// Scratch list of the active types, filled before any loop that changes _times.
        /// </summary>
        private List<int> _types = new List<int>();
        /// <summary>
        /// 新手引导给的无敌.
        /// </summary>
        private bool _guide;

        public PlayerState()
        {
            // This subscription lives until Dispose.
            FightDelegate.Instance.AddInvincible(OnInvincible);
        }

        /// <summary>
        /// 技能生效; 同类技能重新计时. 生效时间写入 SkillTimeManager, 通知 HUD 开始道具冷却.
        /// </summary>
        public void AddBuff(SkillVO vo)
        {
            if (vo == null)
            {
                return;
            }
            LevelVO levelVO = vo.GetLevelVO(roleLevel);
            // Missing level data gives 0 seconds, so the buff ends on the next update.
            float time = levelVO != null ? levelVO.time : 0;
            switch (vo.type)
            {
                case 0://冲刺
                    // The sprint multiplier goes to the scene view's speed; EndBuff restores it by
                    // sending 1.
                    FightDelegate.Instance.RunSpeedAdd(vo.results);
                    break;
                case 1://无敌
                    player.Invincible();
                    break;
                case 2://护盾
                    shield = true;
                    break;
                case 4://金币磁铁
                    // For the magnet, results is the pull distance GoldItemsManager compares
                    // against.
                    GoldItemsManager.Instance.magnet = vo.results;
                    break;
                case 6://大跳
                    bigJump = true;
                    break;
                case 8://自动
                    twofold = true;
                    break;
                case 11://飞行
                    fly = true;
                    break;
            }
            // Overwrites any existing entry, so a repeated skill restarts its time instead of
            // stacking; types with no case above, such as 7, are still timed and counted.
            _times[vo.type] = time;
            SetInvincible();
            SkillTimeManager.Instance.SetTime(vo.type, time);
            FightDelegate.Instance.RunSkillTime();
        }

        /// <summary>
        /// 清除所有技能(主角死亡).
        /// </summary>
        public void RemoveAll()
        {
            _types.Clear();
            // Keys are copied and the map cleared before ending the buffs, so EndBuff sees no
            // remaining buffs and, with timeUp false, does not call UnRush.
            _types.AddRange(_times.Keys);
            _times.Clear();
            for (int i = 0; i < _types.Count; i++)
            {
                EndBuff(_types[i], false);
            }
            SetInvincible();
        }

        public void GamePause()
        {
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
        }

        public void GameStart()
        {
            FrameRefreshManager.Instance.AddUpdate(OnUpdate);
        }

        /// <summary>
        /// 重新开始: 没有任何技能, 也不再有引导的无敌.
        /// </summary>
        public void ReStart()
        {
            // Cleared before RemoveAll so its SetInvincible leaves invincible false.
            _guide = false;
            RemoveAll();
            FrameRefreshManager.Instance.AddUpdate(OnUpdate);
        }

        public void Dispose()
        {
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
            FightDelegate.Instance.RemoveInvincible(OnInvincible);
            _times.Clear();
            _types.Clear();
            player = null;
        }

        private void OnUpdate()
        {
            if (_times.Count == 0)
            {
                return;
            }
            _types.Clear();
            // Looping over a copy lets the loop change values and remove keys of _times.
            _types.AddRange(_times.Keys);
            for (int i = 0; i < _types.Count; i++)
            {
                _times[_types[i]] -= Time.deltaTime;
                if (_times[_types[i]] <= 0)
                {
                    // Removed before EndBuff so HasEffectBuff only sees the other active buffs.
                    _times.Remove(_types[i]);
                    EndBuff(_types[i], true);
                }
            }
            SetInvincible();
        }

        /// <summary>
        /// 技能结束. 到时结束的技能停止技能特效并恢复跑的动作(UnRush), 除非还有别的特效技能在生效.
        /// </summary>
        private void EndBuff(int type, bool timeUp)
        {
            switch (type)
            {
                case 0:
                    FightDelegate.Instance.RunSpeedAdd(1);
                    break;
                case 1:
                    player.UnInvincible();
                    break;
                case 2:
                    shield = false;
                    break;
                case 4:
                    GoldItemsManager.Instance.magnet = 0;
                    break;
                case 6:
                    bigJump = false;
                    break;
                case 8:
                    twofold = false;
                    break;
                case 11:
                    fly = false;
                    break;
            }
            // Example: with shield (2) and magnet (4) active, the shield running out leaves the
            // magnet, so no UnRush; when the magnet then runs out, UnRush is called.
            if (timeUp && type != 6 && type != 11 && !HasEffectBuff())
            {
                player.UnRush();
            }
        }

        /// <summary>
        /// 还有带特效的技能在生效(跳跃和飞行的动作由主角自己结束).
        /// </summary>
        private bool HasEffectBuff()
        {
            foreach (int type in _times.Keys)
            {
                if (type != 6 && type != 11)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 冲刺, 无敌, 清屏和新手引导都让主角无敌.
        /// </summary>
        private void SetInvincible()
        {
            invincible = _guide || _times.ContainsKey(0) || _times.ContainsKey(1) || _times.ContainsKey(7);
        }

        private void OnInvincible(bool b)
        {
            _guide = b;
            SetInvincible();
        }
    }
}
