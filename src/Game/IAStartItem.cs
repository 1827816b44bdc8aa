using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// An item the A* search walks over: its costs, how often it may be passed, and its
    /// neighbours given the item it was entered from.
    /// </summary>
    public interface IAStartItem
    {
        int F { get; set; }
        int G { get; set; }
        int H { get; set; }
        int PassCount { get; set; }
        int PassLimit { get; set; }
        IAStartItem Parent { get; set; }

        int CalcG(IAStartItem start);
        int CalcH(IAStartItem end);
        int CalcF();
        AStarItemType GetAStarItemType();
        IList<IAStartItem> GetNeighbors(IAStartItem previous);
    }
}
