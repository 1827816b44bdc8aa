namespace Game
{
    /// <summary>
    /// Cell was already block some path or not
    /// </summary>
    public enum CellStatus
    {
        /// <summary>
        /// Don't on path edge
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Ok its on the path edge already
        /// </summary>
        Pass = 1,
    }
}
