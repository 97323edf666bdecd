/*
 * On click, calls InsertAutoNumbers on the ManageLevelPlay that Awake found on LevelManager.
 */
using UnityEngine;

// 自動入力ボタンのクリックに対する動作

public class ClickAutoInputButton : MonoBehaviour
{
	private ManageLevelPlay mlp;

	void Awake ()
	{
		mlp = GameObject.Find ("LevelManager").GetComponent<ManageLevelPlay> ();
	}

	void OnClick ()
	{
		mlp.InsertAutoNumbers ();
	}
}
