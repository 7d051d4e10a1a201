using UnityEngine;
using MiniGame.FrameWork;

namespace MiniGame.CameraControll
{
    /// <summary>
    /// Keeps the camera at a fixed offset from the target and aims it at a point lookAtOffset above
    /// the target. It runs only between Show and Hide.
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        public float distanceX = 0f;

        public float distanceZ = 1.58f;

        public float distanceY = 3.22f;

        public float lookAtOffset = 1.41f;

        [HideInInspector]
        public Transform target;

        [HideInInspector]
        public float rotationDamping = 10f;

        [HideInInspector]
        public bool staticOffset = true;

        [HideInInspector]
        public bool smoothRotation;

        private Vector3 offset = Vector3.zero;
        private Vector3 wantedPosition;
        private Vector3 lookPosition;

        private bool isshaking = false;

        public void Hide()
        {
            FrameRefreshManager.Instance.RemoveLateUpdate(OnLateUpdate);
        }

        public void Show()
        {
            FrameRefreshManager.Instance.AddLateUpdate(OnLateUpdate);
        }

        public void Shaking()
        {
            isshaking = true;
            iTween.ShakePosition(gameObject, Vector3.one, 0.15f);
        }

        public void UnShaking()
        {
            isshaking = false;
        }

        private void OnLateUpdate()
        {
            // While shaking, iTween moves the camera, and skipping here keeps the follow logic
            // from overwriting the shake. The flag is cleared only by UnShaking.
            if (isshaking) return;

            if (target == null)
            {
                return;
            }

            offset.x = distanceX;
            offset.y = distanceY;
            offset.z = distanceZ;

            lookPosition = target.position;
            lookPosition.y += lookAtOffset;
            // With the defaults the camera sits 1.41 + 3.22 = 4.63 above the target and 1.58 along
            // +z.
            wantedPosition = lookPosition + offset;
            if (staticOffset)
            {
                transform.position = wantedPosition;
            }
            else
            {
                // The factor is deltaTime * 8, so about 0.13 of the remaining way per frame at 60
                // fps.
                transform.position = Vector3.Slerp(transform.position, wantedPosition, Time.deltaTime * 8);
            }

            if (smoothRotation)
            {
                // LookRotation needs a non-zero direction, and equal positions would give a zero
                // vector.
                if (target.position != transform.position)
                {
                    Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position, Vector3.up);

                    transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * (rotationDamping));
                }

            }
            else
            {
                transform.LookAt(lookPosition, Vector3.up);
            }

        }

    }

}
