using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh run of the game for one test: its own PlayerPrefs folder and an empty engine.
    /// </summary>
    public static class TestWorld
    {
        public static string Fresh()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", dir);
            Restart();
            return dir;
        }

        /// <summary>Ends the run and starts another on the same saved data.</summary>
        public static void Restart()
        {
            EngineLoop.Reset();
            PlayerPrefs.Reload();
        }
    }
}
