/*
 * Derives NGUI screen metrics from the UIRoot's active height, assuming 16:9 landscape or 9:16 for
 * any other orientation, and stores them in FWUtilizeInformation for other code.
 */
using UnityEngine;

// 配置位置
public class FWSetRevisionValue : MonoBehaviour
{		
	void Start ()
	{
		float aspectH;
		float aspectV;
		if (FWUtilizeInformation.screenOrientation != ScreenOrientation.Landscape) {
			aspectH = 9.0f;
			aspectV = 16.0f;
		} else {
			aspectH = 16.0f;
			aspectV = 9.0f;
		}
		FWUtilizeInformation.logicalScreenHeight = this.GetComponent<UIRoot> ().activeHeight;
		// Example: in portrait with activeHeight 1280, the width is 1280/16*9 = 720 and nguiScale
		// is 2/1280.
		FWUtilizeInformation.logicalScreenWidth = Mathf.RoundToInt (FWUtilizeInformation.logicalScreenHeight / aspectV * aspectH);
		FWUtilizeInformation.nguiScale = 2.0f / FWUtilizeInformation.logicalScreenHeight;
		// These are ratios of logical to physical pixels; the ngui versions are also multiplied by
		// nguiScale and negated. The casts below force float division.
		FWUtilizeInformation.nguiDeltaRevisionX = FWUtilizeInformation.logicalScreenHeight / aspectV * aspectH / Screen.width * FWUtilizeInformation.nguiScale * -1.0f;
		FWUtilizeInformation.nguiDeltaRevisionY = (float)FWUtilizeInformation.logicalScreenHeight / (float)Screen.height * FWUtilizeInformation.nguiScale * -1.0f;
		FWUtilizeInformation.deltaRevisionX = FWUtilizeInformation.logicalScreenHeight / aspectV * aspectH / Screen.width;
		FWUtilizeInformation.deltaRevisionY = (float)FWUtilizeInformation.logicalScreenHeight / (float)Screen.height;
	}
}
