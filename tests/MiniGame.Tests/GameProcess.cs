using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace MiniGame.Tests
{
    /// <summary>
    /// Starts stubs/Player as the game's users do, with its own data folder, feeds it commands and
    /// keeps what it printed.
    /// </summary>
    public sealed class GameProcess : IDisposable
    {
        public readonly string DataDir;

        public GameProcess()
        {
            DataDir = Path.Combine(Path.GetTempPath(), "minigame-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
        }

        /// <summary>Runs the player on this data folder with the commands; returns its output.</summary>
        public string Run(params string[] commands)
        {
            var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            info.Environment["MINIGAME_DATA"] = DataDir;
            if (Culture != null)
            {
                info.Environment["LC_ALL"] = Culture;
            }
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                foreach (var command in commands)
                {
                    process.StandardInput.WriteLine(command);
                }
                process.StandardInput.Close();
                if (!process.WaitForExit(120000))
                {
                    process.Kill(true);
                    throw new TimeoutException("the player did not end:\n" + output.Result);
                }
                ExitCode = process.ExitCode;
                return output.Result + error.Result;
            }
        }

        public int ExitCode { get; private set; }

        /// <summary>The phone's locale for the next runs (e.g. "en_GB.UTF-8"); null keeps the machine's.</summary>
        public string Culture;

        /// <summary>The screens the output holds, in order.</summary>
        public static List<string> Screens(string output)
        {
            var screens = new List<string>();
            var parts = output.Split(new[] { "=== screen ===" }, StringSplitOptions.None);
            foreach (var part in parts.Skip(1))
            {
                var end = part.IndexOf("=== end ===", StringComparison.Ordinal);
                screens.Add(end < 0 ? part : part.Substring(0, end));
            }
            return screens;
        }

        /// <summary>
        /// The shown objects of a screen whose path ends with suffix, each as its path and what
        /// follows its name (a Text's "content", [sprite], [on]/[off], [slider value]).
        /// </summary>
        public static List<KeyValuePair<string, string>> Find(string screen, string suffix)
        {
            var found = new List<KeyValuePair<string, string>>();
            var path = new List<string>();
            foreach (var line in screen.Split('\n'))
            {
                var trimmed = line.TrimEnd('\r');
                if (trimmed.Trim().Length == 0)
                {
                    continue;
                }
                int depth = (trimmed.Length - trimmed.TrimStart(' ').Length) / 2;
                string rest = trimmed.Trim();
                int cut = rest.IndexOf(" \"", StringComparison.Ordinal);
                int bracket = rest.IndexOf(" [", StringComparison.Ordinal);
                if (cut < 0 || (bracket >= 0 && bracket < cut)) cut = bracket;
                string name = cut < 0 ? rest : rest.Substring(0, cut);
                string shown = cut < 0 ? string.Empty : rest.Substring(cut + 1);
                while (path.Count > depth) path.RemoveAt(path.Count - 1);
                path.Add(name);
                string full = string.Join("/", path);
                if (full == suffix || full.EndsWith("/" + suffix, StringComparison.Ordinal))
                {
                    found.Add(new KeyValuePair<string, string>(full, shown));
                }
            }
            return found;
        }

        /// <summary>The text of the one shown Text whose path ends with suffix.</summary>
        public static string Text(string screen, string suffix)
        {
            var found = Find(screen, suffix);
            if (found.Count != 1)
            {
                throw new InvalidOperationException(found.Count + " objects shown at " + suffix + " in:\n" + screen);
            }
            string shown = found[0].Value;
            return shown.StartsWith("\"") ? shown.Substring(1, shown.IndexOf('"', 1) - 1) : null;
        }

        public static bool Shows(string screen, string suffix)
        {
            return Find(screen, suffix).Count > 0;
        }

        /// <summary>A save read back with the game's own VO classes.</summary>
        public T Read<T>(string save)
        {
            using (var stream = File.OpenRead(SavePath(save)))
            {
                return ProtoBuf.Serializer.Deserialize<T>(stream);
            }
        }

        /// <summary>A save written as the game writes it, before the player starts.</summary>
        public void Write<T>(string save, T value)
        {
            using (var stream = File.Create(SavePath(save)))
            {
                ProtoBuf.Serializer.Serialize(stream, value);
            }
        }

        /// <summary>The saved player, read, changed and written back.</summary>
        public void ChangeUser(Action<MiniGame.DataBase.DBUserVO> change)
        {
            var user = Read<MiniGame.DataBase.DBUserVO>("DBUser.txt");
            change(user);
            Write("DBUser.txt", user);
        }

        /// <summary>
        /// A new player (one start) past the novice guide (guide.txt's last id + 1 is "done"),
        /// changed as asked.
        /// </summary>
        public static GameProcess PastTheGuide(Action<MiniGame.DataBase.DBUserVO> change = null)
        {
            var game = new GameProcess();
            game.Run("wait 3");
            game.ChangeUser(user =>
            {
                user.guide = GuideConfig.Instance.tstep + 1;
                if (change != null)
                {
                    change(user);
                }
            });
            return game;
        }

        public string SavePath(string name)
        {
            return Path.Combine(DataDir, name);
        }

        public void Dispose()
        {
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
