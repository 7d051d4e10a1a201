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
