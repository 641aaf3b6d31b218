/*
 * Manages interstitial ads from Unity Ads and Google Mobile Ads through one persistent instance.
 * OnEnable creates an AdMob interstitial whose loaded, failed and closed events each hide the
 * GameScript loading screen, and OnDisable removes those handlers. Start marks the object
 * persistent and, when AutoInitAds is set, initialises Unity Ads. LoadAd, unless "AdsRemoved"
 * exists in PlayerPrefs, calls ShowUnity. ShowUnity plays a Unity ad when UnityAdsHelper reports
 * ready, and otherwise hands off to ShowGoogle if the AdMob interstitial has loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class Torlarix_AdsHandler : MonoBehaviour
{

    //Unity//
    [Tooltip("The Ad ID Provided By Robin For Unity")]
    public string unityAdId;
    //Unity//

    //Admob//
    [Tooltip("The Ad ID Provided By Robin For Google")]
    public string admobAdId;

    private InterstitialAd _AdmobInterstitialAd;

    public bool admobadspreloaded;



    //Admob//

    [Tooltip("Allows for the testing in the editor")]
    public bool isInTestMode;
    [Tooltip("Do you want to enable unity remote? ")]
    public bool RemoteEnabled;

    public static Torlarix_AdsHandler Instance;

    [Tooltip("Do you want to initialize ads on start?")]
    public bool AutoInitAds = true;

    [Tooltip("What Style Ads Do you want? Unity, Admob, Or a mix? This is more than likley going to be pulled from unity remote but you can set it yourself")]
    public string AdNetwork = "Mix";

    /// <summary>
    /// Start sets this back to 5, so a value entered in the Inspector does not survive.
    /// </summary>
    public int adFrequency = 5;

    [SerializeField]
    public int SetAdIndex = -1;

    private bool showUnity;


    #region Admob Events

    private void OnEnable()
    {
        _AdmobInterstitialAd = new InterstitialAd(_VGAdsIdScript._AdmobAndroidIntersetialID);
        _AdmobInterstitialAd.OnAdFailedToLoad += _AdmobInterstitialAd_OnAdFailedToLoad;
        _AdmobInterstitialAd.OnAdLoaded += _AdmobInterstitialAd_OnAdLoaded;
        _AdmobInterstitialAd.OnAdClosed += _AdmobInterstitialAd_OnAdClosed;
    }

    /// <summary>
    /// All three handlers need a GameScript in the scene, found by FindObjectOfType on every call.
    /// </summary>
    private void _AdmobInterstitialAd_OnAdClosed(object sender, System.EventArgs e)
    {
        FindObjectOfType<GameScript>().DisableLoadingScreen();
    }

    private void _AdmobInterstitialAd_OnAdLoaded(object sender, System.EventArgs e)
    {
        FindObjectOfType<GameScript>().DisableLoadingScreen();
        Debug.Log(this.GetType() + " - OnAdLoadedded() Fired.");
    }

    private void _AdmobInterstitialAd_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        FindObjectOfType<GameScript>().DisableLoadingScreen();
        Debug.Log(this.GetType() + " - OnAdFailedToLoadoad Fired.");
    }

    private void OnDisable()
    {
        _AdmobInterstitialAd.OnAdFailedToLoad -= _AdmobInterstitialAd_OnAdFailedToLoad;
        _AdmobInterstitialAd.OnAdLoaded -= _AdmobInterstitialAd_OnAdLoaded;
        _AdmobInterstitialAd.OnAdClosed -= _AdmobInterstitialAd_OnAdClosed;
    }
    #endregion


    public void ShowAdvert()
    {

    }

    #region init all ad networks
    void Awake()
    {
        // The first handler becomes Instance and survives scene loads; a later copy destroys its own
        // object.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        adFrequency = 5;
        // Called in Start rather than Awake, so the object is kept across scene loads only once
        // Start has run.
        DontDestroyOnLoad(this);
        if (AutoInitAds)
        {


            this.InitAdNetworks();
        }
    }

    /*Initialize Admob*/
    public void InitAdmob()
    {
        // Builds a new interstitial from admobAdId, replacing the one made in OnEnable; no event
        // handlers are attached to it here.
        _AdmobInterstitialAd = new InterstitialAd(admobAdId);
    }

    /*Initialize Unity Ads*/
    public void InitUnity()
    {
        Advertisement.Initialize(unityAdId, isInTestMode);
        Debug.Log("Unity Was Not initialized so we are initialzing now");
    }

    /*Initializes All Networks*/
    public void InitAdNetworks()
    {
       

      
            InitUnity();
       

      
    }
    #endregion


    //Show's Unity Ad
    public void ShowUnity()
    {
        Debug.Log("ADDDDDDD :::::::::::::: Showing Unity");
        if (UnityAdsHelper.IsReady())
        {
            GameScript gamescript = FindObjectOfType<GameScript>();
            // The same DisableLoadingScreen is passed for every callback slot, so the loading
            // screen is hidden whichever outcome UnityAdsHelper reports.
            UnityAdsHelper.ShowAd("video", gamescript.DisableLoadingScreen, gamescript.DisableLoadingScreen, gamescript.DisableLoadingScreen, gamescript.DisableLoadingScreen);
            return;

        }
        else if (_AdmobInterstitialAd.IsLoaded() == true)
        {
            ShowGoogle();
        }





    }

    /*Show's Google Ad*/
    public void ShowGoogle()
    {
        
    }

    /*Load Ad For Popup on the map*/
    public void LoadAd()
    {
        // Only the key's presence matters; its stored value is never read.
        if (PlayerPrefs.HasKey("AdsRemoved"))
            return;
        
            this.ShowUnity();
    }

    public void NextAdCompany()
    {
        // showUnity starts false, so calls alternate: the first shows a Unity ad, the second does
        // nothing, and the third shows one again.
        showUnity = !showUnity;
        if (showUnity == true)
        {
            this.ShowUnity();
            return;
        }

    }

    public void IncrementIndexer()
    {
        SetAdIndex++;
    }


    /// <summary>
    /// Waits one second, then requests an AdMob interstitial; the outcome reaches the OnAdLoaded or
    /// OnAdFailedToLoad handler.
    /// </summary>
    private IEnumerator CR_WaitToCacheAd()
    {
        yield return new WaitForSeconds(1);
        AdRequest request = new AdRequest.Builder().Build();

        _AdmobInterstitialAd.LoadAd(request);
    }
    private int adccounter = 0;
    public void nextcompany()
    {
        if (vg_interstitial.addcomarray == null)
            return;
        // Wraps adccounter through the array's indices; with three entries it goes 1, 2, 0, 1.
        // With one or zero entries it stays put.
        if (vg_interstitial.addcomarray.Length > 1)
        {
            adccounter++;
            if (adccounter >= vg_interstitial.addcomarray.Length)
                adccounter = 0;
        }
    }


}
