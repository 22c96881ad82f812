namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Custom in-app purchase interface.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product ID.
        /// </summary>
        /// <value>The in-app purchase's product ID.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of this purchase.
        /// </summary>
        /// <param name="resolution">Whether or not the purchase was completed.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
