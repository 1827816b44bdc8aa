/// <summary>
/// Description: 语言类型
/// </summary>
public enum LangugaeEnum
{
    /// <summary>
    /// 默认读配置表右下角
    /// </summary>
    Default = 0,
    /// <summary>
    /// 中文
    /// </summary>
    ZH_CN,

    /// <summary>
    /// 英文
    /// </summary>
    US_EN,
}
