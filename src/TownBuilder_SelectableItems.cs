/*
 * Handles a click on a shop item button. It finds the prefab whose name matches the clicked
 * button, then takes one from stock, spends coins, or opens the buy-with-coins screen, and has the
 * item creator spawn the chosen prefab. FindObjectOfType skips inactive objects, so the HUD and
 * shop references need inspector assignment when their objects start off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TownBuilder_SelectableItems : MonoBehaviour
{
    private TownBuilder_PrefabList prefabList;
    private TownBuild_ItemCreator jellyTownCreation;

    [SerializeField]
    [Header("You need to place this by yourself, as the shop starts as turned off")]
    private TownBuilder_UI_HUD hud;

    [SerializeField] private TownBuilder_UI_BuyWithCoins buyWithCoinsScreen;

    [SerializeField]
    [Header("You need to place this by yourself, as the shop starts as turned off")]
    private TownBuilder_UI_Shop shopWindow;

    private GameObject selectedItemFromMenu;
    [HideInInspector] public GameObject selectedButton;

    private void Awake()
    {
        if (hud == null)
        {
            hud = FindObjectOfType<TownBuilder_UI_HUD>();
        }


        prefabList = FindObjectOfType<TownBuilder_PrefabList>();
        jellyTownCreation = FindObjectOfType<TownBuild_ItemCreator>();

        if (buyWithCoinsScreen == null)
        {
            Debug.LogError("You need to attach the BUY WITH COINS within the menus to this object.");
        }

        if (shopWindow == null)
        {
            Debug.LogError(
                "No shop script found, this needs to be manually placed as it is defaulted to off so the standard find object wont work");
        }
    }

    public void SelectItemFromMenu()
    {
        // Needs the clicked button to be the event system's selected object and its name to match
        // a prefab name, which SetTitleAndIcon sets.
        string selectedItemName = EventSystem.current.currentSelectedGameObject.name;

        selectedButton = EventSystem.current.currentSelectedGameObject;

        foreach (GameObject item in prefabList.PrefabList)
        {
            TownBuilder_ItemButton itemButton = selectedButton.GetComponent<TownBuilder_ItemButton>();

            // A button showing its locked window ends the lookup at once and clears the creator's
            // clicked item.
            if (itemButton.LockedWindow.activeSelf)
            {
                jellyTownCreation.ClickedOnItem = null;
                return;
            }

            if (item.name == selectedItemName)
            {
                selectedItemFromMenu = item;

                // Stock is used first: with stock shown, one unit is deducted and no coins are
                // spent.
                if (itemButton.InStockWindow.activeSelf)
                {
                    itemButton.DeductFromStock();
                    CreateSelectedItem(Vector3.zero);
                    hud.CloseHud();
                    return;
                }

                if (CurrencySystem.Instance.CanAfford(itemButton.CoinCost))
                {
                    CurrencySystem.Instance.SpendMoney(itemButton.CoinCost);
                    CreateSelectedItem(Vector3.zero);
                    hud.CloseHud();
                    return;
                }

                // When there is no stock and not enough coins, the buy screen opens with the icon
                // and cost, and the prefab is only registered with the creator, not created.
                buyWithCoinsScreen.boughtWithCoins = true;
                buyWithCoinsScreen.OpenMe(itemButton.Icon, itemButton.CoinCost);
                jellyTownCreation.SetObjectSelectedFromMenu(selectedItemFromMenu);
            }
        }
    }

    public void CreateSelectedItem(Vector3 pos)
    {
        // Registers selectedItemFromMenu before creating it at pos; both callers above pass the
        // world origin.
        jellyTownCreation.SetObjectSelectedFromMenu(selectedItemFromMenu);
        jellyTownCreation.CreateItem(pos);
    }
}
