// Stand-in for the Unity engine's Application, Screen, Time, PlayerPrefs and Debug: the device the
// game believes it runs on (an Android phone, 640 x 960, online), game time at 60 frames a second,
// preferences kept in a file in persistentDataPath, and the log on the console. Written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityStubs;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        private static int s_TargetFrameRate = -1;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>Kept as set; the host runs 60 frames a second of game time whatever it is.</summary>
        public static int targetFrameRate
        {
            get { return s_TargetFrameRate; }
            set { s_TargetFrameRate = value; }
        }

        /// <summary>
        /// The folder in the environment variable MINIGAME_DATA, else "PersistentData" beside the
        /// program; created if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("MINIGAME_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                }
                path = Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>Asks the host to end its loop.</summary>
        public static void Quit()
        {
            Host.RequestQuit();
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        private static int s_Width = 640;
        private static int s_Height = 960;
        private static int s_SleepTimeout = SleepTimeout.SystemSetting;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static int sleepTimeout
        {
            get { return s_SleepTimeout; }
            set { s_SleepTimeout = value; }
        }

        /// <summary>Sets the screen size (the host calls it to use another size than 640 x 960).</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }

    /// <summary>Game time: each frame of the host is 1/60 s.</summary>
    public static class Time
    {
        /// <summary>Seconds of game time at the start of this frame.</summary>
        public static float time
        {
            get { return (float)EngineState.Time; }
        }

        public static float deltaTime
        {
            get { return EngineState.DeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return EngineState.DeltaTime; }
        }

        public static int frameCount
        {
            get { return EngineState.FrameCount; }
        }
    }

    /// <summary>Small saved settings: kept in memory, written by Save to PlayerPrefs.txt in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        private static Dictionary<string, object> s_Values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = Load();
                }
                return s_Values;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            if (Values.TryGetValue(key, out value) && value is int)
            {
                return (int)value;
            }
            return defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            if (Values.TryGetValue(key, out value) && value is string)
            {
                return (string)value;
            }
            return defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? string.Empty;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        /// <summary>Writes every preference to the file.</summary>
        public static void Save()
        {
            if (s_Values == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in s_Values)
            {
                string type = pair.Value is int ? "int" : "string";
                string text = pair.Value is int ? ((int)pair.Value).ToString(System.Globalization.CultureInfo.InvariantCulture) : (string)pair.Value;
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        private static Dictionary<string, object> Load()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return values;
            }
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                int number;
                if (parts[0] == "int" && int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out number))
                {
                    values[key] = number;
                }
                else if (parts[0] == "string")
                {
                    values[key] = text;
                }
            }
            return values;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>Forgets what is in memory (the host's Reset), so the file is read again.</summary>
        internal static void Forget()
        {
            s_Values = null;
        }
    }

    /// <summary>The log: one line a call on the console, "[Log] ", "[Warning] ", "[Error] " or "[Exception] " first.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("[Log] ", message);
        }

        public static void LogWarning(object message)
        {
            Write("[Warning] ", message);
        }

        public static void LogError(object message)
        {
            Write("[Error] ", message);
        }

        public static void LogException(Exception exception)
        {
            Write("[Exception] ", exception == null ? "null" : exception.ToString());
        }

        private static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            text = text.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", " | ");
            Console.Out.WriteLine(prefix + text);
            Console.Out.Flush();
        }
    }
}
