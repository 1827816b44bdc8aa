/*
 * Drives the game through a Session the way a player would, sending text commands such as click,
 * swipe, drag and wait, and checking the text that show and board print, along with the log lines
 * Session.Log has gathered since its last mark. Each test makes its own Session, so it starts on
 * an empty save folder, and disposes it at the end. Some tests unlock a level by writing GameData
 * fields before clicking. Several call game.Start to start the game again on the same saves, which
 * checks what survives a restart.
 */
using System.IO;
using Game;
using Xunit;

namespace Tests
{
    /// <summary>Start, the chapter list, the level browser and a square level, as a player meets them.</summary>
    public class PlayTests
    {
        [Fact]
        public void StartShowsMainScreenThenChaptersWithTheirProgress()
        {
            using (var game = new Session())
            {
                // On the main screen BtnStart is the only control listed as clickable.
                Assert.Equal("screen: UIMain\nclick: BtnStart", game.Run("show"));
                // Run joins only the non-empty outputs, so chapters holds just the show text. A
                // fresh save counts 0 of the chapter's 6 levels as solved.
                var chapters = game.Run("click BtnStart", "wait 1", "show");
                Assert.Contains("screen: UIMode", chapters);
                Assert.Contains("ModeName: Regular\n  ModeDesc: Square boards\n  ModeProcess: 0/6", chapters);
                Assert.Contains("ModeName: Time Trial", chapters);
            }
        }

        [Fact]
        public void BrowserHasAPagePerSectionAndASwipeTurnsThePage()
        {
            using (var game = new Session())
            {
                var browser = game.Run("click BtnStart", "click Regular", "show");
                // Two page dots mean two pages, and white marks the current one.
                Assert.Contains("PagePoints: #FFFFFF #808080", browser);
                Assert.EndsWith("click: BtnBack, BtnAddCoin, BtnSetting, 1, 2, 3", browser);
                // A swipe with an x offset of -400 turns to the second page, where levels 4 to 6
                // are clickable. An offset of +400 turns back.
                var next = game.Run("swipe 2 -400 0", "show");
                Assert.Contains("PagePoints: #808080 #FFFFFF", next);
                Assert.EndsWith("4, 5, 6", next);
                Assert.EndsWith("1, 2, 3", game.Run("swipe 4 400 0", "show"));
            }
        }

        [Fact]
        public void ALockedLevelDoesNothingAndAnOpenOneStartsTheGame()
        {
            using (var game = new Session())
            {
                // Level 2 is locked on a fresh save, so clicking it leaves the player on the
                // UIRegular browser.
                Assert.Contains("screen: UIRegular", game.Run("click BtnStart", "click Regular", "click 2", "show"));
                // The list index is one less than the level number, as in Session.OpenLevel.
                GameData.Ins.Chapters[0].LevelList[1].Lock = false;
                var screen = game.Run("click BtnBack", "click Regular", "click 2", "show");
                Assert.Contains("screen: UIGame", screen);
                // A best that has not been set yet shows as a dash.
                Assert.Contains("TextLevel: 2\n  TextRank: 4x4\n  TextFlow: 0/3\n  TextMove: 0\n  TextBest: -", screen);
            }
        }

        [Fact]
        public void DraggingLinksNodesCutsAnotherLineAndRefreshClears()
        {
            using (var game = new Session())
            {
                game.OpenLevel("Regular", 2);
                // Cells are given as x,y. This path joins one pair of nodes, which counts one flow
                // and one move.
                game.Run("drag 3,1 3,0 2,0 2,1 1,1 1,0 0,0");
                Assert.Contains("flows 1/3  moves 1", game.Run("board"));
                Assert.Contains("sound: SE_Flow1", game.Log());

                // Starting at 2,2 and drawing through cells that the first line holds cuts that
                // line. No flow counts as complete, yet the move count still rises to 2.
                var cut = game.Run("drag 2,2 2,1 2,0 3,0", "board");
                Assert.Contains("0  2 . a a\n1  3 . a 2\n2  . 3 1 1", cut);
                Assert.Contains("flows 0/3  moves 2", cut);
                Assert.Contains("sound: SE_Break", game.Log());

                // Refresh clears every drawn line and resets moves and lines to 0.
                var cleared = game.Run("drag 2,2 2,3 3,3 3,2", "click BtnRefresh", "board");
                Assert.Contains("flows 0/3  moves 0  lines 0\n   0 1 2 3\n0  2 . . .\n1  3 . . 2", cleared);
            }
        }

        [Fact]
        public void SolvingPassesTheLevelOpensTheNextAndKeepsTheLowerBestAfterARestart()
        {
            using (var game = new Session())
            {
                game.OpenLevel("Regular", 2);
                // This extra drag adds a move, so the first solve counts 4: this drag plus the
                // level's 3 solution lines.
                game.Run("drag 0,1 0,0 1,0 1,1");
                var solved = game.Solve() + game.Run("wait 1", "show");
                Assert.Contains("dialog: UIClear", solved);
                Assert.Contains("sound: SE_Win on SE", game.Log());
                var level = GameData.Ins.Chapters[0].LevelList[1];
                Assert.True(level.Pass);
                // Passing a level unlocks the level after it.
                Assert.False(level.NextLevel().Lock);
                Assert.Equal(4, level.BestMoveCount);

                // A replay that draws only the solution lines takes 3 moves, so the best drops
                // from 4 to 3.
                game.Run("click BtnBack", "click 2");
                game.Solve();
                Assert.Equal(3, level.BestMoveCount);
                Assert.True(level.BestPlay);
                // The third play includes the extra drag again and takes 4 moves. The stored best
                // stays at the lower value, 3.
                game.Run("wait 1", "click BtnBack", "click 2", "drag 0,1 0,0 1,0 1,1");
                game.Solve();
                Assert.Equal(3, GameData.Ins.Chapters[0].LevelList[1].BestMoveCount);

                // After the restart the saved progress is read back: level 3 shows in the browser,
                // the best of 3 holds, and one of six levels counts as solved.
                game.Start();
                Assert.Contains("LevelName: 3", game.Run("click BtnStart", "click Regular", "show"));
                Assert.Equal(3, GameData.Ins.Chapters[0].LevelList[1].BestMoveCount);
                Assert.Contains("ModeProcess: 1/6", game.Run("click BtnBack", "wait 1", "show"));
            }
        }

        [Fact]
        public void NextPreviewMenuAndTheLightSwitchThatOutlivesARestart()
        {
            using (var game = new Session())
            {
                // Level 3 is unlocked so that BtnNext has somewhere to go. BtnPreview then steps
                // back to level 2.
                GameData.Ins.Chapters[0].LevelList[2].Lock = false;
                game.OpenLevel("Regular", 2);
                Assert.Contains("TextLevel: 3", game.Run("click BtnNext", "show"));
                Assert.Contains("TextLevel: 2", game.Run("click BtnPreview", "show"));
                // BtnPrompt switches the theme. The dark choice is checked again after the restart
                // below, and the next press returns to light.
                Assert.Contains("ThemeDark: Dark", game.Run("click BtnPrompt", "show"));
                Assert.Contains("screen: UIRegular", game.Run("click BtnMenu", "show"));

                game.Start();
                Assert.Contains("ThemeDark: Dark", game.OpenLevel("Regular", 2));
                Assert.Contains("ThemeLight: Light", game.Run("click BtnPrompt", "show"));
            }
        }

        [Fact]
        public void SaveJsonKeepsEachModuleInItsOwnFileAndReadsItBack()
        {
            using (var game = new Session())
            {
                // Each module is saved to its own .sav file under the persistent data path, which
                // Session points at its temp folder. The two-argument calls use a key alone.
                SaveData.Set("Player", "Name", "Ann");
                SaveData.Set("Score", 7);
                // Deleting a key that was never set is expected to pass quietly. Get returns the
                // given default for a missing key.
                SaveData.Delete("Player", "Gone");
                Assert.Equal(5, SaveData.Get("Player", "Missing", 5));
                Assert.True(File.Exists(Path.Combine(game.DataPath, "Player.sav")));

                // Start clears SaveData's cached implementation, so the values below are read back
                // from the files.
                game.Start();
                Assert.Equal("Ann", SaveData.Get("Player", "Name", string.Empty));
                Assert.Equal(7, SaveData.Get("Score", 0));
                SaveData.Delete("Player", "Name");
                game.Start();
                Assert.Equal("none", SaveData.Get("Player", "Name", "none"));
                // Clear removes every .sav file, after which reads fall back to their defaults.
                SaveData.Clear();
                Assert.Equal(0, SaveData.Get("Score", 0));
                Assert.Empty(Directory.GetFiles(game.DataPath, "*.sav"));
            }
        }
    }
}
