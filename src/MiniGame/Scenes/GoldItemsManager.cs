/*
 * Tracks the coins on the track and, once per frame while the run is going, pulls coins toward the
 * player when a magnet is active. Coins join through AddItem when placed and leave through
 * RemoveItem when hidden; the per-frame pass also drops coins that became inactive. GameStart and
 * GamePause add and remove the update with FrameRefreshManager, GameReStart hides every coin, and
 * Clean resets everything when the scene is left.
 */
using MiniGame.FrameWork;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 金币管理: 跑道上和怪物掉落的金币. 每帧移动被吸引的金币; 磁铁生效时, 吸引主角周围
    /// magnet 距离内的金币. 和 MonsterManager 一样由战斗场景开始, 暂停和清理.
    /// </summary>
    public class GoldItemsManager
    {
        private static readonly GoldItemsManager _instance = new GoldItemsManager();
        public static GoldItemsManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 磁铁的吸引距离, 0 为没有磁铁.
        /// </summary>
        public float magnet;

        private List<Item35> _items = new List<Item35>();
        private Item35 _item;

        public void Start()
        {
            magnet = 0;
            _items.Clear();
        }

        public void AddItem(Item35 item)
        {
            // A pooled coin can be shown again while still listed; the check keeps one entry per
            // coin.
            if (!_items.Contains(item))
            {
                _items.Add(item);
            }
        }

        public void RemoveItem(Item35 item)
        {
            _items.Remove(item);
        }

        public void GameStart()
        {
            FrameRefreshManager.Instance.AddUpdate(OnUpdate);
        }

        public void GamePause()
        {
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
        }

        /// <summary>
        /// 重新开始: 回收所有金币.
        /// </summary>
        public void GameReStart()
        {
            magnet = 0;
            // Hide removes the coin from _items, so the list is copied and cleared before hiding
            // rather than changed while looping over it.
            Item35[] items = _items.ToArray();
            _items.Clear();
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] != null && items[i].gameObject.activeSelf)
                {
                    items[i].Hide();
                }
            }
        }

        public void Clean()
        {
            FrameRefreshManager.Instance.RemoveUpdate(OnUpdate);
            magnet = 0;
            _items.Clear();
            _item = null;
        }

        private void OnUpdate()
        {
            // Walking backwards lets RemoveAt drop an entry without skipping the next one.
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                // Skips an index that no longer exists if the list shrank during this pass.
                if (i >= _items.Count)
                {
                    continue;
                }
                _item = _items[i];
                // Coins taken or recycled with their track piece leave the list.
                if (_item == null || !_item.gameObject.activeInHierarchy)
                {
                    _items.RemoveAt(i);
                    continue;
                }
                // A coin is caught once: with magnet 3, a coin 2.5 away starts following and keeps
                // following even if the distance later grows.
                if (!_item.magnet && magnet > 0 && _item.player != null
                    && Vector3.Distance(_item.transform.position, _item.player.position) <= magnet)
                {
                    _item.OnMagnet(true);
                }
                if (_item.magnet)
                {
                    _item.Follow();
                }
            }
        }
    }
}
