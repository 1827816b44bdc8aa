namespace GoogleMobileAds.Common.Mediation.Vungle
{
    using GoogleMobileAds.Api.Mediation.Vungle;

    /// <summary>
    /// Sets and reads the GDPR consent status kept in the Vungle SDK.
    /// </summary>
    public interface IVungleClient
    {
        /// <summary>
        /// Updates the Consent status in the Vungle SDK.
        ///
        /// <param name="consentStatus"> The consent status.</param>
        /// </summary>
        void UpdateConsentStatus(VungleConsent consentStatus);

        /// <summary>
        /// Returns the Vungle Consent Status
        /// </summary>
        VungleConsent GetCurrentConsentStatus();
    }
}
