/*
 * Handles the Yes button: holding it blocks main-camera events until release, and a click has the
 * SystemButton object's FWClickSystemButton load the previous scene.
 */
using UnityEngine;

// LevelPlay確認パネルメニューの「はい」ボタンのクリックに対する動作

public class FWClickLPConfirmYes : MonoBehaviour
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
		GameObject.Find ("SystemButton").GetComponent<FWClickSystemButton> ().LoadBackScene ();
	}
}
