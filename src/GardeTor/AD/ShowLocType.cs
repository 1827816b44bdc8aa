namespace GardeTor.AD
{
    /// <summary>
    /// 广告展示位置类型
    /// </summary>
    public enum ShowLocType
    {
        /// <summary>
        /// 顶部居中
        /// </summary>
        Top = 0,
        /// <summary>
        /// 中部
        /// </summary>
        Middle = 1,
        /// <summary>
        /// 底部居中
        /// </summary>
        Bottom = 2
    }
}
