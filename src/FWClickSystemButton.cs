/*
 * When LevelManager exists, toggles the confirm panel and pauses play if ToggleConfirmPanel
 * returns true, resuming otherwise; in scenes without it, loads systemButtonBackLevelName.
 */
using UnityEngine;

// システムボタンのクリックに対する動作

public class FWClickSystemButton : MonoBehaviour
{
	void OnClick ()
	{
		GameObject lm = GameObject.Find ("LevelManager");
		if (lm != null) {  // LevelPlay: 確認パネルの表示切替
			if (lm.GetComponent<FWManageGui> ().ToggleConfirmPanel ()) {
				lm.GetComponent<FWManageLevelPlay> ().StartPause ();
			} else {
				lm.GetComponent<FWManageLevelPlay> ().EndPause ();
			}
		} else {
			LoadBackScene ();
		}
	}

	public void LoadBackScene ()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene (FWUtilizeInformation.systemButtonBackLevelName);
	}
}
