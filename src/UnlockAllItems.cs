using UnityEngine;
/// <summary>
/// This class is used to unlock all items in the shop.
/// It simply loops through the tabs in the shop
/// and sets the player prefs for each each item in the shop
/// </summary>

public class UnlockAllItems : MonoBehaviour
{
    public TownBuilder_UI_Shop shop;
    public void Awake()
    {
        shop = FindObjectOfType<TownBuilder_UI_Shop>();
    }
    public void Unlock()
    {
        foreach (var tab in shop.Tabs)
        {
            TownBuilder_StockAndPricing stockAndPricing = tab.GetComponent<TownBuilder_StockAndPricing>();
            foreach (var item in stockAndPricing.itemsForSale)
            {
                PlayerPrefs.SetString(item.Icon.name + "Unlocked", "Unlocked");
            }
        }
    }
}
