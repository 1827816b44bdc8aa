namespace GoogleMobileAds.Api
{
    /// <summary>
    ///     Represents a location on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Values are numbered in declaration order, so inserting one shifts every later value.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    /// <summary>
    ///     Represents a user’s gender.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }

    /// <summary>
    ///     Represents the different types of Native Ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template is the only native ad type listed.
        /// </summary>
        CustomTemplate
    }
}
