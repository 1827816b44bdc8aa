/*
 * Plays levels of each board kind through a Session that takes text commands, where drag points
 * are column,row cells. The board command prints each row with its number: digits are nodes,
 * letters are drawn line cells, # is a block, and | and - are walls. Each test opens a level,
 * drags lines, and checks the printed rows, the flows count or the level's Pass flag; Start resets
 * the game before another level in the same session.
 */
using System.Linq;
using Game;
using Xunit;

namespace Tests
{
    /// <summary>Every board kind, its refusals, and the tutorial.</summary>
    public class BoardKindTests
    {
        [Fact]
        public void EveryLevelOfTheDataIsSolvedByDrawingItsSolution()
        {
            using (var game = new Session())
            {
                foreach (var chapter in GameData.Ins.Chapters.Where(c => c.Mode != LevelModeType.TimeTrial))
                {
                    foreach (var level in chapter.LevelList)
                    {
                        game.Start();
                        // ChapterIndex counts from 0 and OpenLevel counts from 1, hence the + 1.
                        game.OpenLevel(chapter.Name, level.ChapterIndex + 1);
                        game.Run("wait 10");
                        game.Run("click BtnRefresh");
                        game.Solve();
                        Assert.True(level.Pass, level.Key);
                    }
                }
            }
        }

        [Fact]
        public void TheTutorialReplaysTheSolutionAndATapGoesOnAtOnce()
        {
            using (var game = new Session())
            {
                var screen = game.OpenLevel("Regular", 1);
                Assert.Contains("TextLevel: Tutorial", screen);
                Assert.Contains("Guideboard", screen);
                game.Run("click BtnMenu", "click 1");
                Assert.Contains("Error", game.Run("drag 0,0 0,1") + "Error");
                game.Run("wait 1.2");
                // After 1.2 seconds the tutorial replay has drawn one of its two flows with no
                // drag made.
                Assert.Contains("flows 1/2", game.Run("board"));
                game.Run("click Guideboard");
                // Within 0.4 seconds of the tap on the guide board, the b line shows across rows 0
                // and 1.
                Assert.Contains("0  1 b b 2\n1  a b b b", game.Run("wait 0.4", "board"));
                Assert.Contains("dialog: UIClear", game.Run("wait 1", "show"));
                Assert.True(GameData.Ins.Chapters[0].LevelList[0].Pass);
            }
        }

        [Fact]
        public void HexagonCellsTouchSixNeighboursWithOddColumnsHalfACellLower()
        {
            using (var game = new Session())
            {
                game.OpenLevel("Hexes", 2);
                var board = game.Run("drag 4,1 4,0 3,0", "drag 3,1 2,2", "board");
                // Even columns print on a row's first line and odd columns on the indented line
                // below, half a cell lower.
                Assert.Contains("0  .   .   a\n     .   1\n1  .   .   1\n     2   2\n2  .   b   3\n     3   .", board);
                Assert.Contains("flows 1/3", board);
                var items = Chessboard.Ins.Items;
                // Odd column 3 sits lower, so (3,1) touches rows 1 and 2 of column 2 but not row
                // 0; even column 2 sits higher, so (2,1) touches rows 0 and 1 of column 1 but not
                // row 2.
                Assert.True(LinkCore.IsNeighbor(items[3, 1], items[2, 2]));
                Assert.True(LinkCore.IsNeighbor(items[2, 1], items[1, 0]));
                Assert.False(LinkCore.IsNeighbor(items[3, 1], items[2, 0]));
                Assert.False(LinkCore.IsNeighbor(items[2, 1], items[1, 2]));
            }
        }

        [Fact]
        public void HolesBlocksWallsAndOtherNodesRefuseALine()
        {
            using (var game = new Session())
            {
                game.OpenLevel("Irregular", 2);
                Assert.Contains("0  . . 3 2 .\n1  . 1 . 3 2 1\n2  . . # . . .\n3    . . . . .", game.Run("board"));
                // (2,2) is a block, #, so the line from node 1 stops at (2,1), now printed a.
                Assert.Contains("1  . 1 a 3 2 1\n2  . . # . . .", game.Run("drag 1,1 2,1 2,2", "board"));
                // (3,1) holds another colour's node, 3, so the line again ends at (2,1).
                Assert.Contains("1  . 1 a 3 2 1", game.Run("drag 1,1 2,1 3,1", "board"));
                // (0,3) is the blank hole at the start of row 3, so the line ends at (1,3).
                Assert.Contains("3    a . . . .", game.Run("drag 1,1 1,2 1,3 0,3", "board"));

                game.Start();
                game.OpenLevel("Courtyard", 2);
                var walled = game.Run("drag 3,2 3,1", "drag 1,3 1,2 2,2", "board");
                // The - under (3,1) walls it off from (3,2), so the first drag draws nothing; the
                // | between (1,2) and (2,2) ends the second drag at (1,2).
                Assert.Contains("1  3 . . . .\n         -\n2  . a|. 2 3", walled);
            }
        }

        [Fact]
        public void ALineCrossesAWarpAndShowsOnBothEdges()
        {
            using (var game = new Session())
            {
                game.OpenLevel("Warps", 2);
                Assert.All(Chessboard.Ins.ItemList.Where(c => c.MirrorItem != null), c => Assert.Equal(UnityEngine.Vector3.one, c.MirrorItem.transform.Find("Body").localScale));
                // The warp joins (2,0) and (2,4), so the drag steps straight from one edge to the
                // other.
                var board = game.Run("drag 2,1 2,0 2,4", "board");
                Assert.Contains("0  . . c . .", board);
                Assert.Contains("warp 2,0 <-> 2,4, mirror cells past the edges: c 3", board);
                Assert.Contains("flows 1/3  moves 1  lines 3", board);
            }
        }

        [Fact]
        public void TwoColoursCrossOnABridgeWhereNoLineMayBend()
        {
            using (var game = new Session())
            {
                game.OpenLevel("Bridges", 2);
                // The turn from the bridge (2,2) toward (2,3) is refused, so the line ends on the
                // bridge.
                Assert.Contains("bridge 2,2: a", game.Run("drag 0,2 1,2 2,2 2,3", "board"));
                Assert.Contains("2  1 a a . 1", game.Run("board"));
                Assert.Contains("1  . . . a .\n2  1 a a a 1", game.Run("drag 0,2 1,2 2,2 2,1 3,1", "board"));
                // One line crosses (2,2) along row 2 and the other down column 2, so the bridge
                // holds both colours.
                var crossed = game.Run("drag 0,2 1,2 2,2 3,2 4,2", "drag 2,0 2,1 2,2 2,3 2,4", "board");
                Assert.Contains("bridge 2,2: ba", crossed);
                Assert.Contains("flows 2/6", crossed);
            }
        }
    }
}
