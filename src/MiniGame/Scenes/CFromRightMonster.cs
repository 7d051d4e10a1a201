/*
 * Mirror of the left-moving monster. Each OnUpdate shifts x by the config speed rightward up to
 * +line, then back left to its start x, and turns the model to face its direction before the base
 * class moves it along z.
 */
using UnityEngine;

namespace MiniGame.Scenes
{
    public class CFromRightMonster : MonsterBehaviour
    {
        private float _spd;
        private float _startX;
        private float _endX;
        private bool _right;
        private Vector3 _rotation = Vector3.zero;
        protected override void Init()
        {
            base.Init();
            _right = true;
            _spd = _monsterVO.speed;
            _startX = _movePos.x;
            _endX = CoefficientConfig.Instance.GetValueByKey("line");
            // Yaw 90 faces right and yaw 270 faces left.
            _rotation.y = 90;
            _trans.localRotation = Quaternion.Euler(_rotation);
        }
        public override void OnUpdate()
        {
            if (_right)
                _movePos.x += _spd;
            else
                _movePos.x -= _spd;

            if (_movePos.x >= _endX)
            {
                _right = false;
                _rotation.y = 270;
                _trans.localRotation = Quaternion.Euler(_rotation);
            }
            else if (_movePos.x <= _startX)
            {
                _right = true;
                _rotation.y = 90;
                _trans.localRotation = Quaternion.Euler(_rotation);
            }
            base.OnUpdate();
        }
    }
}
