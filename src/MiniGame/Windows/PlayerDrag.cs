using UnityEngine;

namespace MiniGame.Windows
{
    /// <summary>
    /// 主界面角色拖动: added by the home screen to the model of an open role; a finger dragged
    /// sideways turns the model about its vertical axis.
    /// </summary>
    public class PlayerDrag : MonoBehaviour
    {
        /// <summary>
        /// Degrees turned per pixel of horizontal drag.
        /// </summary>
        private const float SPEED = 0.5f;

        private bool _isDrag;
        private float _lastX;

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                _isDrag = true;
                _lastX = Input.mousePosition.x;
            }
            else if (!Input.GetMouseButton(0))
            {
                _isDrag = false;
            }
            if (!_isDrag)
            {
                return;
            }
            float x = Input.mousePosition.x;
            if (x != _lastX)
            {
                // Dragging to the right turns the model's face to the right.
                transform.localRotation = Quaternion.AngleAxis((_lastX - x) * SPEED, Vector3.up) * transform.localRotation;
                _lastX = x;
            }
        }
    }
}
