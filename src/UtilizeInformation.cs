/// <summary>
/// このゲームのレベル情報
/// </summary>
public class UtilizeInformation : FWUtilizeInformation
{
	// 盤面は正方形で、レベル1から5x5、7x7、9x9
	public static void InitializeLevelInfo ()
	{
		gameBoardWidth = 3 + 2 * loadedLevelNumber;
		gameBoardHeight = gameBoardWidth;
		score = 0;
		opScore = 0;
		meScore = 0;
		// Each call counts one more level; closing an interstitial resets this count to 0.
		loadedAdLevelCount++;
	}
}
