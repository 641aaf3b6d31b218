namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A demographic info representing a gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender is not specified.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The user is male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// The user is female.
        /// </summary>
        Female = 2
    }
}
