using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The board's rules: which cells touch, where walls stand, when a line links two nodes and
    /// when the board is solved.
    /// </summary>
    public static class LinkCore
    {
        /// <summary>
        /// Direction from one cell to a touching cell, or -1. Square: 0 up, 1 right, 2 down,
        /// 3 left. Hexagon: 0 up, 1 upper right, 2 lower right, 3 down, 4 lower left, 5 upper left;
        /// odd columns sit half a cell lower than even ones.
        /// </summary>
        private static int GetDirection(CellItem from, CellItem to)
        {
            int dx = to.X - from.X, dy = to.Y - from.Y;
            if (from.Edge == EdgeType.Hexagon)
            {
                if (dx == 0)
                {
                    return dy == -1 ? 0 : dy == 1 ? 3 : -1;
                }
                if (dx != 1 && dx != -1)
                {
                    return -1;
                }
                int upper = from.X % 2 == 0 ? -1 : 0;
                if (dy == upper)
                {
                    return dx > 0 ? 1 : 5;
                }
                if (dy == upper + 1)
                {
                    return dx > 0 ? 2 : 4;
                }
                return -1;
            }
            if (dx == 0 && dy == -1) return 0;
            if (dx == 1 && dy == 0) return 1;
            if (dx == 0 && dy == 1) return 2;
            if (dx == -1 && dy == 0) return 3;
            return -1;
        }

        /// <summary>
        /// True when the cells touch, or are the two ends of one warp.
        /// </summary>
        public static bool IsNeighbor(CellItem a, CellItem b)
        {
            if (a == null || b == null || a == b)
            {
                return false;
            }
            return a.CrossItem == b || GetDirection(a, b) >= 0;
        }

        /// <summary>
        /// True when a wall stands between two touching cells; WallValue holds the directions in
        /// which a cell is walled.
        /// </summary>
        public static bool CheckWall(CellItem a, CellItem b)
        {
            var direction = GetDirection(b, a);
            if (direction < 0)
            {
                return false;
            }
            var sides = b.Edge == EdgeType.Hexagon ? 6 : 4;
            return HasWall(b, direction) || HasWall(a, (direction + sides / 2) % sides);
        }

        private static bool HasWall(CellItem cell, int direction)
        {
            return cell.IsWall && cell.WallValue != null && cell.WallValue.Contains(direction);
        }

        /// <summary>
        /// True when the line runs from a node to the other node of its colour.
        /// </summary>
        public static bool CheckPathLinked(List<CellItem> path)
        {
            if (path == null || path.Count < 2)
            {
                return false;
            }
            var first = path[0];
            var last = path[path.Count - 1];
            return first != last && first.Type == CellType.Node && last.Type == CellType.Node && first.ColorIndex == last.ColorIndex;
        }

        /// <summary>
        /// The shortest way from start to end over the cells the current line may take, start
        /// left out, or null.
        /// </summary>
        public static List<CellItem> SearchLinkPath(CellItem start, CellItem end)
        {
            var found = AStar.Search(start, end);
            if (found == null)
            {
                return null;
            }
            var list = new List<CellItem>();
            for (int i = 1; i < found.Count; i++)
            {
                list.Add((CellItem)found[i]);
            }
            return list;
        }

        /// <summary>
        /// The angle in degrees of the line from one point to another.
        /// </summary>
        public static float GetAngle(Vector3 from, Vector3 to)
        {
            return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Counts the linked lines; the board is solved when every line is linked and no cell is
        /// left empty.
        /// </summary>
        public static bool CheckComplete(Chessboard board, out int completePathCount)
        {
            completePathCount = 0;
            foreach (var pair in board.Paths)
            {
                if (CheckPathLinked(pair.Value))
                {
                    completePathCount++;
                }
            }
            return completePathCount == board.Paths.Count && GetNonPassedItems(board.Items, board.Paths).Count == 0;
        }

        /// <summary>
        /// The cells a line could take that no line takes.
        /// </summary>
        public static List<CellItem> GetNonPassedItems(CellItem[,] items, Dictionary<int, List<CellItem>> paths)
        {
            var passed = new HashSet<CellItem>();
            foreach (var pair in paths)
            {
                passed.UnionWith(pair.Value);
            }
            var list = new List<CellItem>();
            foreach (var item in items)
            {
                if (item != null && item.Type != CellType.None && item.Type != CellType.Block && !passed.Contains(item))
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// True when both lists hold the same cells in the same order, either way round.
        /// </summary>
        public static bool CheckPathSame(List<CellItem> a, List<CellItem> b)
        {
            if (a == null || b == null || a.Count != b.Count)
            {
                return false;
            }
            bool forward = true, backward = true;
            for (int i = 0; i < a.Count; i++)
            {
                forward &= a[i] == b[i];
                backward &= a[i] == b[b.Count - 1 - i];
            }
            return forward || backward;
        }
    }
}
