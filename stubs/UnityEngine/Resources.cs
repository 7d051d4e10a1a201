// Stand-in for the Unity engine's Resources and its asset types (TextAsset, Texture, Sprite, Material,
// RuntimeAnimatorController, AudioClip): Load finds files in the folder "Resources" beside the program.
// A "<path>.prefab" file is a GameObject tree in the project's text prefab format (one node a line, two
// spaces of indent a level, "Name" or "Name : Type1, Type2", ending in " (inactive)" for a node that
// starts inactive as Unity stores it; an Animator there takes the controller "Animator/<node name>"
// if there is one); ".txt"/".bytes" give a TextAsset; a file of any other
// extension gives a blank object of the asked type (the art itself is not in the project; a
// ".controller" placeholder may list its clip's events, see RuntimeAnimatorController).
// Written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityStubs;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        /// <summary>The folder Load reads: "Resources" beside the program.</summary>
        internal static string RootFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// The asset at path (no extension, '/' between folders) of the given type, or null when there is
        /// no such file. The same path gives the same asset object each time.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Type wanted = systemTypeInstance ?? typeof(Object);
            if (typeof(Component).IsAssignableFrom(wanted))
            {
                GameObject prefab = Load(path, typeof(GameObject)) as GameObject;
                return (object)prefab != null ? prefab.GetComponent(wanted) : null;
            }
            string file = FindFile(path, wanted);
            if (file == null)
            {
                return null;
            }
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Type made = AssetType(ext, wanted);
            if (made == null)
            {
                return null;
            }
            string key = file + "|" + made.FullName;
            Object asset;
            if (s_Cache.TryGetValue(key, out asset) && !asset.m_Destroyed)
            {
                return asset;
            }
            asset = Read(file, made);
            if ((object)asset != null)
            {
                s_Cache[key] = asset;
            }
            return asset;
        }

        /// <summary>The type of object a file of that extension gives for a request of type wanted (null: none).</summary>
        private static Type AssetType(string ext, Type wanted)
        {
            bool isText = Array.IndexOf(TextExtensions, ext) >= 0;
            if (ext == ".prefab")
            {
                return wanted.IsAssignableFrom(typeof(GameObject)) ? typeof(GameObject) : null;
            }
            if (isText && wanted.IsAssignableFrom(typeof(TextAsset)))
            {
                return typeof(TextAsset);
            }
            if (wanted != typeof(Object))
            {
                if (isText || wanted == typeof(GameObject) || wanted == typeof(TextAsset) || wanted.IsAbstract)
                {
                    return null;
                }
                return wanted;
            }
            switch (ext)
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".tga":
                case ".psd":
                case ".bmp":
                case ".gif":
                    return typeof(Texture);
                case ".mat":
                    return typeof(Material);
                case ".controller":
                case ".overridecontroller":
                    return typeof(RuntimeAnimatorController);
                case ".wav":
                case ".mp3":
                case ".ogg":
                    return typeof(AudioClip);
            }
            return null;
        }

        /// <summary>The file for the path: a prefab for GameObjects, a text file for TextAssets, else any file.</summary>
        private static string FindFile(string path, Type wanted)
        {
            string full = Path.Combine(RootFolder, path.Replace('\\', '/').TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
            string dir = FindDirectory(Path.GetDirectoryName(full));
            if (dir == null)
            {
                return null;
            }
            string name = Path.GetFileName(full);
            List<string> candidates = new List<string>();
            foreach (string f in Directory.GetFiles(dir))
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.Ordinal)
                    && !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    candidates.Add(f);
                }
            }
            if (candidates.Count == 0)
            {
                foreach (string f in Directory.GetFiles(dir))
                {
                    if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
                        && !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                    {
                        candidates.Add(f);
                    }
                }
            }
            candidates.Sort(StringComparer.Ordinal);
            // Prefabs first, then text, then the rest.
            foreach (string f in candidates)
            {
                if (Path.GetExtension(f).ToLowerInvariant() == ".prefab" && AssetType(".prefab", wanted) != null)
                {
                    return f;
                }
            }
            foreach (string f in candidates)
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (Array.IndexOf(TextExtensions, ext) >= 0 && AssetType(ext, wanted) == typeof(TextAsset))
                {
                    return f;
                }
            }
            foreach (string f in candidates)
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (ext != ".prefab" && AssetType(ext, wanted) != null)
                {
                    return f;
                }
            }
            return null;
        }

        /// <summary>The directory, matched without regard to case when the exact one is missing.</summary>
        private static string FindDirectory(string dir)
        {
            if (Directory.Exists(dir))
            {
                return dir;
            }
            string parent = Path.GetDirectoryName(dir);
            if (string.IsNullOrEmpty(parent) || parent == dir)
            {
                return null;
            }
            string found = FindDirectory(parent);
            if (found == null)
            {
                return null;
            }
            string leaf = Path.GetFileName(dir);
            foreach (string d in Directory.GetDirectories(found))
            {
                if (string.Equals(Path.GetFileName(d), leaf, StringComparison.OrdinalIgnoreCase))
                {
                    return d;
                }
            }
            return null;
        }

        private static Object Read(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(GameObject))
            {
                return PrefabReader.Read(file);
            }
            if (type == typeof(TextAsset))
            {
                TextAsset text = new TextAsset(File.ReadAllBytes(file));
                text.name = name;
                return text;
            }
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            RuntimeAnimatorController controller = blank as RuntimeAnimatorController;
            if ((object)controller != null)
            {
                controller.ReadClip(file);
            }
            return blank;
        }
    }

    /// <summary>Builds a GameObject tree from a text prefab file.</summary>
    internal static class PrefabReader
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static bool s_TriedGameAssembly;

        internal static GameObject Read(string file)
        {
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);
            GameObject root = null;
            List<GameObject> path = new List<GameObject>();
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Replace("\t", "  ");
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                int spaces = 0;
                while (spaces < line.Length && line[spaces] == ' ')
                {
                    spaces++;
                }
                int level = spaces / 2;
                string text = line.Trim();
                bool inactive = text.EndsWith(" (inactive)", StringComparison.Ordinal);
                if (inactive)
                {
                    text = text.Substring(0, text.Length - " (inactive)".Length).TrimEnd();
                }
                string name = text;
                string types = string.Empty;
                int colon = text.IndexOf(" : ", StringComparison.Ordinal);
                if (colon >= 0)
                {
                    name = text.Substring(0, colon).Trim();
                    types = text.Substring(colon + 3);
                }
                else if (text.EndsWith(" :", StringComparison.Ordinal))
                {
                    name = text.Substring(0, text.Length - 2).Trim();
                }
                if (name.IndexOf(':') >= 0)
                {
                    Debug.LogWarning(file + ":" + (n + 1) + ": node name '" + name + "' holds ':'; component types follow \" : \".");
                }
                List<string> typeNames = new List<string>();
                foreach (string t in types.Split(','))
                {
                    if (t.Trim().Length > 0)
                    {
                        typeNames.Add(t.Trim());
                    }
                }
                bool rect = typeNames.Contains("RectTransform") || typeNames.Contains("UnityEngine.RectTransform");
                GameObject go = new GameObject(name, rect, false);
                // Its scripts wait for Awake/OnEnable until it is first activated; copies keep the state.
                go.m_ActiveSelf = !inactive;
                if ((object)root == null)
                {
                    root = go;
                    root.m_IsAsset = true;
                    path.Add(go);
                }
                else
                {
                    if (level == 0)
                    {
                        Debug.LogWarning(file + ":" + (n + 1) + ": a prefab has one root; '" + name + "' is put under it.");
                        level = 1;
                    }
                    if (level > path.Count)
                    {
                        Debug.LogWarning(file + ":" + (n + 1) + ": '" + name + "' is indented too deep.");
                        level = path.Count;
                    }
                    Transform parent = path[level - 1].transform;
                    go.transform.m_Parent = parent;
                    parent.m_Children.Add(go.transform);
                    path.RemoveRange(level, path.Count - level);
                    path.Add(go);
                }
                foreach (string typeName in typeNames)
                {
                    if (typeName == "RectTransform" || typeName == "Transform"
                        || typeName == "UnityEngine.RectTransform" || typeName == "UnityEngine.Transform")
                    {
                        continue;
                    }
                    Type type = Resolve(typeName);
                    if (type == null)
                    {
                        Debug.LogWarning(file + ":" + (n + 1) + ": the component type '" + typeName + "' of '" + name + "' is missing.");
                        continue;
                    }
                    Component c = go.AddComponent(type);
                    Animator animator = c as Animator;
                    if ((object)animator != null)
                    {
                        // The scene file's reference to the node's controller: "Animator/<node name>", if there is one.
                        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animator/" + name);
                    }
                    SpriteRenderer sr = c as SpriteRenderer;
                    if ((object)sr != null && (object)sr.sprite == null)
                    {
                        // A sprite prefab shows the sprite named after its node.
                        Sprite sprite = new Sprite();
                        sprite.name = name;
                        sr.sprite = sprite;
                    }
                }
            }
            return root;
        }

        /// <summary>
        /// A component type by simple name (or full name) in the stand-ins and every loaded assembly
        /// (the game's included): the stand-ins' own types first, then UnityEngine.*, then the rest.
        /// </summary>
        internal static Type Resolve(string typeName)
        {
            Type found;
            if (s_Types.TryGetValue(typeName, out found))
            {
                return found;
            }
            found = Search(typeName);
            if (found == null && !s_TriedGameAssembly)
            {
                s_TriedGameAssembly = true;
                try
                {
                    Assembly.Load(new AssemblyName("MiniGame"));
                }
                catch (Exception)
                {
                }
                found = Search(typeName);
            }
            if (found != null)
            {
                s_Types[typeName] = found;
            }
            return found;
        }

        private static Type Search(string typeName)
        {
            bool full = typeName.IndexOf('.') >= 0;
            Assembly stubs = typeof(Object).Assembly;
            Type best = null;
            int bestRank = int.MaxValue;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t == null || t.IsAbstract || t.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(t))
                    {
                        continue;
                    }
                    if (full ? t.FullName != typeName : t.Name != typeName)
                    {
                        continue;
                    }
                    int rank = assembly == stubs ? (t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal) ? 0 : 1)
                        : (t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal) ? 2 : 3);
                    if (rank < bestRank)
                    {
                        best = t;
                        bestRank = rank;
                    }
                }
            }
            return best;
        }
    }

    /// <summary>A text or binary file from Resources.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(string text)
        {
            m_Bytes = new UTF8Encoding(false).GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes ?? new byte[0];
        }

        public byte[] bytes
        {
            get { return (byte[])m_Bytes.Clone(); }
        }

        /// <summary>The contents as UTF-8 text (a byte-order mark is skipped).</summary>
        public string text
        {
            get
            {
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>A picture; the pixels are art and are not in the project.</summary>
    public class Texture : Object
    {
        internal Texture()
        {
        }
    }

    /// <summary>A picture for UI images and sprite renderers (a blank stand-in with its name).</summary>
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }
    }

    public class Material : Object
    {
        private Texture m_MainTexture;

        internal Material()
        {
        }

        public Texture mainTexture
        {
            get { return m_MainTexture; }
            set { m_MainTexture = value; }
        }
    }

    /// <summary>
    /// An animator controller asset (a blank stand-in with its name). Its placeholder file may hold
    /// the default state's clip: its events, one a line, "event <time in seconds> <function>"
    /// (lines starting with '#' are comments).
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        /// <summary>The default state's clip events by time: (time, function).</summary>
        internal readonly List<KeyValuePair<float, string>> m_Events = new List<KeyValuePair<float, string>>();

        internal RuntimeAnimatorController()
        {
        }

        internal void ReadClip(string file)
        {
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 3 && words[0] == "event")
                {
                    m_Events.Add(new KeyValuePair<float, string>(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), words[2]));
                }
            }
            m_Events.Sort((a, b) => a.Key.CompareTo(b.Key));
        }
    }

    /// <summary>A sound asset (a blank stand-in with its name).</summary>
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }
}
