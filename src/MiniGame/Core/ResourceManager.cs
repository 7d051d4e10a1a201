using UnityEngine;

namespace MiniGame.Core
{
    /// <summary>
    /// Loads assets from Resources by path (without extension); null when there is none.
    /// </summary>
    public class ResourceManager
    {
        private static readonly ResourceManager _instance = new ResourceManager();

        public static ResourceManager Instance
        {
            get { return _instance; }
        }

        public Object GetObject(string path)
        {
            return Resources.Load(path);
        }
    }
}
