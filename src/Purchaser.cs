/*
 * Registers every listed id as a consumable and initializes Unity IAP with itself as listener. On
 * success the controller is kept in a static, where BuyItem and PriceLocalizer read it; until then
 * BuyItem only logs. Failures and purchases are logged, and ProcessPurchase returns Complete, so
 * IAP treats each purchase as finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Shared by all instances; it stays null if initialization fails.
    /// </summary>
    public static IStoreController m_StoreController;

    public List<string> productIds = new List<string>();

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in productIds)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyItem(string productId)
    {
        if (m_StoreController == null)
        {
            Debug.Log("Purchaser: store not initialized, cannot buy " + productId);
            return;
        }
        m_StoreController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Purchaser: initialization failed " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchaser: purchased " + e.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchaser: purchase of " + product.definition.id + " failed: " + reason);
    }
}
