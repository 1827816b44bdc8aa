namespace Game
{
    /// <summary>
    /// 游戏阶段
    /// </summary>
    public enum GamePhase
    {
        /// <summary>
        /// 初始化场景
        /// </summary>
        Init,
        /// <summary>
        /// 待开始
        /// </summary>
        Ready,
        /// <summary>
        /// 游戏中
        /// </summary>
        Gaming,
        /// <summary>
        /// 暂停
        /// </summary>
        Pause,
        /// <summary>
        /// 游戏完成
        /// </summary>
        Complete,
    }
}
