namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Default in-app purchase processing interface.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the results of the default in-app purchase.
        /// </summary>
        /// <param name="result">An in-app purchase result.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Returns whether the purchase is valid.
        /// </summary>
        /// <returns><c>true</c>, if valid purchase, <c>false</c> otherwise.</returns>
        /// <param name="sku">Sku.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the Google Play public key.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }
    }
}
