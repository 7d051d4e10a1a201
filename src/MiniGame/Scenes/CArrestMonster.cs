/*
 * Monster that moves along z at the global speed plus its own config speed (0.5 + 0.2 = 0.7), set
 * in Init and reset on every speed change.
 */
using MiniGame.Windows;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 追尾怪(自运动)
    /// </summary>
    public class CArrestMonster : MonsterBehaviour
    {
        protected override void Init()
        {
            base.Init();
            _speed = ResultManager.Instance.speed + _monsterVO.speed;
        }
        protected override void CSpeed()
        {
            _speed = ResultManager.Instance.speed + _monsterVO.speed;
        }
    }
}
