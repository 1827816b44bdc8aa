using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// A* over IAStartItem: the open item with the lowest F is expanded first; an item can be
    /// expanded as often as its PassLimit allows, and NotPass items are passed only as the end.
    /// </summary>
    public static class AStar
    {
        /// <summary>
        /// The items from start to end, both included, or null when end cannot be reached.
        /// </summary>
        public static List<IAStartItem> Search(IAStartItem start, IAStartItem end)
        {
            var open = new List<IAStartItem> { start };
            var touched = new HashSet<IAStartItem> { start };
            start.Parent = null;
            start.PassCount = 0;
            start.G = 0;
            start.H = start.CalcH(end);
            start.F = start.CalcF();
            while (open.Count > 0)
            {
                var current = open[0];
                foreach (var item in open)
                {
                    if (item.F < current.F || (item.F == current.F && item.H < current.H))
                    {
                        current = item;
                    }
                }
                open.Remove(current);
                if (current == end)
                {
                    return BuildPath(end, touched.Count);
                }
                current.PassCount++;
                foreach (var neighbor in current.GetNeighbors(current.Parent))
                {
                    if (neighbor == start || (neighbor != end && neighbor.GetAStarItemType() == AStarItemType.NotPass))
                    {
                        continue;
                    }
                    if (touched.Add(neighbor))
                    {
                        neighbor.PassCount = 0;
                    }
                    if (neighbor.PassCount >= neighbor.PassLimit || open.Contains(neighbor))
                    {
                        continue;
                    }
                    neighbor.Parent = current;
                    neighbor.G = neighbor.CalcG(start);
                    neighbor.H = neighbor.CalcH(end);
                    neighbor.F = neighbor.CalcF();
                    open.Add(neighbor);
                }
            }
            return null;
        }

        private static List<IAStartItem> BuildPath(IAStartItem end, int maxLength)
        {
            var path = new List<IAStartItem>();
            for (var item = end; item != null; item = item.Parent)
            {
                // A twice-passed item may have been given a new parent; a loop means no path.
                if (path.Count > maxLength)
                {
                    return null;
                }
                path.Insert(0, item);
            }
            return path;
        }
    }
}
