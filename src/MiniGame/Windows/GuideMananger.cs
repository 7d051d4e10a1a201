using System.Collections.Generic;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.Enum;
using MiniGame.FrameWork;
using MiniGame.VO;

namespace MiniGame.Windows
{
    /// <summary>
    /// 新手引导管理. DoGuide opens the guide window (10015) with one list of guide.txt; the
    /// window shows the first step at once. A type-1 step points the hand at a button; the window
    /// that this button opens calls DoNextStep when it is ready, which moves the guide on. Type-2
    /// steps (the swipe guide of the first run) are moved on by the guide window itself, on the
    /// asked gesture. The window calls EndGuide after the last step: the guide is saved as done
    /// (DBUserVO.guide past GuideConfig.tstep) and does not come back.
    /// </summary>
    public class GuideMananger
    {
        private static readonly GuideMananger _instance = new GuideMananger();

        public static GuideMananger Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The steps of the guide that runs; null when none runs.
        /// </summary>
        private List<GuideVO> _list;

        /// <summary>
        /// How many steps of _list the guide window has started through DoGuide and DoNextStep;
        /// the one started last is _list[_step - 1].
        /// </summary>
        private int _step;

        /// <summary>
        /// 开始引导: the list of guide.txt with this id. Does nothing while a guide runs or when
        /// the list does not exist.
        /// </summary>
        public void DoGuide(int id)
        {
            if (_list != null)
            {
                return;
            }
            List<GuideVO> list = GuideConfig.Instance.GetListGuideById(id);
            if (list == null || list.Count == 0)
            {
                return;
            }
            _list = list;
            // The window's Show starts step 0.
            _step = 1;
            WindowsManager.Instance.ShowWindow(WindowsType.NOVICE_GUIDE, _list);
        }

        /// <summary>
        /// 下一步: starts the next step after a type-1 step. Does nothing when no guide runs, when
        /// no step is left, or while a type-2 step runs (the window moves those on itself).
        /// </summary>
        public void DoNextStep()
        {
            if (_list == null || _step >= _list.Count)
            {
                return;
            }
            if (_list[_step - 1].type != GuideType.TYPE_1)
            {
                return;
            }
            _step++;
            FightDelegate.Instance.RunGuide();
        }

        /// <summary>
        /// 结束引导: closes the guide window, ends the guide's invincibility in a run, and saves
        /// the guide as done.
        /// </summary>
        public void EndGuide()
        {
            if (_list == null)
            {
                return;
            }
            bool inRun = _list.Exists(x => x.type == GuideType.TYPE_2);
            _list = null;
            _step = 0;
            WindowsManager.Instance.HideWindow(WindowsType.NOVICE_GUIDE);
            if (inRun)
            {
                FightDelegate.Instance.RunInvincible(false);
            }
            if (DBUserManager.Instance.dbUserVO.guide <= GuideConfig.Instance.tstep)
            {
                DBUserManager.Instance.UpdateData(DBUserEnum.Guide, GuideConfig.Instance.tstep + 1);
            }
            // The run's HUD holds its timed offer back while the guide runs.
            if (inRun && ComUtils.CheckSkill != null)
            {
                ComUtils.CheckSkill();
            }
        }
    }
}
