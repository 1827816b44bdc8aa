namespace GardeTor.Analysis
{
    /// <summary>
    /// Names of the analytics events the ad layer sends.
    /// </summary>
    public static class EventString
    {
        public const string AD_Banner_Show = "AD_Banner_Show";
        public const string AD_Interstitial_Show = "AD_Interstitial_Show";
        public const string AD_RewardedVideo_Load = "AD_RewardedVideo_Load";
        public const string AD_RewardedVideo_Show = "AD_RewardedVideo_Show";
        public const string AD_RewardedVideo_Reward = "AD_RewardedVideo_Reward";
    }
}
