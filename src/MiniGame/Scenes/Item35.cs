/*
 * A coin that can be pulled toward the player. GoldItemsManager turns the pull on through OnMagnet
 * and calls Follow each frame while it is on. Show and Hide reset the pull, and Hide also
 * unregisters the coin from the manager.
 */
using MiniGame.VO;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 金币: 被磁铁吸引时飞向主角, 碰到主角即被拾取. GoldItemsManager 每帧移动被吸引的金币.
    /// </summary>
    public class Item35 : BaseItem
    {
        /// <summary>
        /// 吸引时比跑道快的速度(60帧下每帧的距离).
        /// </summary>
        private const float MAGNET_SPEED = 1f;

        private bool _magnet;
        private Vector3 _target;
        private Vector3 _dir;

        /// <summary>
        /// 正被吸引.
        /// </summary>
        public bool magnet
        {
            get { return _magnet; }
        }

        public override void Show(SItemVO vo)
        {
            base.Show(vo);
            _magnet = false;
        }

        public override void Hide()
        {
            _magnet = false;
            GoldItemsManager.Instance.RemoveItem(this);
            base.Hide();
        }

        /// <summary>
        /// 磁铁吸引(true)或放开.
        /// </summary>
        public void OnMagnet(bool b)
        {
            _magnet = b;
        }

        /// <summary>
        /// 向主角飞一帧: 比跑道快 MAGNET_SPEED, 到主角身上后由碰撞拾取.
        /// </summary>
        public void Follow()
        {
            if (player == null)
            {
                return;
            }
            _target = player.position;
            _dir = _target - this.transform.position;
            // Track speed plus MAGNET_SPEED per frame at 60 fps, scaled by frame time: with speed
            // 0.5 the coin moves 1.5 per sixtieth of a second, always faster than the track.
            float step = (ResultManager.Instance.speed + MAGNET_SPEED) * 60f * Time.deltaTime;
            // Within one step it snaps onto the player, so it never overshoots.
            if (_dir.magnitude <= step)
            {
                this.transform.position = _target;
            }
            else
            {
                this.transform.position += _dir.normalized * step;
            }
        }
    }
}
