/*
 * Handles the button that leaves the confirmation panel for AppNameScene; when an interstitial ad
 * is loaded it shows that ad first instead of loading the scene directly.
 */
using UnityEngine;

// LevelPlay確認パネルメニューの終了ボタンのクリックに対する動作

public class FWClickLPConfirmHome : MonoBehaviour
{
	private FWManageGui fmgi;

	void Awake ()
	{			
		fmgi = GameObject.Find ("LevelManager").GetComponent<FWManageGui> ();
	}
	
	void OnPress (bool isDown)
	{
		if (isDown) {
			fmgi.DisableMainCameraEvent ();
		} else {
			fmgi.EnableMainCameraEvent ();
		}
	}

	void OnClick ()
	{
		FWCustomAdMobBanner admob = GameObject.Find("AdBanner").GetComponent<FWCustomAdMobBanner>();
		// interAdHome is set before the ad is shown, so it is already true by the time the ad
		// closes.
		if(admob.interAd.IsLoaded()){
			FWUtilizeInformation.interAdHome = true;
			enabled = false;
			admob.ShowInterstitial();
		}else{
			LoadAppName ();
		}
	}

	public void LoadAppName ()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene ("AppNameScene");
	}
}
