namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An enum defining the types of native ad formats.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// This is the only member, so any default NativeAdType is CustomTemplate.
        /// </summary>
        CustomTemplate
    }
}
