using MiniGame.VO;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 跑道上的物品(障碍, 道具, 金币; 怪物见 Item21): 主角碰到它的碰撞盒时, 按 sItemVo 的类型处理.
    /// </summary>
    public class BaseItem : MonoBehaviour
    {
        /// <summary>
        /// 主角.
        /// </summary>
        public Transform player;
        /// <summary>
        /// 物品数据(sitems.txt / mappool.txt).
        /// </summary>
        public SItemVO sItemVo;
        /// <summary>
        /// 可以被主角打中.
        /// </summary>
        public bool canhit;

        protected Vector3 _movePos;

        /// <summary>
        /// 显示.
        /// </summary>
        public virtual void Show(SItemVO vo)
        {
            sItemVo = vo;
            canhit = true;
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏并回收.
        /// </summary>
        public virtual void Hide()
        {
            canhit = false;
            FightPool.Instance.Push(this.gameObject);
        }

        /// <summary>
        /// 被主角拾取(道具, 金币; vo 是生效的物品). The player also hands a prop used from the HUD
        /// to the last item it touched (by now perhaps reused elsewhere on the track): only the
        /// item that gives those goods is taken.
        /// </summary>
        public virtual void OnTouch(GoodsVO vo = null)
        {
            if (vo != null && sItemVo != null && vo.goodsid != sItemVo.goodsid)
            {
                return;
            }
            Hide();
        }

        /// <summary>
        /// 被主角打中(怪物).
        /// </summary>
        public virtual void OnMonsterHit(bool b = true)
        {
        }

        /// <summary>
        /// 被无敌的主角撞飞: 向前上方飞出, 0.3秒后回收.
        /// </summary>
        public virtual void BeHit()
        {
            canhit = false;
            _movePos = this.transform.position;
            _movePos.z -= CoefficientConfig.Instance.GetValueByKey("hitflyZ");
            _movePos.y += CoefficientConfig.Instance.GetValueByKey("hitflyY");
            iTween.MoveTo(this.gameObject, iTween.Hash("position", _movePos, "time", 0.3f, "oncomplete", "OnBeHitComplete", "easetype", iTween.EaseType.easeOutSine));
        }

        private void OnBeHitComplete()
        {
            Hide();
        }
    }
}
