/*
 * Shows a rewarded ad for the "miniGolfStore200Coins" placement. When it reports Finished, it
 * grants 200 coins, logs analytics and hides this object, so the reward can't be claimed again
 * while it stays hidden.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Advertisements;

public class MiniGolfStore_RewardCoins : MonoBehaviour
{
    public void StartRewardVideoFor200Coins()
    {

        ShowOptions options = new ShowOptions { resultCallback = AdCallbackhandlerFor200Coins };

        // If the placement isn't ready, nothing is shown and no callback runs.
        if (Advertisement.IsReady("miniGolfStore200Coins"))
        {
            Advertisement.Show("miniGolfStore200Coins", options);
        }
    }

    void AdCallbackhandlerFor200Coins(ShowResult result)
    {
        // Only Finished is handled; skipped or failed results grant nothing.
        switch (result)
        {
            case ShowResult.Finished:
                CurrencySystem.Instance.AddMoney(200);
                FirebaseAnalytics.LogEvent("Mini Golf Store 200 Coins Reward Video Finished");
                FirebaseAnalytics.SetUserProperty("reward_video_user", "finished_reward_Video");
                
                gameObject.SetActive(false);
                break;
        }
    }
}
