/*
 * Trades gems for coins in three fixed bundles whose gem prices are set on the component. Each buy
 * checks the gem balance, then spends the gems, adds the coins and hides this screen. If the gems
 * fall short, it shows GemScreen instead. CloseMe logs an analytics event and brings the HUD back
 * before closing.
 */
using UnityEngine;
using UnityEngine.UI;




// ===================================
//  Coins Gui Window
// ===================================
public class TownBuilder_UI_BuyCoinsScreen : GuiWindow
{


    public TownBuilder_UI_HUD hud;

    public int Coins1000CostInGems;
    public int Coins10000CostInGems;
    public int Coins100000CostInGems;


    public GameObject GemScreen;

    public  void CloseMe(ButtonBehaviour button)
    {
        UnityEngine.Analytics.Analytics.CustomEvent("Coins ", new System.Collections.Generic.Dictionary<string, object>()
        {
            { "Closed Coins Screen ", 1 }
        });

        // The HUD is reopened only on this path; a successful purchase just deactivates the
        // screen.
        hud.OpenHUD();
        CloseWindow(0f, 0f);
    }

    public void Buy1000Coins()
    {
        // Affordability is checked before spending, so a failed check leaves both balances
        // untouched and falls through to the gem screen.
        if(GemCurrency.Instance.CanAfford(Coins1000CostInGems))
        {
            GemCurrency.Instance.SpendGems(Coins1000CostInGems, "Buying 1000 Coins");
            CurrencySystem.Instance.AddMoney(1000);
            gameObject.SetActive(false);
            return;
        }
        OpenGemBuyScreen();

    }

    public void Buy10000Coins()
    {
        if(GemCurrency.Instance.CanAfford(Coins10000CostInGems))
        {
            GemCurrency.Instance.SpendGems(Coins10000CostInGems, "Buying 10000 Coins");
            CurrencySystem.Instance.AddMoney(10000);
            gameObject.SetActive(false);
            return;
        }
        OpenGemBuyScreen();

    }

    public void Buy100000Coins()
    {
        if (GemCurrency.Instance.CanAfford(Coins100000CostInGems))
        {
            GemCurrency.Instance.SpendGems(Coins100000CostInGems, "Buying 100000 Coins");
            CurrencySystem.Instance.AddMoney(100000);
            gameObject.SetActive(false);
            return;
        }
        OpenGemBuyScreen();

    }

    public void OpenGemBuyScreen()
    {
        GemScreen.SetActive(true);
        gameObject.SetActive(false);

    }
}
