using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiniGame.Tests
{
    /// <summary>
    /// Tests that run the game's own classes in this process share one data folder, set before the
    /// engine's Application is first read (the game's singletons load their data once a process).
    /// </summary>
    public static class InProcess
    {
        public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "minigame-inprocess-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        internal static void SetDataFolder()
        {
            Directory.CreateDirectory(DataDir);
            Environment.SetEnvironmentVariable("MINIGAME_DATA", DataDir);
        }
    }
}
