namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Custom in-app purchase processing interface.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the in-app purchase.
        /// </summary>
        /// <param name="purchase">Custom ad in-app purchase information.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
