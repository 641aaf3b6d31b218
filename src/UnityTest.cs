/*
 * Shows a default Unity ad, but only when one is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityTest : MonoBehaviour {

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
}
