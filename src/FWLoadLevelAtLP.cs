/*
 * Adds press handling to FWLoadLevel through ManageGui, not FWManageGui, turning main-camera
 * events off while the button is held.
 */
using UnityEngine;

// LevelPlay確認パネルメニュー中のクリックに対する動作

public class FWLoadLevelAtLP : FWLoadLevel
{
	private ManageGui mgi;

	void Awake ()
	{
		mgi = GameObject.Find ("LevelManager").GetComponent<ManageGui> ();
	}

	void OnPress (bool isDown)
	{
		if (isDown) {
			mgi.DisableMainCameraEvent ();
		} else {
			mgi.EnableMainCameraEvent ();
		}
	}
}
