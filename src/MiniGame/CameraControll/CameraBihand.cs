using UnityEngine;
using MiniGame.FrameWork;

namespace MiniGame.CameraControll
{
    /// <summary>
    /// Moves the camera toward a stored position and rotation on each late update while registered
    /// by Show. Hide stops the updates and leaves the camera where it is.
    /// </summary>
    public class CameraBihand : MonoBehaviour
    {

        [HideInInspector]
        public bool smoothRotation = true;

        [HideInInspector]
        public float rotationDamping = 10f;

        [HideInInspector]
        public bool smoothPosition = true;

        [HideInInspector]
        public float positionDamping = 10f;

        private Vector3 _position = Vector3.zero;

        private Vector3 _rotation = Vector3.zero;

        public void SetPosition(float x, float y)
        {
            // The two-argument form puts the target on the z = 0 plane.
            SetPosition(x, y, 0);
        }

        public void SetPosition(float x, float y, float z)
        {
            _position.x = x;
            _position.y = y;
            _position.z = z;
        }

        public void SetRotaation(float x, float y, float z)
        {
            _rotation.x = x;
            _rotation.y = y;
            _rotation.z = z;
        }

        public void Hide()
        {
            FrameRefreshManager.Instance.RemoveLateUpdate(OnLateUpdate);
        }

        public void Show()
        {
            FrameRefreshManager.Instance.AddLateUpdate(OnLateUpdate);
        }

        private void OnLateUpdate()
        {
            if (smoothPosition)
            {
                // The factor is deltaTime times damping. At 60 fps with damping 10, each frame
                // covers about a sixth of the remaining way. Slerp clamps the factor at 1, so
                // below about 10 fps it snaps to the target.
                transform.position = Vector3.Slerp(transform.position, _position, Time.deltaTime * (positionDamping));
            }
            else
            {
                transform.position = _position;
            }

            if (smoothRotation)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(_rotation), Time.deltaTime * (rotationDamping));
            }
            else
            {
                transform.rotation = Quaternion.Euler(_rotation);
            }
        }

    }

}
