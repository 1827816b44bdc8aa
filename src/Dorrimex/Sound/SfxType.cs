namespace Dorrimex.Sound
{
    /// <summary>
    /// 音频类型
    /// </summary>
    public enum SfxType
    {
        /// <summary>
        /// Implicit values run 0 to 5 in this order; reordering changes them.
        /// </summary>
        Master, BGM, BGS, SE, ME, Voice
    }
}
