/*
 * Confirmation window for buying the selected shop item with coins, plus a limited rewarded ad
 * that grants coins. BuyWithCoins reads the cost from the selected button, spends it, refreshes
 * the HUD, places the item and closes. If coins fall short, it opens the coin purchase screen. The
 * remaining-ad count is kept in PlayerPrefs and drops only when a video finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DoozyUI;
using Firebase.Analytics;

public class TownBuilder_UI_BuyWithCoins : GuiWindow
{
	public AudioSource audioSource;
	public AudioClip audioClip;
	public TownBuilder_SelectableItems menuSelection;
	public TownBuilder_UI_BuyCoinsScreen buyCoins;
	public TownBuilder_UI_HUD hud;
	public TownBuilder_UI_Shop shop;
	public Text amountInCoinsLabel;
	public Image productImage;
    public GameObject rayCatcher;
	public bool boughtWithCoins;
    private int itemCost;

    public Button rewardVideoButton;

    public int adsLeft;

    public Text adsLeftLabel;

	void Start()
	{
        // Defaults to 3 when the key is absent; UnityAdsInit deletes that key at every launch, so
        // each session starts with 3 rewarded ads.
        adsLeft = PlayerPrefs.GetInt("townBuilderNotEnoughCoinsAdsLeft", 3);
        audioSource = Camera.main.GetComponent<AudioSource>();
	}

    void SetItemSprite(Sprite sprite)
    {
        productImage.sprite = sprite;
    }

    void SetItemPrice(int amountInCoins)
    {
        amountInCoinsLabel.text  = amountInCoins.ToString();
    }

	public void OpenMe(Sprite sprite, int cost)
	{
		OpenWindow(Vector3.down * 600f,0.5f);
        SetItemSprite(sprite);
        SetItemPrice(cost);

	}


	public void Exit(ButtonBehaviour button)
	{

        CloseWindow(Vector3.down * 600f, 0f);
		shop.OpenShop();
	}

    public void CloseAfterPurchase()
    {
        
        CloseWindow(Vector3.down * 600f, 0.25f);
        hud.CloseHud();

    }

	public void BuyWithCoins()
	{
		// The cost always comes from the TownBuilder_ItemButton on menuSelection.selectedButton,
		// so a button must be selected before this runs.
		if (CurrencySystem.Instance.CanAfford(menuSelection.selectedButton.GetComponent<TownBuilder_ItemButton>().CoinCost))
		{
			CurrencySystem.Instance.SpendMoney(menuSelection.selectedButton.GetComponent<TownBuilder_ItemButton>().CoinCost);

            hud.UpdateHudValues();

			audioSource.PlayOneShot(audioClip);
			// Spending happens before the item is created, and the HUD refresh right after
			// spending makes the coin label show the new balance.
			menuSelection.CreateSelectedItem(Vector3.zero);
            CloseAfterPurchase();
            // The event uses the item's button name as the parameter key and its coin cost as the
            // value.
            UnityEngine.Analytics.Analytics.CustomEvent("Items - Bought With Coins", new System.Collections.Generic.Dictionary<string, object>()
            {
                
                { 

                    menuSelection.selectedButton.GetComponent<TownBuilder_ItemButton>().ButtonName,
                    menuSelection.selectedButton.GetComponent<TownBuilder_ItemButton>().CoinCost
                }
            });
		}
		else
		{
            buyCoins.OpenWindow(Vector3.down * 600f, 0.5f);
		}
	}

	public void ClickedGetGems()
	{
	}

    public void StartRewardVideoForDoubleCurrency()
    {
                // The button stays usable while ads remain; if the placement is not ready, nothing
                // is shown and no ad is used up.
                if (adsLeft > 0)
       {
            rewardVideoButton.interactable = true;
            ShowOptions options = new ShowOptions { resultCallback = AdCallbackhandlerForDouble };

            if (Advertisement.IsReady("townBuilderNotEnoughCoins"))
            {
                Advertisement.Show("townBuilderNotEnoughCoins", options);
                return;
            }
       }
       else
       {
           rewardVideoButton.interactable = false;
       }
    }

    void AdCallbackhandlerForDouble(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                break;
            case ShowResult.Skipped:
                break;
            // Only a finished video pays 200 coins and uses up one ad; failed or skipped ones
            // change nothing. For example, with 3 left, a finished ad stores 2.
            case ShowResult.Finished:
                CurrencySystem.Instance.AddMoney(200f);


                FirebaseAnalytics.LogEvent("TownBuilder_NotEnoughCoins_Reward_Video_Finished");
                FirebaseAnalytics.SetUserProperty("reward_video_user","finished_reward_Video");

                adsLeft -= 1;
                PlayerPrefs.SetInt("townBuilderNotEnoughCoinsAdsLeft", adsLeft);
                UpdateAdLeftCounter();



                break;
        }
    }

    public void UpdateAdLeftCounter()
    {
        adsLeftLabel.text = adsLeft.ToString();
    }
}
