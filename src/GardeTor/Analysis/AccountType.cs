namespace GardeTor.Analysis
{
    /// <summary>
    /// 账号类型
    /// </summary>
    public enum AccountType {
        /// <summary>
        /// Values are explicit, so reordering members keeps the stored numbers unchanged.
        /// </summary>
        Default = 0,//非以上方式的电话/邮箱/数字账号等
        QQ = 1,// QQ认证
        WeChat = 2,// 微信认证
        Google = 3,// Google认证
        Other = 999, //其他
    }
}
