/*
 * Wraps Unity Ads so callers pass plain callbacks instead of handling ShowResult. ShowAd first
 * checks that the placement is ready; if it is not, it calls notReady and stops. Otherwise it
 * shows the ad and sends Finished, Skipped or any other result to the matching callback.
 */
using System;
using UnityEngine.Advertisements;

public static class UnityAdsHelper
{
    public static bool IsReady()
    {
        return Advertisement.IsReady();
    }

    public static void ShowAd(string placement, Action finished, Action skipped, Action failed, Action notReady)
    {
        if (!Advertisement.IsReady(placement))
        {
            notReady();
            return;
        }

        Advertisement.Show(placement, new ShowOptions
        {
            resultCallback = result =>
            {
                switch (result)
                {
                    case ShowResult.Finished:
                        finished();
                        break;
                    case ShowResult.Skipped:
                        skipped();
                        break;
                    default:
                        failed();
                        break;
                }
            }
        });
    }
}
