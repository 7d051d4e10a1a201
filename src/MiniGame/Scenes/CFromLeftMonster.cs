using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 从左到右横向运动怪物
    /// </summary>
    public class CFromLeftMonster : MonsterBehaviour
    {
        private float _spd;
        private float _startX;
        private float _endX;
        private bool _left;
        private Vector3 _rotation = Vector3.zero;
        protected override void Init()
        {
            base.Init();
            _left = true;
            _spd = _monsterVO.speed;
            _startX = _movePos.x;
            _endX = -CoefficientConfig.Instance.GetValueByKey("line");
            // Yaw 270 faces left and yaw 90 faces right.
            _rotation.y = 270;
            _trans.localRotation = Quaternion.Euler(_rotation);
        }
        public override void OnUpdate()
        {
            // The sideways step is a fixed amount per call, not scaled by frame time like the z
            // movement.
            if (_left)
                _movePos.x -= _spd;
            else
                _movePos.x += _spd;

            if (_movePos.x <= _endX)
            {
                _left = false;
                _rotation.y = 90;
                _trans.localRotation = Quaternion.Euler(_rotation);
            }
            else if (_movePos.x >= _startX)
            {
                _left = true;
                _rotation.y = 270;
                _trans.localRotation = Quaternion.Euler(_rotation);
            }
            base.OnUpdate();
        }
    }
}
