using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh start of the game in its own save folder, driven by the player's commands.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        int _logStart;

        public Session(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
        {
            Application.platform = platform;
            Application.persistentDataPath = DataPath;
            Start();
        }

        /// <summary>Ends the game and starts it again on the same saves.</summary>
        public void Start()
        {
            Host.Reset();
            typeof(SaveData).GetField("_saveImpl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            GoogleMobileAds.Api.MobileAds.Offline = false;
            _logStart = Debug.History.Count;
            Scene.Load();
        }

        /// <summary>Runs the command lines and gives back what they showed.</summary>
        public string Run(params string[] lines)
        {
            return string.Join("\n", lines.Select(Commands.Run));
        }

        /// <summary>The log lines since the mark, and a new mark.</summary>
        public string Log()
        {
            var lines = Debug.History.Skip(_logStart).ToList();
            _logStart = Debug.History.Count;
            return string.Join("\n", lines);
        }

        public void Dispose()
        {
            Host.Reset();
            Application.platform = RuntimePlatform.LinuxPlayer;
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
