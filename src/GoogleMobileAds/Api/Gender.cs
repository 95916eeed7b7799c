namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender options for ad requests.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender is not specified.
        /// </summary>
        Unknown,

        /// <summary>
        /// Refers to a male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Refers to a female gender.
        /// </summary>
        Female
    };
}
