/// <summary>
/// Holds a single compile-time string constant for other code to read.
/// </summary>
public static class _VGAdsIdScript
{
    public const string _AdmobAndroidIntersetialID = "YOUR_ADMOB_INTERSTITIAL_ID";
}
