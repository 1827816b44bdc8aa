/*
 * Plays the time trial through a Session. It picks a chapter and a board size on the picker
 * screen, then runs against the clock, with Solve clearing each dealt level. Time passes only
 * through wait commands, so the run ends on a wait of 60 seconds. The best count shown afterwards
 * comes from the run that just finished.
 */
using System.Collections.Generic;
using Game;
using Xunit;

namespace Tests
{
    /// <summary>The time trial: pickers, a run against the clock, and the saved best.</summary>
    public class TimeTrialTests
    {
        [Fact]
        public void PickingAChapterFillsTheSectionsAndGoesBackToTheFirst()
        {
            using (var game = new Session())
            {
                var screen = game.Run("click BtnStart", "click Time Trial", "show");
                // The picker opens on Regular 4x4 with one row for each time limit. SolvedText
                // shows a dash while a limit has no result.
                Assert.Contains("GridText: Regular\n  GridText: 4x4\n  TimeText: 1 minutes\n  SolvedText: -\n  TimeText: 2 minutes", screen);
                Assert.EndsWith("click: ModeBtnMask, Regular, Hexes, Irregular, Courtyard, Warps, Bridges", game.Run("click BtnMode", "show"));
                Assert.Contains("GridText: Regular\n  GridText: 5x5", game.Run("click ModeBtnMask", "click BtnRank", "click 5x5", "show"));
                // Choosing a chapter resets the size to that chapter's first entry, so Courtyard
                // shows Walled 5x5 even though 5x5 was picked under Regular.
                Assert.Contains("GridText: Courtyard\n  GridText: Walled 5x5", game.Run("click BtnMode", "click Courtyard", "show"));
                Assert.EndsWith("click: RankBtnMask, Walled 5x5", game.Run("click BtnRank", "show"));
            }
        }

        [Fact]
        public void ARunDealsTheSectionUntilTheClockRunsOutAndKeepsTheBest()
        {
            using (var game = new Session())
            {
                var screen = game.Run("click BtnStart", "click Time Trial", "click BtnTime1", "show");
                Assert.Contains("TextLevel: 0", screen);
                // A one-minute run starts with no levels solved, no best, and 00:59 on the clock.
                Assert.Contains("TextBestLevelCountValue: -\n  TextTime: 00:59", screen);
                var dealt = new List<string>();
                for (int i = 0; i < 4; i++)
                {
                    dealt.Add(GameModeBase.Ins.Level.Key);
                    game.Solve();
                    // The half-second wait lets the next level be dealt before its key is read.
                    game.Run("wait 0.5");
                }
                // The first three dealt levels are all different.
                Assert.Equal(3, new HashSet<string>(dealt.GetRange(0, 3)).Count);
                Assert.Contains("TextLevel: 4", game.Run("show"));
                Assert.Contains("dialog: UIWellDone\n  Title: Time is up!\n  TextMsg: You Completed 4 Levels in 1 minutes.", game.Run("wait 60", "show"));

                // Restart shows the best of 4 from the run just ended. After another minute, Exit
                // shows that count saved on the picker against the one-minute limit.
                Assert.Contains("TextBestLevelCountValue: 4", game.Run("click BtnRestart", "show"));
                Assert.Contains("TextLevel: 0", game.Run("show"));
                game.Run("wait 60");
                Assert.Contains("TimeText: 1 minutes\n  SolvedText: 4 Solved\n  TimeText: 2 minutes\n  SolvedText: -", game.Run("click BtnExit", "show"));
            }
        }
    }
}
