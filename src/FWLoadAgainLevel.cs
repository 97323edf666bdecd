/*
 * Retry button that reloads LevelScene. When interstitials are enabled and enough levels have been
 * played, a loaded interstitial is shown first and the reload is left to code run after the ad.
 */
using UnityEngine;

// 再挑戦ボタンのクリックに関する動作

public class FWLoadAgainLevel : MonoBehaviour
{

	void Start ()
	{
	}

	void OnClick ()
	{
		// Example: with a span of 3, a count of 3 or more qualifies and 2 does not. A span of 0
		// never shows an ad.
		if (FWUtilizeInformation.interstitialLevelSpan != 0 && FWUtilizeInformation.interstitialLevelSpan <= FWUtilizeInformation.loadedAdLevelCount) {  // インタースティシャル広告設定ありかつ設定回数以上プレイ
			FWCustomAdMobBanner admob = GameObject.Find ("AdBanner").GetComponent<FWCustomAdMobBanner> ();
			if (admob.interAd.IsLoaded ()) {  // インタースティシャル広告ロード済み
				FWUtilizeInformation.interAdAgainLevel = true;
				enabled = false;  // インタースティシャル広告OnAdClosedで処理決定
				admob.ShowInterstitial ();  // インタースティシャル広告表示
			} else {  // インタースティシャル広告未ロード
				LoadAgainLevel ();
			}
		} else {  // インタースティシャル広告設定無し又は設定回数未達成
			LoadAgainLevel ();
		}
	}

	public void LoadAgainLevel ()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene ("LevelScene");
	}
}
