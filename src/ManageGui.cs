/*
 * Adds a bingo notice that shows for one second and a way to hide the auto-input button to the
 * shared GUI manager. Both objects are found in Awake while still active, since the bingo label is
 * only hidden later, in Start.
 */
using UnityEngine;
using System.Collections;

// このゲームのGUI

public class ManageGui : FWManageGui
{
	private GameObject aib;
	private GameObject nbl;

	protected override void Awake ()
	{
		base.Awake ();
		aib = GameObject.Find ("AutoInputButton");
		nbl = GameObject.Find ("NTBingoLabel");
	}

	protected override void Start ()
	{
		base.Start ();
		nbl.SetActive (false);
	}

	public void ShowBingo ()
	{
		// Stopping the running HideBingo first means a repeat bingo gets a full second instead of
		// being hidden early by the earlier coroutine.
		StopCoroutine ("HideBingo");
		nbl.SetActive (true);
		StartCoroutine ("HideBingo");
	}

	IEnumerator HideBingo ()
	{
		yield return new WaitForSeconds (1.0f);
		nbl.SetActive (false);
	}

	public void HideAutoInputButton ()
	{
		aib.SetActive (false);
	}
}
