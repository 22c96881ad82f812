namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the type of custom native ad format.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure is 0, so an uninitialised resolution reads as Failure.
        /// </summary>
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
