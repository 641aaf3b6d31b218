/*
 * Drives the zone-complete reward panel: shows it, and claims coins, gems or a bag. Only
 * ClaimCoins goes on to Close, which loads the worlds store behind a loading screen and
 * reactivates the double-currency button.
 */
using UnityEngine;

using DoozyUI;
using UnityEngine.SceneManagement;

public class WorldComplete : MonoBehaviour
{
    public void Show()
    {
        UIManager.ShowUiElement("ZoneUnlocked", "LevelMenu");
    }

    public void Close()
    {
        SceneManager.LoadScene("Store_worlds");
        LoadingScreenManager.instance.ShowLoadingScreen(LoadinScreenType.randomBgRandomText);
        FindObjectOfType<GameScript>().doubleCurrencyButton.SetActive(true);
    }

    public void ClaimCoins()
    {
        CurrencySystem.Instance.AddMoney(1000);
        Close();
    }

    public void ClaimGems()
    {
        GemCurrency.Instance.AddGems(40, "Zone Complete");
        UIManager.ShowUiElement("GemSelected", "LevelMenu");
    }

    public void ClaimBag()
    {
        FindObjectOfType<GolfBagController>().AwardBag(BagTypes.SportsBag, 0, 0);
        UIManager.ShowUiElement("BagSelected", "LevelMenu");
    }
}
