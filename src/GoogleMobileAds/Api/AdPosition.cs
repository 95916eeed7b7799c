namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The relative positions on the screen where a banner ad is to be placed.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Top left corner of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Top right corner of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Bottom left corner of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Bottom right corner of the screen.
        /// </summary>
        BottomRight
    }
}
