namespace GoogleMobileAds.Api.Mediation.Vungle
{
    /// <summary>
    /// The GDPR Consent Status.
    /// </summary>
    public enum VungleConsent
    {
        /// <summary>
        /// UNKNOWN is first, so it is the default value of an unset field.
        /// </summary>
        UNKNOWN,
        ACCEPTED,
        DENIED
    }
}
