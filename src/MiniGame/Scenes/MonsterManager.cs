/*
 * Singleton that keeps the list of active monsters and updates them each frame through
 * FrameRefreshManager while the game runs. Start must run first, because it creates the list that
 * Add and Remove use and subscribes UTime. Clean disposes the listed monsters and sets the list to
 * null, so Start is needed again afterwards.
 */
using MiniGame.FrameWork;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 怪物管理类
    /// </summary>
    public class MonsterManager
    {
        /// <summary>
        /// Monsters take themselves out during knockback, death or leaving, and Add does not check
        /// for duplicates.
        /// </summary>
        private List<MonsterBehaviour> _mstList;
        private MonsterBehaviour _monster;
        /// <summary>
        /// When set, the next OnUpdate zeroes every monster's timer. Otherwise, after a 5 s pause a
        /// monster with speed 0.5 would move 0.5 * 60 * 5 = 150 in one frame.
        /// </summary>
        private bool _start = false;
        private static readonly MonsterManager _instance = new MonsterManager();
        public static MonsterManager Instance
        {
            get
            {
                return _instance;
            }
        }
        public void Start()
        {
            FightDelegate.Instance.AddUTime(UTime);
            _mstList = new List<MonsterBehaviour>();
        }
        public void Add(MonsterBehaviour monster)
        {
            _mstList.Add(monster);
        }
        public void Remove(MonsterBehaviour monster)
        {
            _mstList.Remove(monster);
        }
        /// <summary>
        /// 清理怪物管理器
        /// </summary>
        public void Clean()
        {
            FightDelegate.Instance.RemoveUTime(UTime);
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
            for (int i = 0; i < _mstList.Count; i++)
            {
                _monster = _mstList[i];
                if (_monster != null)
                {//调用模型controller dispose宝箱时，monsterbrivor未完成初始化
                    _monster.Dispose();
                }
            }
            _monster = null;
            _mstList.Clear();
            _mstList = null;
        }
        /// <summary>
        /// 游戏重新开始
        /// </summary>
        public void GameReStart()
        {
            // ReStart parks each monster without removing it, so the list is cleared here.
            // GameStart then resumes updates with fresh timers.
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
            for (int i = 0; i < _mstList.Count; i++)
            {
                _monster = _mstList[i];
                if (_monster != null)
                {
                    _monster.ReStart();
                }
            }
            _mstList.Clear();
            GameStart();
        }
        /// <summary>
        /// 游戏暂停
        /// </summary>
        public void GamePause()
        {
            // Only stops the per-frame callback; the list is untouched, and GameStart resets the
            // timers on resume.
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
        }
        /// <summary>
        /// 游戏开始
        /// </summary>
        public void GameStart()
        {
            _start = true;
            FrameRefreshManager.Instance.AddUpdate(OnUpdate);
        }
        /// <summary>
        /// 此时间在fightcontroller调用
        /// </summary>
        private void UTime()
        {
            // Raises the same timer-reset flag as GameStart without touching the update
            // subscription.
            _start = true;
        }
        private void OnUpdate() 
        {
            // Walked from the end: a monster that leaves or dies during OnUpdate removes itself,
            // which shifts only the ones already updated.
            for (int i = _mstList.Count - 1; i >= 0; i--)
            {
                _monster = _mstList[i];
                if (_start)
                {
                    _monster.time = 0;
                }
                if (_monster != null)
                {
                    _monster.OnUpdate();
                }
            }
            // Cleared after one pass, so timers are reset only on the first frame after a start.
            _start = false;
        }
    }
}
