/*
 * A MonoBehaviour wrapper around a Unity Animator. SetAnimatorController finds the Animator on the
 * same GameObject on first use and loads a controller from PoolManager by name. The other methods
 * set parameters, or pause and resume by changing playback speed. Every method except
 * SetAnimatorController does nothing while no Animator is held, so calls made after Dispose are
 * ignored.
 */
using MiniGame;
using MiniGame.Scenes;
using UnityEngine;

/// <summary>
/// Animator处理（unguid 动画控制器）
/// </summary>
namespace MiniGame.Scenes
{
    public class BaseAnimator : MonoBehaviour
    {
        protected Animator _animator = null;

        public Animator animator
        {
            get { return _animator; }

            set { _animator = value; }
        }

        #region 外部接口.
        /// <summary>
        /// 设置动作控制器.
        /// </summary>
        /// <param name="name"></param>
        public void SetAnimatorController(string name)
        {
            // An empty name leaves the current controller unchanged.
            if (name == string.Empty)
            {
                return;
            }

            if (this._animator == null)
            {
                this._animator = gameObject.GetComponent<Animator>();
            }

            this._animator.runtimeAnimatorController = PoolManager.Instance.GetAnimatorController(name);
        }

        //(UNGUID) 恢复动画.
        public void Play()
        {
            // Resumes at normal speed 1, regardless of any speed set earlier with SetSpeed.
            SetSpeed(1);
        }

        //unguid 设置动画参数为整型.
        public void Play(string key, int value)
        {
            if (this._animator != null)
                _animator.SetInteger(key, value);
        }

        //unguid 设置动画参数为浮点型.
        public void Play(string key, float value)
        {
            if (this._animator != null)
                _animator.SetFloat(key, value);
        }

        //unguid 设置动画参数为bool型.
        public void Play(string key, bool value)
        {
            if (this._animator != null)
                _animator.SetBool(key, value);
        }

        //unguid 动画暂停.
        public void Stop()
        {
            // Pauses by setting speed to 0; parameter values and state are kept.
            SetSpeed(0);
        }

        //unguid 设置动画速度.
        public void SetSpeed(float speed)
        {
            if (this._animator != null)
                this._animator.speed = speed;
        }
        #endregion

        //删除动画控制器.
        public virtual void Dispose()
        {
            // Only drops the reference; the Animator component stays on the GameObject.
            _animator = null;
        }
    }
}
