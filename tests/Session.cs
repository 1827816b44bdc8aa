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
            GoogleMobileAds.Api.MobileAds.Offline = false;
            Start();
        }

        /// <summary>Ends the game and starts it again on the same saves.</summary>
        public void Start()
        {
            Host.Reset();
            typeof(SaveData).GetField("_saveImpl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            _logStart = Debug.History.Count;
            Scene.Load();
        }

        /// <summary>Runs the command lines and gives back what they showed.</summary>
        public string Run(params string[] lines)
        {
            return string.Join("\n", lines.Select(Commands.Run).Where(o => o.Length > 0));
        }

        /// <summary>
        /// Opens a level from the main screen as a player does, first opening it (and its
        /// chapter) through the game's own unlock.
        /// </summary>
        public string OpenLevel(string chapterName, int number)
        {
            var chapter = Game.GameData.Ins.Chapters.First(c => c.Name == chapterName);
            chapter.UnLock();
            var level = chapter.LevelList[number - 1];
            level.Lock = false;
            Run("click BtnStart", "click " + chapterName);
            for (int page = 0; page < chapter.SectionList.FindIndex(s => s.Contains(level)); page++)
            {
                Run("swipe " + chapter.SectionList[page][0].ChapterIndex + 1 + " -400 0");
            }
            return Run("click " + number, "show");
        }

        /// <summary>Draws each line of the level's solution with a finger.</summary>
        public string Solve()
        {
            var level = Game.GameModeBase.Ins.Level;
            return Run(level.Result.Select(Drag).ToArray());
        }

        /// <summary>"x,y,x,y" as a drag command through those cells.</summary>
        public static string Drag(string cells)
        {
            var v = cells.Split(',');
            return "drag " + string.Join(" ", Enumerable.Range(0, v.Length / 2).Select(i => v[2 * i] + "," + v[2 * i + 1]));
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
