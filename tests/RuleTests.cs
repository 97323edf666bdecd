/*
 * These tests cover line scoring, the computer's choice of move, level unlocking in prefs, win
 * counting, interstitial timing, time formatting, coin counts and the match instruction text. Each
 * case starts from Load, and several tests reload within one method to try further inputs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The rules that the level play rests on.
public class RuleTests
{
    [Fact]
    public void EachRowColumnAndDiagonalScoresOnce()
    {
        Load();
        // Clicking cells 0 to 24 in order gives each cell i the number i + 1.
        FillByClicks(Enumerable.Range(0, 25));
        // The computer gets the same layout, so each called number closes the same lines on both
        // boards and both scores stay equal.
        Mlp.ReceiveOpponentBlockNumberArr(Numbers(Enumerable.Range(1, 25)));

        foreach (string n in Numbers(new[] { 1, 2, 3, 4, 5 })) Mlp.ClickBlock(n);
        Assert.Equal(1, FWUtilizeInformation.score);
        Assert.Equal(1, FWUtilizeInformation.opScore);
        Assert.Equal("1", Label("NTScoreLabel"));
        Assert.True(Shown("NTBingoLabel"));
        // 6, 11, 16 and 21 complete column 0, 7, 13, 19 and 25 complete the main diagonal, and 9
        // and 17 complete 5-9-13-17-21. The repeated 1 adds nothing, which leaves a total of 4.
        foreach (string n in Numbers(new[] { 6, 11, 16, 21, 7, 13, 19, 25, 9, 17, 1 })) Mlp.ClickBlock(n);
        Assert.Equal(4, FWUtilizeInformation.score);  // row 0, column 0 and both diagonals
        Assert.Equal(4, FWUtilizeInformation.opScore);
        // The bingo label is hidden again within 1.1 seconds.
        Do("wait 1.1");
        Assert.False(Shown("NTBingoLabel"));
    }

    [Fact]
    public void TheComputerPlaysTheMostOpenedLine()
    {
        Load();
        FillByClicks(Enumerable.Range(0, 25));
        Mlp.ReceiveOpponentBlockNumberArr(Numbers(Enumerable.Range(1, 25)));

        // With 10 to 13 open, row 2 lacks only cell 14, which holds 15. The computer opens it, and
        // our own 15 is disabled.
        foreach (int i in new[] { 10, 11, 12, 13 }) OpCells[i].openFlag = true;
        Mlp.StartCoroutine("ProcessAi");
        Do("wait 1.1");
        Assert.True(OpCells[14].openFlag);
        Assert.False(Cells[14].bcr.enabled);

        foreach (ControlOpponentBlock c in OpCells) c.openFlag = false;
        // Here the diagonal lacks only cell 24.
        foreach (int i in new[] { 0, 6, 12, 18 }) OpCells[i].openFlag = true;
        Mlp.StartCoroutine("ProcessAi");
        Do("wait 1.1");
        Assert.True(OpCells[24].openFlag);
    }

    [Fact]
    public void CompleteLevelUnlocksOnlyFromTheFurthestOpenedLevel()
    {
        // This records the furthest opened step and level for section 1, grade 1.
        Action<int, int> opened = (step, level) =>
        {
            PlayerPrefs.SetInt("Section1Grade1OpenedStep", step);
            PlayerPrefs.SetInt("Section1Grade1OpenedLevel", level);
        };

        // Completing the furthest opened level (2) opens 3 and moves LastOpenLevel to 3.
        Load(level: 2, prefs: () => opened(1, 2));
        Mlp.CompleteLevel();
        Assert.Equal(3, PlayerPrefs.GetInt("Section1Grade1OpenedLevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("LastOpenLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("HintCount"));
        Assert.True(FWUtilizeInformation.beforeLevelCompleteFlag);

        // Completing level 2 when 3 is already open leaves 3 unchanged.
        Load(level: 2, prefs: () => opened(1, 3));
        Mlp.CompleteLevel();
        Assert.Equal(3, PlayerPrefs.GetInt("Section1Grade1OpenedLevel"));

        // With step 2 already recorded, completing level 1 does not raise the opened level.
        Load(level: 1, prefs: () => opened(2, 1));
        Mlp.CompleteLevel();
        Assert.Equal(1, PlayerPrefs.GetInt("Section1Grade1OpenedLevel"));

        // Completing the last level (5 of 5) moves to step 2, level 1 and adds one hint.
        Load(prefs: () => opened(1, 5));
        FWUtilizeInformation.maxLevelNumber = 5;
        FWUtilizeInformation.loadedLevelNumber = 5;
        Mlp.CompleteLevel();
        Assert.Equal(1, PlayerPrefs.GetInt("HintCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("Section1Grade1OpenedStep"));
        Assert.Equal(1, PlayerPrefs.GetInt("Section1Grade1OpenedLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastOpenLevel"));  // the very end: the last-open position stays

        // With the level lock off and no prefs recorded, completing level 3 stores step 1 and
        // level 3, the completed level itself.
        Load(level: 3);
        FWUtilizeInformation.isLevelLock = false;
        Mlp.CompleteLevel();
        Assert.Equal(1, PlayerPrefs.GetInt("Section1Grade1OpenedStep"));
        Assert.Equal(3, PlayerPrefs.GetInt("Section1Grade1OpenedLevel"));
    }

    [Fact]
    public void AnOnlineWinIsCountedAndReportedOnlyWhenSignedIn()
    {
        // When signed in online, a win is counted and reported with a score of 1, and the offline
        // count stays at 0.
        Load(online: true, signedIn: true);
        Assert.Contains("[leaderboard] score 1 reported to lb_online_win", Printed(() => Mlp.CompleteLevel()));
        Assert.Equal(1, PlayerPrefs.GetInt("OnlineWin"));
        Assert.Equal(0, PlayerPrefs.GetInt("OfflineWin"));

        // Without sign-in the win is still counted, but nothing is reported.
        Load(online: true);
        Assert.DoesNotContain("[leaderboard]", Printed(() => Mlp.CompleteLevel()));
        Assert.Equal(1, PlayerPrefs.GetInt("OnlineWin"));

        Load(signedIn: true);
        Assert.DoesNotContain("[leaderboard]", Printed(() => Mlp.CompleteLevel()));
    }

    [Fact]
    public void AnInterstitialComesOnceTheLoadedLevelsReachTheSpan()
    {
        // Each CompleteLevel followed by "again" reloads the scene and raises loadedAdLevelCount,
        // which reaches 3 after two rounds with no ad.
        Load();
        Mlp.CompleteLevel();
        Assert.DoesNotContain("[ad] interstitial", Printed(() => Do("click MRAgainButton")));
        Mlp.CompleteLevel();
        Assert.DoesNotContain("[ad] interstitial", Printed(() => Do("click MRAgainButton")));
        Assert.Equal(3, FWUtilizeInformation.loadedAdLevelCount);

        Mlp.CompleteLevel();
        // On the third round "next" shows the ad, loads level 2 and resets the count to 1.
        Assert.Contains("[ad] interstitial", Printed(() => Do("click MRNextButton")));
        Assert.Equal("LevelScene", StandInEngine.SceneName);
        Assert.Equal(2, FWUtilizeInformation.loadedLevelNumber);
        Assert.Equal(1, FWUtilizeInformation.loadedAdLevelCount);

        Load();
        // With a span of 0, no ad appears even at a count of 5, and the count still rises to 6.
        FWUtilizeInformation.interstitialLevelSpan = 0;
        FWUtilizeInformation.loadedAdLevelCount = 5;
        Mlp.CompleteLevel();
        Assert.DoesNotContain("[ad] interstitial", Printed(() => Do("click MRAgainButton")));
        Assert.Equal(6, FWUtilizeInformation.loadedAdLevelCount);
    }

    /// <summary>
    /// Deriving from FWManageGui gives the test access to GenTimeSpanFromSeconds.
    /// </summary>
    class TimeFormat : FWManageGui
    {
        public string Format(double seconds, int decimalPlace)
        {
            return GenTimeSpanFromSeconds(seconds, decimalPlace);
        }
    }

    [Fact]
    public void TimeSpansShowMinutesAndCutFractions()
    {
        var f = new TimeFormat();
        // 3725.47 seconds is 62 minutes and 5.47 seconds. Minutes are not folded into hours, and
        // fractions are cut rather than rounded, so 9.99 shows as 9.9.
        Assert.Equal("62:05", f.Format(3725.47, 0));
        Assert.Equal("62:05.47", f.Format(3725.47, 2));
        Assert.Equal("00:09.9", f.Format(9.99, 1));
    }

    [Fact]
    public void CoinsAreFlooredAtZeroUnlessSetAsGiven()
    {
        // Starting from 5 coins, subtracting 8 floors at 0, and adding 3 then gives 3 on the
        // label. RefreshCoinCount stores -3 unchanged.
        Load(prefs: () => PlayerPrefs.SetInt("CoinCount", 5));
        Mgi.CalculateCoinCount(-8);
        Assert.Equal(0, PlayerPrefs.GetInt("CoinCount"));
        Mgi.CalculateCoinCount(3);
        Assert.Equal(3, PlayerPrefs.GetInt("CoinCount"));
        Assert.Equal("3", Label("NTCoinCountLabel"));
        Mgi.RefreshCoinCount(-3);
        Assert.Equal(-3, PlayerPrefs.GetInt("CoinCount"));
    }

    [Fact]
    public void MatchInstructionsFollowTheState()
    {
        Load();
        // The texts are indexed by the state's integer value, so their order must follow the
        // enum's values.
        string[] texts = { "Loading", "Wait", "Wait", "Click", "Wait", "Win", "Lose", "Draw", "Wait for rematch", "Opponent expect rematch", "Opponent get out" };
        foreach (OnlineStateEnum state in Enum.GetValues(typeof(OnlineStateEnum)))
        {
            Mmgi.ViewMNInstruction(state);
            Assert.Equal(texts[(int)state], Label("MNInstructionLabel"));
        }
        // An undefined state clears the label.
        Mmgi.ViewMNInstruction((OnlineStateEnum)99);
        Assert.Equal("", Label("MNInstructionLabel"));
    }
}
