using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Each method sends one "InStore" custom event with a single key set to 1. Only the key text tells
/// the actions apart, so renaming a key changes what is reported.
/// </summary>
public class Analytics_Store : MonoBehaviour
{

    //Unlock Everything//

    public void OpenedPurchaseUnlockEverything()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Pre Purchase Unlock Everything", 1 },
        };
        Analytics.CustomEvent(U, V);

    }

    /// <summary>
    /// Logs only the unlock-everything attempt, whatever the broader name suggests.
    /// </summary>
    public void ClickedYesToPurchase()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Tried To Purchase Unlock Everything", 1 },
        };
        Analytics.CustomEvent(U, V);
    }

    /// <summary>
    /// Logs closing the unlock-everything screen, not the other store screens.
    /// </summary>
    public void ClickedNoToPurchase()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Closed Unlock Everything Screen", 1 },
        };
        Analytics.CustomEvent(U, V);
    }
    //Unlock Everything//


    //Remove Ads//
    public void OpenedPurchaseRemoveAds()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Pre Purchase Remove Ads", 1 },
        };
        Analytics.CustomEvent(U, V);

    }

    public void ClickedYesToRemoveAds()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Tried To Purchase Remove Ads", 1 },
        };
        Analytics.CustomEvent(U, V);
    }

    public void ClickedNoToRemoveAds()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Closed Remove Ads Screen", 1 },
        };
        Analytics.CustomEvent(U, V);
    }
    //Remove Ads//




    //Coins//
    public void OpenedPurchaseCoinsScreen()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Opened Coin Screen", 1 },
        };
        Analytics.CustomEvent(U, V);

    }

    /// <summary>
    /// The coin amount exists only in the key text, so each pack needs its own method and key.
    /// </summary>
    public void ClickedYesToCoins250()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Tried To Purchase 250 Coins", 1 },
        };
        Analytics.CustomEvent(U, V);
    }

    public void ClickedYesToCoins1000()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Tried To Purchase 1000 Coins", 1 },
        };
        Analytics.CustomEvent(U, V);
    }

    public void ClickedYesToCoins2500()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Tried To Purchase 2500 Coins", 1 },
        };
        Analytics.CustomEvent(U, V);
    }

    public void ClickedNoToCoinsScreen()
    {
        var U = "InStore";
        var V = new Dictionary<string, object>() {
            { "Closed Coins Screen", 1 },
        };
        Analytics.CustomEvent(U, V);
    }
    //Coins//
}
