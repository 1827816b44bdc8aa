namespace Game
{
    /// <summary>
    /// game mode
    /// </summary>
    public enum GameMode
    {
        /// <summary>
        /// Normal is 0, so an unset GameMode reads as Normal.
        /// </summary>
        Normal,
        TimeTrail
    }
}
