/*
 * Sends store-screen interactions to Unity Analytics. Each public method fires one custom event
 * named "InStore" whose single parameter key describes the action and whose value is 1. The
 * methods are grouped for the unlock-everything offer, the remove-ads offer and three coin packs.
 * They keep no state, take no arguments and may be called in any order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Analytics_Store : MonoBehaviour
{

    //Unlock Everything//

    public void OpenedPurchaseUnlockEverything()
    {
        // Every method uses this same event name, so reports tell the actions apart only by the
        // parameter key below.
        var eventName = "InStore";
        // The value 1 is constant, so each call records one occurrence under its key.
        var parameters = new Dictionary<string, object>() {
            { "Pre Purchase Unlock Everything", 1 },
        };
        // CustomEvent returns an AnalyticsResult that is not checked here, so a rejected or
        // dropped event goes unnoticed by callers.
        Analytics.CustomEvent(eventName, parameters);

    }

    public void ClickedYesToPurchase()
    {
        var eventName = "InStore";
        var parameters = new Dictionary<string, object>() {
            { "Tried To Purchase Unlock Everything", 1 },
        };
        Analytics.CustomEvent(eventName, parameters);
    }

    public void ClickedNoToPurchase()
    {
        var eventName = "InStore";
        var parameters = new Dictionary<string, object>() {
            { "Closed Unlock Everything Screen", 1 },
        };
        Analytics.CustomEvent(eventName, parameters);
    }
    //Unlock Everything//


    //Remove Ads//
    public void OpenedPurchaseRemoveAds()
    {
        // Mirrors the unlock-everything trio: open, yes and no each send a distinct key under
        // InStore.
        var eventName = "InStore";
        var parameters = new Dictionary<string, object>() {
            { "Pre Purchase Remove Ads", 1 },
        };
        Analytics.CustomEvent(eventName, parameters);

    }

    public void ClickedYesToRemoveAds()
    {
        var eventName = "InStore";
        var parameters = new Dictionary<string, object>() {
            { "Tried To Purchase Remove Ads", 1 },
        };
        Analytics.CustomEvent(eventName, parameters);
    }

    public void ClickedNoToRemoveAds()
    {
        var eventName = "InStore";
        var parameters = new Dictionary<string, object>() {
            { "Closed Remove Ads Screen", 1 },
        };
        Analytics.CustomEvent(eventName, parameters);
    }
    //Remove Ads//




    //Coins//
    public void OpenedPurchaseCoinsScreen()
    {
        var eventName = "InStore";
        var parameters = new Dictionary<string, object>() {
            { "Opened Coin Screen", 1 },
        };
        Analytics.CustomEvent(eventName, parameters);

    }

    /// <summary>
    /// Each coin pack has its own method and key, so a new pack needs a new method with a distinct
    /// key string.
    /// </summary>
    public void ClickedYesToCoins250()
    {
        var eventName = "InStore";
        var parameters = new Dictionary<string, object>() {
            { "Tried To Purchase 250 Coins", 1 },
        };
        Analytics.CustomEvent(eventName, parameters);
    }

    public void ClickedYesToCoins1000()
    {
        var eventName = "InStore";
        var parameters = new Dictionary<string, object>() {
            { "Tried To Purchase 1000 Coins", 1 },
        };
        Analytics.CustomEvent(eventName, parameters);
    }

    public void ClickedYesToCoins2500()
    {
        var eventName = "InStore";
        var parameters = new Dictionary<string, object>() {
            { "Tried To Purchase 2500 Coins", 1 },
        };
        Analytics.CustomEvent(eventName, parameters);
    }

    public void ClickedNoToCoinsScreen()
    {
        var eventName = "InStore";
        var parameters = new Dictionary<string, object>() {
            { "Closed Coins Screen", 1 },
        };
        Analytics.CustomEvent(eventName, parameters);
    }
    //Coins//
}
