using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Loads one interstitial at start; ShowAd shows it after a 0.65 s delay.
/// </summary>
public class Reclamiruyu : MonoBehaviour {

	void Start()
	{
		RequestInterstitial ();
	}

	private InterstitialAd interstitial;
	private void RequestInterstitial()
	{
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";

		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd(adUnitId);
		// Create an ad request.
		var request = new GoogleMobileAds.Api.AdRequest.Builder()
			.AddExtra("npa", "1")
			.Build();

		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	public void ShowAd()
	{
		Invoke ("ZapuskReclami", 0.65f);
	}
	void ZapuskReclami()
	{
		if (interstitial.IsLoaded() ) {
			interstitial.Show ();
			// Destroyed after one show, so further ShowAd calls on this object do nothing.
			interstitial.Destroy ();
		}
	}

	void OnDestroy()
	{
		// реклама не нужна после сцены
		if (null != interstitial) {
			interstitial.Destroy ();
		}
	}
}
