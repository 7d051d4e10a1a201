using System.IO;
using UnityEngine;

namespace MiniGame.FrameWork
{
    /// <summary>
    /// Opens the tables and the saves: a file of that name in persistentDataPath (the DB*.txt saves)
    /// comes first, else the table Config/&lt;name&gt; from Resources, else null (no save yet).
    /// </summary>
    public class ConfigLoadManager
    {
        private static ConfigLoadManager _instance = new ConfigLoadManager();

        public static ConfigLoadManager Instance
        {
            get { return _instance; }
        }

        private const string configPath = "Config/";

        /// <summary>
        /// The whole file read into memory, so the caller may delete and rewrite the save while the
        /// stream is open.
        /// </summary>
        public Stream LoadFileToStream(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            if (File.Exists(path))
            {
                return new MemoryStream(File.ReadAllBytes(path));
            }

            string name = filename.EndsWith(".txt") ? filename.Substring(0, filename.Length - 4) : filename;
            TextAsset textAsset = Resources.Load<TextAsset>(configPath + name);
            if (textAsset != null)
            {
                return new MemoryStream(textAsset.bytes);
            }

            return null;
        }
    }
}
