/*
 * Test control that moves forward one level by click or the period key. It is hidden on the last
 * level and only moves within the current step, setting beforeLevelCompleteFlag before reloading
 * LevelScene; it never advances the step or grade.
 */
using UnityEngine;

// 1つ後のステージ画面に移動する

public class FWLoadTestNextLevel : MonoBehaviour
{

	void Start ()
	{
		if (FWUtilizeInformation.loadedLevelNumber == FWUtilizeInformation.maxLevelNumber) { // 次のステージが存在しない
				gameObject.SetActive (false);
		}
	}

	void Update () {
		if (Input.GetKeyDown (".")) {
			OnClick ();
		}
	}

	public  void  OnClick ()
	{
		if (FWUtilizeInformation.loadedLevelNumber < FWUtilizeInformation.maxLevelNumber) { // 次のステージが存在
			FWUtilizeInformation.loadedLevelNumber++;
			FWUtilizeInformation.beforeLevelCompleteFlag = true;
			UnityEngine.SceneManagement.SceneManager.LoadScene("LevelScene");
		}
	}
}
