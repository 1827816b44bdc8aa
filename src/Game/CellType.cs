namespace Game
{
    /// <summary>
    /// cell type
    /// 0: path,  other: block
    /// </summary>
    public enum CellType
    {
        /// <summary>
        /// default(CellType) is Path, not None, because Path holds zero.
        /// </summary>
        None = -1,
        Path = 0,
        Node = 1,
        Block = 100
    }
}
