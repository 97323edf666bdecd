/*
 * Hides the ad-movie panel when clicked and blocks main-camera events while pressed. AdMoviePanel
 * must be active when Awake runs, because GameObject.Find skips inactive objects.
 */
using UnityEngine;

public class FWCloseAdMoviePanel : MonoBehaviour
{
	protected FWManageGui fmgi;
	protected GameObject amPanel;

	protected virtual void Awake ()
	{			
		fmgi = GameObject.Find ("LevelManager").GetComponent<FWManageGui> ();
		amPanel = GameObject.Find ("AdMoviePanel");
	}
	
	public virtual void OnPress (bool isDown)
	{
		if (isDown) {
			fmgi.DisableMainCameraEvent ();
		} else {
			fmgi.EnableMainCameraEvent ();
		}
	}

	public virtual void OnClick ()
	{
		amPanel.SetActive (false);
	}
}
