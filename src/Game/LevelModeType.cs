namespace Game
{
    /// <summary>
    /// 关卡类型
    /// </summary>
    public enum LevelModeType
    {
        /// <summary>
        /// 常规
        /// </summary>
        Regular = 0,

        /// <summary>
        /// 六边形
        /// </summary>
        Hexes = 1, 

        /// <summary>
        /// 非规则
        /// </summary>
        Irregular = 2, 

        /// <summary>
        /// 不等比
        /// </summary>
        Unequal = 3, 

        /// <summary>
        /// 庭院迷宫
        /// </summary>
        Courtyard = 4, 

        /// <summary>
        /// 虫洞
        /// </summary>
        Warps = 5, 

        /// <summary>
        /// 鸿沟
        /// </summary>
        Bridges = 6, 

        /// <summary>
        /// 多变
        /// </summary>
        Variety = 7,

        /// <summary>
        /// 时间竞速
        /// </summary>
        TimeTrial = 8,
    }
}
