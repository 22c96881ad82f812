namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a Gender that advertisers can target to show their ads.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so an uninitialised Gender reads as Unknown.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
