namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An in-app purchase request.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// The product id of the purchase.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of the purchase.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
