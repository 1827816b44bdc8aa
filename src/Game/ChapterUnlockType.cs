namespace Game
{
    /// <summary>
    /// 章节解锁方式
    /// </summary>
    public enum ChapterUnlockType
    {
        /// <summary>
        /// 解锁新章节后，默认解锁该章节第一关
        /// </summary>
        UnlockFirstLevel = 0,
        /// <summary>
        /// 使用金币解锁章节
        /// </summary>
        UnlockWithCoin = 1,
    }
}
