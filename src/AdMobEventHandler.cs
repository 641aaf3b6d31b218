using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdMobEventHandler : MonoBehaviour {

	public bool debug;
	public InterstitialAd _AdmobInterstitialAd;

	void OnEnable(){

		// An ad object is made on the first enable and kept; the handlers attach to it on every
		// enable. OnDisable detaches from whatever the field holds at that point.
		if (_AdmobInterstitialAd == null)
			_AdmobInterstitialAd = new InterstitialAd (_VGAdsIdScript._AdmobAndroidIntersetialID);
		//Assign delegates to be called on the ad events:
		_AdmobInterstitialAd.OnAdClosed += AdmobInterstitialAd_OnAdClosed;
		_AdmobInterstitialAd.OnAdFailedToLoad += AdmobInterstitialAd_OnAdFailedToLoad;
		_AdmobInterstitialAd.OnAdLeavingApplication += AdmobInterstitialAd_OnAdLeavingApplication;
		_AdmobInterstitialAd.OnAdLoaded += AdmobInterstitialAd_OnAdLoaded;
		_AdmobInterstitialAd.OnAdOpening += AdmobInterstitialAd_OnAdOpening;
	}

	void OnDisable(){
	
		// The field is public and can be null here, and detaching handlers from null would throw.
		if (_AdmobInterstitialAd == null)
			return;
		//Remove the delegates assigned in OnEnable:
		_AdmobInterstitialAd.OnAdClosed -= AdmobInterstitialAd_OnAdClosed;
		_AdmobInterstitialAd.OnAdFailedToLoad -= AdmobInterstitialAd_OnAdFailedToLoad;
		_AdmobInterstitialAd.OnAdLeavingApplication -= AdmobInterstitialAd_OnAdLeavingApplication;
		_AdmobInterstitialAd.OnAdLoaded -= AdmobInterstitialAd_OnAdLoaded;
		_AdmobInterstitialAd.OnAdOpening -= AdmobInterstitialAd_OnAdOpening;
	}

	void AdmobInterstitialAd_OnAdOpening (object sender, EventArgs e)
	{	
		if(debug)
			Debug.Log(this.GetType()+ "- OnAdOpening() was fired ");
		
	}

	void AdmobInterstitialAd_OnAdLoaded (object sender, EventArgs e)
	{	
		if(debug)
			Debug.Log(this.GetType()+ "- OnAdLoaded() was fired ");
		
	}

	void AdmobInterstitialAd_OnAdLeavingApplication (object sender, EventArgs e)
	{	
		if(debug)
			Debug.Log(this.GetType()+ "- OnAdLeavingApplication() was fired ");
		
	}

	void AdmobInterstitialAd_OnAdClosed (object sender, EventArgs e)
	{	
		if(debug)
			Debug.Log(this.GetType()+ "- OnCloseAd() was fired ");
		// This line logs even when debug is off.
		Debug.Log ("Admob Closed");

	}

	void AdmobInterstitialAd_OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
	{	
		if(debug)
			Debug.Log(this.GetType()+ "- OnAdFailedToLoad() was fired ");
		
	}


}
