/*
 * Hands out particle effect GameObjects by name. It loads them from PoolManager and makes sure
 * each carries a BasicEffect before playing it at a position and facing. Effects requested with
 * isWorld true are cached one per name in dict and reused. The others come from a per-name free
 * list in listDict, which callers refill with PushEffect; a new object is loaded whenever that
 * list is empty. CreateEffect always loads a new instance and caches nothing. Search and Create
 * return their result through the shared effectObj field, which each public method reads right
 * after the call.
 */
using MiniGame;
using MiniGame.Scenes;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Scenes
{
    public class EffectManager
    {
        private static EffectManager _instance;

        private Dictionary<string, GameObject> dict;
        /// <summary>
        /// Maps an effect name to the idle effect objects available for reuse in non-world mode.
        /// </summary>
        private Dictionary<string, List<GameObject>> listDict;

        /// <summary>
        /// Scratch reference to whichever listDict entry was touched last; it is not a separate
        /// pool.
        /// </summary>
        private List<GameObject> list;

        /// <summary>
        /// Holds the effect most recently found or created by Search or Create.
        /// </summary>
        private GameObject effectObj;
        private BasicEffect effCls;

        public EffectManager()
        {
            dict = new Dictionary<string, GameObject>();
            listDict = new Dictionary<string, List<GameObject>>();
        }

        /// <summary>
        /// Forgets cached and pooled effects without destroying their GameObjects. list.Clear also
        /// empties the pool list that list last pointed at.
        /// </summary>
        public void Clean()
        {
            if (this.list != null)
            {
                this.list.Clear();
            }

            dict.Clear();
            listDict.Clear();
        }

        /// <summary>
        /// Created lazily on first access.
        /// </summary>
        public static EffectManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EffectManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 外部接口，用于显示全局特效，不会隐藏
        /// </summary>
        /// <param name="worldPos">世界坐标</param>
        /// <param name="name">特效名称</param>
        /// <param name="front">朝向</param>
        public GameObject ShowEffect(Vector3 worldPos, string name, Vector3 front, bool isWorld)
        {
            Search(name, isWorld);

            if (effectObj != null)
            {
                effCls = effectObj.GetComponent<BasicEffect>();
                // Create attaches a BasicEffect to every object it loads, so this lookup finds one
                // for newly loaded effects.
                effCls.Play(worldPos, front);
            }


            return effectObj;
        }

        /// <summary>
        /// 外部接口，用于显示全局特效，不会隐藏
        /// </summary>
        /// <param name="worldPos">世界坐标</param>
        /// <param name="name">特效名称</param>
        /// <param name="front">朝向</param>
        public GameObject ShowEffect(Vector3 worldPos, string name, Vector3 front)
        {
            // Defaults to world mode, so repeated calls with the same name move and replay one
            // shared instance.
            return ShowEffect(worldPos, name, front, true);
        }

        public GameObject ShowEffect(Vector3 worldPos, string name)
        {
            // A zero front keeps the effect's current rotation, as handled in BasicEffect.Play.
            return ShowEffect(worldPos, name, Vector3.zero);
        }

        public GameObject CreateEffect(Vector3 worldPos, string name, Vector3 front)
        {
            // Bypasses both caches. The returned object can go back into a pool through PushEffect
            // only if a list for that name already exists.
            Create(name);

            if (effectObj != null)
            {
                effCls = effectObj.GetComponent<BasicEffect>();
                effCls.Play(worldPos, front);
            }

            return effectObj;
        }

        /// <summary>
        /// 停止某个特效
        /// </summary>
        /// <param name="name"></param>
        public void StopEffect(string name)
        {
            // Uses the world cache, so calling this for a name never shown loads and caches an
            // instance only to hide it.
            Search(name, true);
            if (effectObj != null)
            {
                effCls = effectObj.GetComponent<BasicEffect>();
                effCls.Clear();
            }
        }

        /// <summary>
        /// Pushs the effect.
        /// </summary>
        /// <param name="effect">Effect.</param>
        public void PushEffect(GameObject effect)
        {
            // Objects are matched by GameObject name, which Create sets to the effect name. Names
            // without a pool list are ignored; a list first exists after a ShowEffect call with
            // isWorld false for that name.
            if (effect != null && listDict.ContainsKey(effect.name))
            {
                list = listDict[effect.name];
                list.Add(effect);
            }
        }

        #region local method
        private void Search(string name, bool isWorld)
        {
            if (isWorld)
            {
                if (dict.ContainsKey(name))
                {
                    effectObj = dict[name];
                }
                else
                {
                    Create(name);
                    dict[name] = effectObj;
                }
            }
            else
            {
                if (listDict.ContainsKey(name))
                {
                    list = listDict[name];
                }
                else
                {
                    list = new List<GameObject>();
                    listDict[name] = list;
                }

                // Takes the first pooled object and removes it so the same instance is not handed
                // out twice; for example, a pool of [A, B] gives A and leaves [B].
                if (list.Count > 0)
                {
                    effectObj = list[0];
                    list.Remove(effectObj);
                }
                else
                {
                    // The pool is empty, so a new object is loaded; it joins the pool only when it
                    // is pushed back.
                    Create(name);
                }
            }
        }

        private void Create(string name)
        {
            effectObj = PoolManager.Instance.GetEffectPrefab(name);

            if (effectObj != null)
            {
                // Renamed to the effect name so PushEffect can find its pool through effect.name.
                effectObj.name = name;
                AddCmpt(effectObj);
            }
        }


        /// <summary>
        /// add BasicEffect component.
        /// </summary>
        private void AddCmpt(GameObject obj)
        {
            // Adds BasicEffect only when it is missing, so an object never ends up with two.
            BasicEffect basicEffect = obj.GetComponent<BasicEffect>();

            if (basicEffect != null)
            {
                return;
            }
            else
            {
                obj.AddComponent<BasicEffect>();
            }
        }



        #endregion
    }
}
