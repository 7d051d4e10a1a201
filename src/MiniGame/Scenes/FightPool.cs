using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 跑道物品和怪物的对象池: Create 先取回收的对象, 没有再从预设(怪物 Prefab/Monster, 其他
    /// 物品 Prefab/Scenes)实例化; Push 把用完的对象收回, 隐藏并挂到池节点下.
    /// </summary>
    public class FightPool
    {
        private static readonly FightPool _instance = new FightPool();
        public static FightPool Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 回收的对象, 按 "类型_资源名" 分组.
        /// </summary>
        private Dictionary<string, List<GameObject>> _pool = new Dictionary<string, List<GameObject>>();
        /// <summary>
        /// 池创建的每个对象所属的组; 池外的对象 Push 时直接销毁.
        /// </summary>
        private Dictionary<GameObject, string> _keys = new Dictionary<GameObject, string>();
        private GameObject _root;
        private List<GameObject> _list;

        /// <summary>
        /// 取一个物品: type 2 是怪物, 其余是场景物品(障碍, 道具, 金币). 资源不存在时为 null.
        /// </summary>
        public GameObject Create(string res, int type)
        {
            if (string.IsNullOrEmpty(res))
            {
                return null;
            }
            string key = type + "_" + res;
            GameObject go = null;
            if (_pool.TryGetValue(key, out _list))
            {
                // Objects destroyed with their scene compare equal to null and are dropped.
                while (go == null && _list.Count > 0)
                {
                    go = _list[_list.Count - 1];
                    _list.RemoveAt(_list.Count - 1);
                }
            }
            if (go == null)
            {
                go = type == 2 ? PoolManager.Instance.GetMonsterPrefab(res) : PoolManager.Instance.GetScenePrefab(res);
                if (go == null)
                {
                    return null;
                }
                go.name = res;
                _keys[go] = key;
            }
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// 回收: 隐藏, 离开所在的地皮, 等下次 Create.
        /// </summary>
        public void Push(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            string key;
            if (!_keys.TryGetValue(go, out key))
            {
                Object.Destroy(go);
                return;
            }
            if (!_pool.TryGetValue(key, out _list))
            {
                _list = new List<GameObject>();
                _pool[key] = _list;
            }
            // An object pushed twice would be handed out twice.
            if (_list.Contains(go))
            {
                return;
            }
            if (_root == null)
            {
                _root = new GameObject("FightPool");
            }
            go.SetActive(false);
            go.transform.SetParent(_root.transform, false);
            _list.Add(go);
        }

        /// <summary>
        /// 离开战斗场景时清空: 销毁回收的对象.
        /// </summary>
        public void Clean()
        {
            if (_root != null)
            {
                Object.Destroy(_root);
            }
            _root = null;
            _pool.Clear();
            _keys.Clear();
            _list = null;
        }
    }
}
