/*
 * Login methods offered through the SDK: channel one-tap, QQ or WeChat.
 */
namespace GardeTor.SDK
{
    public enum SdkLoginType
    {
        /// <summary>
        /// 渠道一键登录
        /// </summary>
        Channel,
        QQ,
        WeChat
    }
}
