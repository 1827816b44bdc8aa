namespace Game
{
    /// <summary>
    /// Whether the A* search may route through an item.
    /// </summary>
    public enum AStarItemType
    {
        Pass = 0,
        NotPass = 1,
    }
}
