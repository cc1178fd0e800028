using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;
using UnityEngine.SceneManagement;
public class AdMobManager : MonoBehaviour {

  

	// Use this for initialization
	void Start () {
		RequestInterstitial();
	}

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);

        Debug.Log("Interstitial Ad Request Loaded with adUnitID: " + adUnitId);

    }
    
    public void ShowAd()
    {
        Debug.Log("Status of ad loaded: " + interstitial.IsLoaded());
        if (this.interstitial.IsLoaded())
        {
            Debug.Log("Showing Ad");
            this.interstitial.Show();
            // The close handler is attached only once the ad is really shown; it destroys this
            // interstitial and requests the next one.
            this.interstitial.OnAdClosed += HandleOnAdClosed;
        }
    }

    private void Awake()
    {
        // Only the first instance found is kept in the static field, so it outlives this object.
        if (adm == null)
        {
            adm = GetComponent<AdMobManager>();
        }
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        Debug.Log("Ad Closed Button Clicked");
        this.interstitial.Destroy();
        RequestInterstitial();
    }


    public static AdMobManager adm;
    InterstitialAd interstitial;
}
