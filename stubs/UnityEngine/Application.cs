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
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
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
    }

    /// <summary>Small saved settings: kept in memory, written by Save to PlayerPrefs.txt in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        private static Dictionary<string, int> s_Values;

        private static Dictionary<string, int> Values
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
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        /// <summary>Writes every preference to the file.</summary>
        public static void Save()
        {
            if (s_Values == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> pair in s_Values)
            {
                string text = pair.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                sb.Append("int").Append('\t').Append(Escape(pair.Key)).Append('\t').Append(text).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        private static Dictionary<string, int> Load()
        {
            Dictionary<string, int> values = new Dictionary<string, int>();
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
                int number;
                if (parts[0] == "int" && int.TryParse(parts[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out number))
                {
                    values[Unescape(parts[1])] = number;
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
