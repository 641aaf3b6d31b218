using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class AdmobVGScript : MonoBehaviour {

	private static AdmobVGScript _instance;

	public static AdmobVGScript Instance{
		get{ return _instance; }
	}



	InterstitialAd interstitial;

	// Use this for initialization
	void Awake () {

		if (_instance == null) {
			DontDestroyOnLoad (this.gameObject);
			_instance = this;
		} else if (_instance != this) {
			
			Destroy(this.gameObject);
		}


	
	}


	public void InitIntersetialAd(){

		string adUnitId;

		//load admob intersetial
		adUnitId = _VGAdsIdScript._AdmobAndroidIntersetialID;


		interstitial = new InterstitialAd (adUnitId);
		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd (request);




		interstitial.OnAdClosed += _interstitial_OnAdClosed;
		interstitial.OnAdFailedToLoad += _interstitial_OnAdFailedToLoad;
		interstitial.OnAdLeavingApplication += _interstitial_OnAdLeavingApplication;
		interstitial.OnAdLoaded += _interstitial_OnAdLoaded;
		interstitial.OnAdOpening += _interstitial_OnAdOpening;





		if (interstitial.IsLoaded()){
			Torlarix_AdsHandler.Instance.admobadspreloaded = true;
		}


	}

	public void ShowAdmob(){
		interstitial.Show ();
	}

	void _interstitial_OnAdOpening (object sender, EventArgs e)
	{	
		Debug.Log(this.GetType()+ "- OnAdOpening() was fired "   );
	}

	void _interstitial_OnAdLoaded (object sender, EventArgs e)
	{	
		Debug.Log(this.GetType()+ "- OnAdLoaded() was fired "   );

		Torlarix_AdsHandler.Instance.admobadspreloaded = true;
	}

	void _interstitial_OnAdLeavingApplication (object sender, EventArgs e)
	{	
		Debug.Log(this.GetType()+ "- OnAdLeavingApplication() was fired "   );

		GameObject.FindObjectOfType<GameScript> ().DisableLoadingScreen ();

	}

	void _interstitial_OnAdClosed (object sender, EventArgs e)
	{	
		Debug.Log(this.GetType()+ "- OnCloseAd() was fired "   );

		GameObject.FindObjectOfType<GameScript> ().DisableLoadingScreen ();

	}

	void _interstitial_OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
	{	
		Debug.Log(this.GetType()+ "- OnAdFailedToLoad() was fired "   );

		Torlarix_AdsHandler.Instance.admobadspreloaded = false;



		GameObject.FindObjectOfType<GameScript> ().DisableLoadingScreen ();

	}


}
