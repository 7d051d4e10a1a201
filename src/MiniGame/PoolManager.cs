/*
 * Loads assets through ResourceManager by a folder-prefixed path, keeps each loaded original in
 * poolDict, and hands callers new copies made with Object.Instantiate. The typed getters only
 * prepend folder names and cast the result. Textures and sprites also get a per-path cache, so
 * repeat requests return the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniGame.Core;
namespace MiniGame
{
    public class PoolManager
    {
        private const string PREFAB = "Prefab/";
        private const string SHADOW = "Shadow/";
        /// <summary>
        /// Keyed by the full prefixed path. It holds the loaded originals, which are only ever
        /// cloned and never returned themselves.
        /// </summary>
        private Dictionary<string, Object> poolDict;
        private Dictionary<string, Texture> texDict;
        private Dictionary<string, Sprite> sprDict;

        public PoolManager()
        {
            this.poolDict = new Dictionary<string, Object>();
            this.texDict = new Dictionary<string, Texture>();
            this.sprDict = new Dictionary<string, Sprite>();
        }

        private static readonly PoolManager _instance = new PoolManager();
        public static PoolManager Instance { get { return _instance; } }

        public GameObject GetPrefab(string path)
        {
            return this.GetObject(PREFAB + path) as GameObject;
        }

        public GameObject GetShadow(string path)
        {
            return GetObject(SHADOW + path) as GameObject;
        }

        public RuntimeAnimatorController GetAnimatorController(string path)
        {
            return GetObject("Animator/" + path) as RuntimeAnimatorController;
        }

        public GameObject GetScenePrefab(string path)
        {
            return GetPrefab("Scenes/" + path);
        }

        /// <summary>
        /// Prefixes stack: GetMonsterPrefab("Boss") loads "Prefab/Monster/Boss".
        /// </summary>
        public GameObject GetMonsterPrefab(string path)
        {
            return GetPrefab("Monster/" + path);
        }

        public GameObject GetRolePrefab(string path)
        {
            return GetPrefab("Role/" + path);
        }

        public GameObject GetEffectPrefab(string path)
        {
            return GetPrefab("Effect/" + path);
        }

        public GameObject GetHUDPrefab(string path)
        {
            return GetPrefab("HUD/" + path);
        }

        public GameObject GetUIPrefab(string path)
        {
            return GetPrefab("UI/" + path);
        }

        public Texture GetTexture(string path)
        {
            // Keyed by the caller's path without the "Texture/" prefix. A null load is stored too,
            // so later calls return null without loading again.
            if (texDict.ContainsKey(path)) return texDict[path];
            texture = GetObject("Texture/" + path) as Texture;
            texDict.Add(path, texture);
            return texture;
        }

        public Sprite GetSprite(string path)
        {
            if (sprDict.ContainsKey(path)) return sprDict[path];
            sprite = null;
            // The sprite is read from a temporary clone of the prefab under "Prefab/Sprite/", and
            // that clone is then destroyed. Only the Sprite reference is kept and cached.
            prefab = GetPrefab("Sprite/" + path);
            if (prefab != null)
            {
                sprite = prefab.GetComponent<SpriteRenderer>().sprite;
                sprDict.Add(path, sprite);
                Object.DestroyObject(prefab);
            }
            return sprite;
        }

        /// <summary>
        /// Scratch fields shared by GetTexture and GetSprite. Each call assigns them before reading
        /// them.
        /// </summary>
        Texture texture;
        Sprite sprite;
        GameObject prefab;

        private Object GetObject(string path)
        {
            Object obj = null;
            // On a hit the stored original is cloned. On a miss the object is loaded and stored
            // only when non-null, so a failed load is tried again next call, and a clone is
            // returned.
            if (poolDict.ContainsKey(path))
            {
                obj = Object.Instantiate(poolDict[path]);
            }
            else
            {
                obj = ResourceManager.Instance.GetObject(path);
                if (obj != null)
                {
                    poolDict[path] = obj;
                }
                return obj != null ? Object.Instantiate(obj) : null;
            }
            return obj;
        }
    }
}
