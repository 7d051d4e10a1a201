namespace MiniGame.Scenes
{
    /// <summary>
    /// 动作: 把动作状态号(animator.txt 的 run, jump, rolling...)交给动画控制器的 "act" 参数;
    /// 暂停时动画停住, 开始时从当前动作继续.
    /// </summary>
    public class BaseAct : BaseAnimator
    {
        protected const string ACT = "act";

        /// <summary>
        /// 当前动作.
        /// </summary>
        protected int _act;

        /// <summary>
        /// 播放动作.
        /// </summary>
        public void UseAct(int act)
        {
            _act = act;
            Play(ACT, act);
        }

        public void GamePause()
        {
            Stop();
        }

        public void GameStart()
        {
            Play();
            Play(ACT, _act);
        }

        /// <summary>
        /// 重新开始: 回到初始动作.
        /// </summary>
        public void ReStart()
        {
            _act = 0;
            Play(ACT, _act);
            Play();
        }
    }
}
