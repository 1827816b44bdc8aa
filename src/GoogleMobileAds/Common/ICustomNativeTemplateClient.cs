namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// Reads the assets of a loaded custom template native ad by asset name.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        /// <summary>
        /// Returns an image asset as raw bytes for the given asset name.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Lists the asset names of this ad.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns the text associated with a string key.
        ///
        /// <param name="key"> A key corresponding to the desired text.</param>
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Notify Admob native ad clicked.
        ///
        /// <param name="assetName"> A key corresponding to the clicked asset name.</param>
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Notify Admob native ad impression.
        /// </summary>
        void RecordImpression();
    }
}
