/*
 * Loads the scene named in loadLevelName whenever this object is clicked.
 */
using UnityEngine;

// クリックで指定シーンを読み込む

public class FWLoadLevel : MonoBehaviour
{
	public string loadLevelName;

	void OnClick ()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene (loadLevelName);
	}
}
