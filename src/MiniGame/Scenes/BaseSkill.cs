/*
 * Shows a skill's visual effect on a role while the skill is active, and pauses or resumes that
 * effect together with the role's animation. UseSkill always clears the earlier effect through
 * StopSkill first, so at most one effect is tracked at a time. StopSkill asks EffectManager to
 * stop the effect by its res name and forgets the effect object and its component.
 */
using MiniGame.VO;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 技能表现: 技能生效时在角色身上播放技能特效(SkillVO.res, 由 EffectManager 创建), 结束时关闭;
    /// 暂停时特效和动画一起停住. 怪物用它控制动画参数.
    /// </summary>
    public class BaseSkill : BaseAnimator
    {
        private SkillVO _skillVO;
        private GameObject _effectObj;
        private BasicEffect _effect;

        /// <summary>
        /// 使用技能: 换上这个技能的特效. 持续时间由 PlayerState 按等级计时.
        /// </summary>
        public void UseSkill(SkillVO vo, int level)
        {
            // Clearing first means even a skill without res ends the previous effect.
            StopSkill();
            if (vo == null || string.IsNullOrEmpty(vo.res))
            {
                return;
            }
            // _skillVO is kept even if no object comes back, so StopSkill still asks EffectManager
            // to stop it by name.
            _skillVO = vo;
            _effectObj = EffectManager.Instance.ShowEffect(this.transform.position, vo.res, Vector3.zero);
            if (_effectObj != null)
            {
                // The effect goes with the role.
                _effectObj.transform.SetParent(this.transform, false);
                _effectObj.transform.localPosition = Vector3.zero;
                _effect = _effectObj.GetComponent<BasicEffect>();
            }
        }

        /// <summary>
        /// 停止技能: 关闭特效.
        /// </summary>
        public void StopSkill()
        {
            if (_skillVO != null)
            {
                EffectManager.Instance.StopEffect(_skillVO.res);
            }
            _skillVO = null;
            _effectObj = null;
            _effect = null;
        }

        public void GamePause()
        {
            Stop();
            if (_effect != null)
            {
                _effect.Stop();
            }
        }

        public void GameStart()
        {
            Play();
            if (_effect != null)
            {
                _effect.Play();
            }
        }

        /// <summary>
        /// Drops the current effect and resumes the animation, leaving no skill active.
        /// </summary>
        public void ReStart()
        {
            StopSkill();
            Play();
        }

        public override void Dispose()
        {
            // The effect is released through EffectManager before the base class tears the role
            // down.
            StopSkill();
            base.Dispose();
        }
    }
}
