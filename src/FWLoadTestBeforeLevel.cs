/*
 * Test control that moves back one level by click or the comma key. It is hidden on level 1 and
 * only moves within the current step, setting beforeLevelCompleteFlag before reloading LevelScene.
 */
using UnityEngine;

// 1つ前のステージ画面に移動する

public class FWLoadTestBeforeLevel : MonoBehaviour
{

	void Start ()
	{
		if (FWUtilizeInformation.loadedLevelNumber == 1) {
				gameObject.SetActive (false);
		}
	}

	void Update () {
		if (Input.GetKeyDown (",")) {
			OnClick ();
		}
	}

	void OnClick ()
	{
		if (FWUtilizeInformation.loadedLevelNumber > 1) { // 前のステージが存在
			FWUtilizeInformation.loadedLevelNumber--;
			FWUtilizeInformation.beforeLevelCompleteFlag = true;
			UnityEngine.SceneManagement.SceneManager.LoadScene("LevelScene");
		}
	}
}
