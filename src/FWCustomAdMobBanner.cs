/*
 * Sets up a smart banner that is shown, a rectangle banner kept hidden and an interstitial loaded
 * in Awake. ShowInterstitial only shows the interstitial; what follows is decided in
 * HandleInterAdClosed. That handler resets the ad level count, loads the next interstitial, then
 * resumes at most one pending move: home, the same level again or the next level, checked in that
 * order.
 */
using UnityEngine;
using GoogleMobileAds.Api;

// バナー広告とインタースティシャル広告

public class FWCustomAdMobBanner : MonoBehaviour
{
	[System.NonSerialized]
	public BannerView smartBanner;
	[System.NonSerialized]
	public BannerView recBanner;
	[System.NonSerialized]
	public InterstitialAd interAd;

	void Awake ()
	{
		smartBanner = new BannerView ("SmartBanner");
		smartBanner.Show ();
		recBanner = new BannerView ("RectangleBanner");
		recBanner.Hide ();
		interAd = new InterstitialAd ("Interstitial");
		interAd.OnAdClosed += HandleInterAdClosed;
		interAd.LoadAd (new AdRequest ());
	}

	public void ShowInterstitial ()
	{
		interAd.Show ();
	}

	// 広告を閉じた後、表示前に設定されたフラグの処理を行う
	void HandleInterAdClosed (object sender, System.EventArgs args)
	{
		FWUtilizeInformation.loadedAdLevelCount = 0;
		interAd.LoadAd (new AdRequest ());

		// Each flag is cleared before its load so a later close does not repeat it; the matching
		// script must be in the scene for FindObjectOfType to find it.
		if (FWUtilizeInformation.interAdHome) {
			FWUtilizeInformation.interAdHome = false;
			FindObjectOfType<FWClickLPConfirmHome> ().LoadAppName ();
		} else if (FWUtilizeInformation.interAdAgainLevel) {
			FWUtilizeInformation.interAdAgainLevel = false;
			FindObjectOfType<FWLoadAgainLevel> ().LoadAgainLevel ();
		} else if (FWUtilizeInformation.interAdNextLevel) {
			FWUtilizeInformation.interAdNextLevel = false;
			FindObjectOfType<FWLoadNextLevel> ().LoadNextLevel ();
		}
	}
}
