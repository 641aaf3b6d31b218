/*
 * Gives a product's localized price string, or an empty string when the store isn't initialized or
 * the id is unknown.
 */
using UnityEngine.Purchasing;

public static class PriceLocalizer
{
    public static string GetPrice(string productId)
    {
        if (Purchaser.m_StoreController == null)
        {
            return string.Empty;
        }
        Product product = Purchaser.m_StoreController.products.WithID(productId);
        return product == null ? string.Empty : product.metadata.localizedPriceString;
    }
}
