namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An enum that defines a view's position on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Values are numbered from 0 in declaration order, so reordering shifts every later
        /// member.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
