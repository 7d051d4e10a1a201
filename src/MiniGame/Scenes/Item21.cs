/*
 * Places a monster on a track piece. On Show it looks up the monster's config by monsterid,
 * attaches a behaviour component chosen by the monster type and hands it the data and the player.
 * Hits, knock-backs and hiding are then forwarded to that behaviour. A monster id with no config
 * leaves the item unhittable and without behaviour, so the forwarding methods do nothing for it.
 */
using MiniGame.VO;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 怪物物品: 显示时按 monster.txt 的类型挂上怪物行为(追逐, 横向运动, 静止)并开始运动;
    /// 被主角打中, 撞飞或隐藏时交给怪物处理.
    /// </summary>
    public class Item21 : BaseItem
    {
        private MonsterVO _monsterVO;
        private MonsterBehaviour _monster;

        public override void Show(SItemVO vo)
        {
            base.Show(vo);
            _monsterVO = MonsterConfig.Instance.GetMonsterVOById(vo.monsterid);
            if (_monsterVO == null)
            {
                // With no behaviour to respond, the item is marked so it cannot be hit.
                canhit = false;
                return;
            }
            AddMonster();
            _monster.SetData(_monsterVO, player);
        }

        public override void Hide()
        {
            if (_monster != null)
            {
                _monster.Hide();
            }
            base.Hide();
        }

        public override void OnMonsterHit(bool b = true)
        {
            if (_monster != null)
            {
                _monster.Hit(b);
            }
        }

        /// <summary>
        /// 被无敌的主角撞飞: 怪物死亡飞出后回收.
        /// </summary>
        public override void BeHit()
        {
            // Cleared first so the item is not hit again while the monster dies.
            canhit = false;
            if (_monster != null)
            {
                _monster.Die();
            }
            else
            {
                // Without a behaviour the base knock-back handling is used instead.
                base.BeHit();
            }
        }

        /// <summary>
        /// 按怪物类型挂上行为: 1 追逐; 2 横向运动, 从所在的一侧出发(左道 x>0 向右走, 否则向左走);
        /// 呼叫小怪和掉落金币的怪物站着不动. A pooled model keeps its behaviour while the kind fits.
        /// </summary>
        private void AddMonster()
        {
            System.Type kind;
            switch (_monsterVO.type)
            {
                case MonsterType.TYPE_1:
                    kind = typeof(CArrestMonster);
                    break;
                case MonsterType.TYPE_2:
                    // The side comes from the world x at placement: x 1.5 gives CFromLeftMonster,
                    // x -1.5 gives CFromRightMonster, and x 0 also counts as the left side.
                    kind = this.transform.position.x >= 0 ? typeof(CFromLeftMonster) : typeof(CFromRightMonster);
                    break;
                default:
                    kind = typeof(CStagnantMonster);
                    break;
            }
            _monster = this.gameObject.GetComponent<MonsterBehaviour>();
            // A pooled object may still carry the behaviour from its last use; it is kept only
            // when its type matches, otherwise it is replaced.
            if (_monster != null && _monster.GetType() != kind)
            {
                Destroy(_monster);
                _monster = null;
            }
            if (_monster == null)
            {
                _monster = (MonsterBehaviour)this.gameObject.AddComponent(kind);
            }
        }
    }
}
