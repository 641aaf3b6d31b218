namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This interface provides the ability to process an in-app purchase.
    /// Implement this interace to define custom in-app purchase behavior.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the in-app purchase.
        /// </summary>
        /// <param name="purchase">Purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
