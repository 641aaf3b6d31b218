/*
 * Builds one shop button per entry in itemsForSale under WindowParent and sets each button's state
 * from PlayerPrefs. Start first refreshes every item's isUnlocked flag. CreateButtonsForWindow
 * then instantiates buttonPrefab and fills it with cost, stock, title and icon. It then picks one
 * of four displays: coming soon, in stock with a count, prices, or locked. Unlock state lives
 * under the key Icon.name + "Unlocked" and stock counts under name + "Stored", so anything else
 * reading those keys shares this data.
 */
using System.Collections.Generic;
using UnityEngine;

public class TownBuilder_StockAndPricing : MonoBehaviour
{
    [System.Serializable]
    public class TownBuilder_ItemProperties
    {
        public string name;
        public GameObject prefab;
        public Sprite Icon;
        public int coinCost;
        public bool isUnlocked;
        public int amountStored;
        public bool ComingSoon;
        public Catagory myCatagory;
        public enum Catagory
        {
            Props,
            Vegitation,
            Buildings,
            Tracks,
            Obstacles
        }

        /// <summary>
        /// Only the key's presence matters, not its value, so a key written with SetString or
        /// SetInt both count. With no Icon, the flag keeps its serialized value and only a warning
        /// is logged.
        /// </summary>
        public void IsUnlocked() { if (Icon) { isUnlocked = PlayerPrefs.HasKey(Icon.name + "Unlocked"); } else { Debug.LogWarning("Town Builder : No Icon For This Item" + name); } }
    }

    public GameObject buttonPrefab;
    public Transform WindowParent;
    public List<GameObject> createdItems;
    public List<TownBuilder_ItemProperties> itemsForSale;
    public int nextSpot = 0;
    void Start()
    {
        Debug.Log("Opened the " + gameObject.name);
        SetUnlockedItems();
        CreateButtonsForWindow();
    }

        public void SetUnlockedItems()
    {
        foreach (TownBuilder_ItemProperties item in itemsForSale)
        {
            item.IsUnlocked();
        }
    }

    public void CreateButtonsForWindow()
    {
        foreach (TownBuilder_ItemProperties item in itemsForSale)
        {
            GameObject prefab = Instantiate(buttonPrefab, WindowParent, false);
            TownBuilder_ItemButton button = prefab.GetComponent<TownBuilder_ItemButton>();

            // The key is written before IsUnlocked runs, so every item with an Icon reads as
            // unlocked from here on.
            if (item.Icon != null) PlayerPrefs.SetInt(item.Icon.name + "Unlocked", 1);
            item.IsUnlocked();

            button.InitializeButton(item.coinCost, item.amountStored, item.isUnlocked, item.ComingSoon, item.prefab);
            // GetComponentInParent searches WindowParent and its ancestors, and the GameObject
            // found becomes the button's parent tab.
            button.SetParentTab(WindowParent.GetComponentInParent<TownBuilder_StockAndPricing>().gameObject);
            button.SetTitleAndIcon(item.Icon, item.name);

            createdItems.Add(prefab);

            if (item.Icon != null)
            {
                if (item.Icon.name == "thumb_tree_bubblePink")
                {
                    if (!PlayerPrefs.HasKey("GaveFreeTree"))
                    {
                        // This is written before the stock read below in the same pass, so on
                        // first launch this item's button already shows a stock of 3.
                        PlayerPrefs.SetInt(item.name + "Stored", 3);
                        PlayerPrefs.SetInt("GaveFreeTree", 1);
                    }
                }
            }
            else
            {
                Debug.LogWarning("Town Builder : We don't have an Icon for this item" + item.name);
            }

            if (item.ComingSoon)
            {
                button.ShowComingSoon();
            }
            else if (item.isUnlocked)
            {
                // A missing key yields 0, which routes the item to the price display.
                item.amountStored = PlayerPrefs.GetInt(item.name + "Stored");
                button.AmountStored = item.amountStored;

                if (item.amountStored > 0)
                {
                    button.ShowInStock();
                    button.UpdateInStock(item.amountStored);
                }
                else
                {
                    button.ShowPrices();
                }

            }
            else
            {
                button.ShowLocked();
            }

        }
    }

    public void SetButtonState(GameObject g)
    {
    }

    public void Sort()
    {

    }
}
