namespace GardeTor.AD
{
    /// <summary>
    /// Top 0 and Bottom 2 line up with ShowLocType; 1 is absent.
    /// </summary>
    public enum ADLocation
    {
        /// <summary>
        /// top
        /// </summary>
        Top = 0,
        /// <summary>
        /// bottom
        /// </summary>
        Bottom = 2,
    }
}
