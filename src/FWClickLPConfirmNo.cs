/*
 * Handles the No button: press and release switch main-camera events off and back on, and a click
 * hides the confirmation panel, ending the pause only when HideConfirmPanel returns true.
 */
using UnityEngine;

// LevelPlay確認パネルメニューの「いいえ」ボタンのクリックに対する動作

public class FWClickLPConfirmNo : MonoBehaviour
{
	private FWManageLevelPlay fmlp;
	private FWManageGui fmgi;

	void Awake ()
	{
		fmlp = GameObject.Find ("LevelManager").GetComponent<FWManageLevelPlay> ();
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
		bool consistentFlag = fmgi.HideConfirmPanel ();
		if (consistentFlag) {
			fmlp.EndPause ();
		}
	}
}
