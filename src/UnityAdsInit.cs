/*
 * Initializes Unity Ads once, caps the frame rate at 30, and clears the saved reward-ad count at
 * every launch.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsInit : MonoBehaviour
{
    void Start()
    {

        if (!Advertisement.isInitialized)
        {

            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }

        Application.targetFrameRate = 30;

        PlayerPrefs.DeleteKey("townBuilderNotEnoughCoinsAdsLeft"); // RESER EVERY TIME THE APP OPENS
    }
}
