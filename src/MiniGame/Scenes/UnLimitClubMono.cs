/*
 * Drives one of three track pieces in the endless run. Each piece knows its place in the queue
 * (_index, 0 under the player); when FightDelegate reports a passed piece, that piece jumps LENGTH
 * * COUNT forward and every other piece moves one place up. ReSetData then gives each piece the
 * map at run index plus its place, replacing its items only when that map changes. AddChild takes
 * items from FightPool and registers coins with GoldItemsManager.
 */
using MiniGame.VO;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 无尽模式的一块地皮(FightClub): 长 LENGTH, 以自身位置为中心; 三块首尾相接轮流使用. 第 k 块
    /// (_index, 0 是主角脚下那块) 显示地图 mid + k (map.txt; 过了最后一张从 middle 开始循环),
    /// 从地图的 [start, end) 里随机取一组物品(mappool.txt)摆在地皮上.
    /// </summary>
    public class UnLimitClubMono : MonoBehaviour
    {
        /// <summary>
        /// 地皮长度.
        /// </summary>
        public const float LENGTH = 40f;
        /// <summary>
        /// 轮流使用的地皮块数.
        /// </summary>
        public const int COUNT = 3;

        public int id;
        /// <summary>
        /// 地皮共用的材质, 换地图时换贴图.
        /// </summary>
        public Material material;
        /// <summary>
        /// 主角, 交给地皮上的物品.
        /// </summary>
        public Transform player;

        protected int _index;
        protected int _mapid;
        protected MapVO _mapvo;
        protected MPoolVO _mpoolVo;
        protected System.Random _random = new System.Random();
        protected List<SItemVO> _sitems;

        /// <summary>
        /// 摆在这块地皮上的物品.
        /// </summary>
        private List<BaseItem> _items = new List<BaseItem>();
        private Vector3 _position;

        void Awake()
        {
            // Every piece subscribes, so all of them see each change and their indexes stay in
            // step.
            FightDelegate.Instance.AddClubChange(ClubChange);
        }

        void OnDestroy()
        {
            FightDelegate.Instance.RemoveClubChange(ClubChange);
        }

        /// <summary>
        /// 开局: 回到第 id 块的位置(中心 startZ - id * LENGTH), 收回物品, 下次 ReSetData 重新摆放.
        /// </summary>
        public void ReStart(float startZ)
        {
            _index = id;
            // 0 never equals mid + _index for a mid of 1 or more, so the next ReSetData always
            // loads.
            _mapid = 0;
            _position = Vector3.zero;
            _position.z = startZ - id * LENGTH;
            this.transform.position = _position;
            Renderer road = this.gameObject.GetComponentInChildren<Renderer>();
            if (road != null && material != null)
            {
                // All pieces share this one material, so a texture change shows on every piece.
                road.material = material;
            }
            ResetAllChild();
        }

        /// <summary>
        /// 第 mid + _index 张地图; 已经是这张地图时不变.
        /// </summary>
        public virtual void ReSetData(int mid)
        {
            // Example with run index 1: pieces show maps 1, 2, 3. After piece 0 is passed the run
            // index is 2 and pieces 1 and 2 drop to places 0 and 1, still maps 2 and 3, so they
            // return here; piece 0, now place 2, loads map 4.
            if (_mapid == mid + _index) return;

            _mapid = mid + _index;
            _mapvo = MapConfig.Instance.GetMapVOById(GetMapId(_mapid));
            if (_mapvo != null)
            {
                ResetAllChild();
                //如果是第二块地皮，换上地图
                if (_index == 2 && !string.IsNullOrEmpty(_mapvo.material) && material != null)
                {
                    material.mainTexture = PoolManager.Instance.GetTexture(_mapvo.material);
                }
                // The upper bound is exclusive: start 10 and end 13 pick 10, 11 or 12; equal
                // bounds always give start.
                int r = _random.Next(_mapvo.start, _mapvo.end);
                _mpoolVo = MapPoolConfig.Instance.GetScreenById(r);
                if (_mpoolVo != null && _mpoolVo.list != null)
                {
                    _sitems = _mpoolVo.list;
                    for (int i = 0; i < _sitems.Count; i++)
                        AddChild(_sitems[i]);
                }
            }
        }

        /// <summary>
        /// 无尽模式的地图表(MapConfig)常驻内存, 不需要重新读取.
        /// </summary>
        public virtual void ReLoadMaps()
        {
        }

        /// <summary>
        /// 收回地皮上的物品(已被拾取, 撞飞或离开地皮的不再管).
        /// </summary>
        protected void ResetAllChild()
        {
            BaseItem item;
            for (int i = 0; i < _items.Count; i++)
            {
                item = _items[i];
                // Items already hidden, picked up or moved off this piece are skipped; the list is
                // cleared either way.
                if (item != null && item.gameObject.activeSelf && item.transform.parent == this.transform)
                {
                    item.Hide();
                }
            }
            _items.Clear();
        }

        /// <summary>
        /// 按物品数据在地皮上摆一个物品: 2 怪物(Item21), 3_5 金币(Item35), 其他(障碍, 道具)BaseItem.
        /// </summary>
        protected void AddChild(SItemVO vo)
        {
            GameObject go = FightPool.Instance.Create(vo.res, vo.type);
            if (go == null)
            {
                return;
            }
            // worldPositionStays false, so vo.position is applied in the piece's own space.
            go.transform.SetParent(this.transform, false);
            go.transform.localPosition = vo.position;
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            BaseItem item = go.GetComponent<BaseItem>();
            // A pooled object keeps the component from its first use; only a fresh object gets one
            // added here.
            if (item == null)
            {
                if (vo.type == 2)
                    item = go.AddComponent<Item21>();
                else if (vo.type == 3 && vo.subtype == 5)
                    item = go.AddComponent<Item35>();
                else
                    item = go.AddComponent<BaseItem>();
            }
            item.player = player;
            item.Show(vo);
            if (item is Item35)
            {
                GoldItemsManager.Instance.AddItem((Item35)item);
            }
            _items.Add(item);
        }

        /// <summary>
        /// 第 n 张地图的id: 1..end 依次, 之后在 middle..end 之间循环.
        /// </summary>
        private int GetMapId(int n)
        {
            int end = MapConfig.Instance.end;
            int middle = MapConfig.Instance.middle;
            // Example with end 10 and middle 4: 10 stays 10, 11 gives 4 + 7 % 7 = 4, 12 gives 5.
            // Without a valid middle, n is returned unchanged.
            if (n <= end || middle <= 0 || middle > end)
            {
                return n;
            }
            return middle + (n - middle) % (end - middle + 1);
        }

        /// <summary>
        /// 跑过了一块地皮(id): 它移到最前面成为第 COUNT - 1 块, 其余的往前挪一块.
        /// </summary>
        private void ClubChange(int cid)
        {
            if (cid == id)
            {
                // Example: a passed piece centred just past z 25 moves to about -95, the slot just
                // beyond the front piece, which is then centred near -55.
                _index = COUNT - 1;
                _position = this.transform.position;
                _position.z -= LENGTH * COUNT;
                this.transform.position = _position;
            }
            else
            {
                _index--;
            }
        }
    }
}
