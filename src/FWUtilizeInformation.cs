/*
 * Static fields carry settings and play state from scene to scene, since statics outlive scene
 * loads. The fixed settings describe the game's sections, grades, steps and levels; the loaded
 * fields say which level is in play, and isOnOffline picks computer or online play. The interAd
 * flags record where to go once an interstitial closes, and the remaining fields hold screen
 * scaling and the current level's scores, timers and counts. The methods set the back scene, start
 * or stop the play music and size the hint list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーン間で共有する情報と、このゲームの設定データ（1セクション、1グレード、1ステップ、3レベル）
/// </summary>
public class FWUtilizeInformation
{
	// 設定データ
	public static int[] maxGradeNumber = { 1 };
	public static int[,] maxStepNumber = { { 1 } };
	/// <summary>
	/// Program.cs rejects a --level outside 1 to this value.
	/// </summary>
	public static int maxLevelNumber = 3;
	/// <summary>
	/// Each name here is one that FWManageRGB.GetRGBColorFromName knows.
	/// </summary>
	public static string[] nlpBackgroundColor = { "SkyBlue" };
	public static string leaderBoardName = "OnlineWinBoard";
	/// <summary>
	/// Maps leaderBoardName to its leaderboard id.
	/// </summary>
	public static Dictionary<string, string> lbnLbidDic = new Dictionary<string, string> { { "OnlineWinBoard", "lb_online_win" } };
	public static ScreenOrientation screenOrientation = ScreenOrientation.Portrait;
	public static int interstitialLevelSpan = 3;
	public static float readyViewSecond = 1.0f;
	public static float goViewSecond = 1.0f;
	public static int decimalPlace = 0;
	public static bool hideLevelAd = false;
	public static bool isSectionSelection = false;
	public static bool isGradeSelection = false;
	public static bool isStepSelection = false;
	public static bool isLevelSelection = true;
	public static bool isLevelLock = true;
	public static bool scoreAscending = true;
	public static bool sumScoreAscending = true;
	public static bool takenTimeAscending = false;
	public static bool isGooglePlayService = true;

	// タイトルシーンのサインインで設定
	public static bool logInGooglePlayService = false;

	// 1: コンピューター対戦、2: オンライン対戦
	public static int isOnOffline = 1;

	// 読み込み中の位置（1から）
	public static int loadedSectionNumber = 1;
	public static int loadedGradeNumber = 1;
	public static int loadedStepNumber = 1;
	public static int loadedLevelNumber = 1;
	/// <summary>
	/// InitializeLevelInfo adds one for each level loaded, and closing an interstitial resets it to
	/// 0.
	/// </summary>
	public static int loadedAdLevelCount = 0;
	/// <summary>
	/// When an interstitial closes, at most one of these three is acted on and cleared, checked in
	/// this order.
	/// </summary>
	public static bool interAdHome = false;
	public static bool interAdAgainLevel = false;
	public static bool interAdNextLevel = false;
	public static bool beforeLevelCompleteFlag = false;
	/// <summary>
	/// FWClickSystemButton loads this scene when no LevelManager is present;
	/// SetSystemButtonBackLevelName changes it.
	/// </summary>
	public static string systemButtonBackLevelName = "AppNameScene";

	// 画面補正値
	public static int logicalScreenWidth;
	public static int logicalScreenHeight;
	public static float nguiScale;
	public static float nguiDeltaRevisionX;
	public static float nguiDeltaRevisionY;
	public static float deltaRevisionX;
	public static float deltaRevisionY;

	// レベルプレイ
	public static int gameBoardWidth;
	/// <summary>
	/// InitializeLevelInfo sets this equal to gameBoardWidth; Host.Screen uses the width to split
	/// cells into rows.
	/// </summary>
	public static int gameBoardHeight;
	public static int score;
	public static int sumScore;
	public static int meScore;
	public static int opScore;
	public static int remainedSecond;
	public static int turnSecond;
	public static int inputGestureCount;
	public static int restMoveCount;
	public static int mistakeCount;
	public static int levelPhase;
	public static float levelStartSecond;
	public static float levelTakenTime;
	public static long levelTakenMillisecond;
	public static int winCount;
	public static int loseCount;
	public static int tieCount;
	public static int hintCount;
	public static List<bool> hintViewList = new List<bool> ();

	public static void SetSystemButtonBackLevelName (string pName)
	{
		systemButtonBackLevelName = pName;
	}

	public static void PlayPlayMusic ()
	{
		AudioController.PlayMusic ("PlayMusic");
	}

	public static void StopPlayMusic ()
	{
		AudioController.StopMusic ();
	}

	public static void ResetHintViewList (int pHc)
	{
		// Builds a list of pHc false entries and replaces the old list, so anything still holding
		// the old list no longer sees changes.
		hintViewList = new List<bool> (new bool[pHc]);
	}
}
