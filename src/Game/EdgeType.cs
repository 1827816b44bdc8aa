namespace Game
{
    /// <summary>
    /// Cell Edge Type, 4: square, 6: hexagon, default: unknown
    /// </summary>
    public enum EdgeType
    {
        /// <summary>
        /// default(EdgeType) is 0, which matches no member and is not Unknown.
        /// </summary>
        Unknown = -1,
        Square = 4,
        Hexagon = 6
    }
}
