/*
 * Next button, hidden on the very last level of the current section. A click may show a loaded
 * interstitial first; otherwise the level, step and grade counters advance and LevelScene reloads.
 */
using UnityEngine;

// 次へボタンのクリックに関する動作

public class FWLoadNextLevel : MonoBehaviour
{
	void Start ()
	{
		// Section, grade and step numbers are 1-based, hence the -1 when indexing maxGradeNumber
		// and maxStepNumber.
		if (FWUtilizeInformation.loadedGradeNumber == FWUtilizeInformation.maxGradeNumber [FWUtilizeInformation.loadedSectionNumber - 1]
			&& FWUtilizeInformation.loadedStepNumber == FWUtilizeInformation.maxStepNumber [FWUtilizeInformation.loadedSectionNumber - 1, FWUtilizeInformation.loadedGradeNumber - 1]
			&& FWUtilizeInformation.loadedLevelNumber == FWUtilizeInformation.maxLevelNumber) {
			gameObject.SetActive (false);
		}
	}

	void OnClick ()
	{
		if (FWUtilizeInformation.interstitialLevelSpan != 0 && FWUtilizeInformation.interstitialLevelSpan <= FWUtilizeInformation.loadedAdLevelCount) {  // インタースティシャル広告設定ありかつ設定回数以上プレイ
			FWCustomAdMobBanner admob = GameObject.Find ("AdBanner").GetComponent<FWCustomAdMobBanner> ();
			if (admob.interAd.IsLoaded ()) {  // インタースティシャル広告ロード済み
				FWUtilizeInformation.interAdNextLevel = true;
				enabled = false;  // インタースティシャル広告OnAdClosedで処理決定
				admob.ShowInterstitial ();  // インタースティシャル広告表示
			} else {  // インタースティシャル広告未ロード
				LoadNextLevel ();
			}
		} else {  // インタースティシャル広告設定無し又は設定回数未達成
			LoadNextLevel ();
		}
	}

	public void LoadNextLevel ()
	{
		// 読み込みレベル及びシーンの決定
		if (FWUtilizeInformation.loadedLevelNumber < FWUtilizeInformation.maxLevelNumber) {
			FWUtilizeInformation.loadedLevelNumber++;
		} else if (FWUtilizeInformation.loadedStepNumber < FWUtilizeInformation.maxStepNumber [FWUtilizeInformation.loadedSectionNumber - 1, FWUtilizeInformation.loadedGradeNumber - 1]) {
			FWUtilizeInformation.loadedStepNumber++;
			FWUtilizeInformation.loadedLevelNumber = 1;
		} else {
			// Grade has no upper check here; Start hides the button at the final grade, level and
			// step.
			FWUtilizeInformation.loadedGradeNumber++;
			FWUtilizeInformation.loadedStepNumber = 1;
			FWUtilizeInformation.loadedLevelNumber = 1;
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene("LevelScene");
	}
}
