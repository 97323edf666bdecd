/*
 * Drives the level scene through the helpers imported from Play. Load starts LevelScene, taking a
 * level, prefs set beforehand and a signed-in flag. Do runs host commands such as waiting,
 * clicking a named button, touching a cell or pressing a key. Cells, OpCells, Shown and Label read
 * the player's board, the opponent's board and the UI back. Each test begins with its own Load and
 * several load again partway. Time passes only through wait commands, so the intro has to be
 * waited out before the board takes touches. Direct calls on Mlp, Mgi and Mmgi force states such
 * as a completed or failed level without playing them out.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// One test for each thing the level play does, through the LevelScene as the example host runs it.
public class LevelPlayTests
{
    [Fact]
    public void LevelStartLaysOutBothBoardsAndRunsTheIntro()
    {
        // Printed returns the text printed while its action runs, so the music line written during
        // scene start can be checked.
        string printed = Printed(() => Load(level: 2));

        Assert.Equal(49, Cells.Length);
        Assert.All(Cells, c => Assert.Equal("", c.tmPro.text));
        // Cells sit 102 apart, so cell 48, the last of the 7 by 7, lies six steps from cell 0 on
        // both axes: 54 + 6 × 102 = 666 and 186 + 6 × 102 = 798.
        Assert.Equal(new Vector3(54f, 186f, 300f), Cells[0].transform.position);  // 720 / 7 = 102 a cell
        Assert.Equal(new Vector3(666f, 798f, 300f), Cells[48].transform.position);
        Assert.Equal(49, OpCells.Length);
        Assert.All(OpCells, c => Assert.Equal("", c.tmPro.text));
        // The opponent's board holds each of 1 to 49 once in some layout, and sorting makes the
        // check independent of that layout.
        Assert.Equal(Enumerable.Range(1, 49), OpCells.Select(c => int.Parse(c.blockNumber)).OrderBy(n => n));
        Assert.Equal("LevelSelectionScene", FWUtilizeInformation.systemButtonBackLevelName);
        Assert.Equal(2, PlayerPrefs.GetInt("LastOpenLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastOpenStep"));
        Assert.Contains("[music] PlayMusic", printed);
        Assert.Equal(3, Mlp.meMarkColor + Mlp.opMarkColor);

        // The block box covers the board from the start. Ready shows by 0.6 s, Go replaces it by
        // 1.6 s, and Go and the box are both gone by 2.6 s, which is why the later tests wait 3 s
        // before touching cells.
        Assert.True(Shown("TUBlockBox"));
        Do("wait 0.6");
        Assert.True(Shown("NTReadyLabel"));
        Do("wait 1");
        Assert.False(Shown("NTReadyLabel"));
        Assert.True(Shown("NTGoLabel"));
        Do("wait 1");
        Assert.False(Shown("NTGoLabel"));
        Assert.False(Shown("TUBlockBox"));
    }

    [Fact]
    public void BoardEntryNumbersClicksAndAutoInputFillsTheRest()
    {
        Load();
        // Host.Execute returns the host's reply rather than asserting, so a touch that lands on
        // the block box can be checked.
        Assert.Contains("reaches nothing", Host.Execute("cell 0"));  // the touch block box covers the board
        // The second touch on cell 0 keeps its 1, so three cells hold 1 to 3 and the next number
        // to place is 4.
        Do("wait 3", "cell 0", "cell 1", "cell 7", "cell 0");
        Assert.Equal(new[] { "1", "2", "3" }, new[] { Cells[0], Cells[1], Cells[7] }.Select(c => c.tmPro.text));
        Assert.Equal(4, Mlp.processNumber);

        // Auto input numbers the 22 empty cells 4 to 25 and leaves the touched cells as they were,
        // so the full board holds each of 1 to 25 once.
        Do("click AutoInputButton");
        Assert.Equal(Enumerable.Range(1, 25), Cells.Select(c => int.Parse(c.tmPro.text)).OrderBy(n => n));
        Assert.Equal("3", Cells[7].tmPro.text);
        Assert.False(Shown("AutoInputButton"));
        // Who moves first is not fixed, so both states pass. When the computer starts, one cell
        // here is marked within 1.1 s and the turn comes back to the player.
        Assert.Contains(Ncos.mePs, new[] { OnlineStateEnum.InGame, OnlineStateEnum.WaitTurn });
        if (Ncos.mePs == OnlineStateEnum.WaitTurn)
        {
            Do("wait 1.1");
            Assert.Equal(1, Cells.Count(c => !c.bcr.enabled));
            Assert.Equal(OnlineStateEnum.InGame, Ncos.mePs);
        }
    }

    [Fact]
    public void ATurnMarksBothBoardsAndTheComputerAnswers()
    {
        Load();
        // After the fill and 1.1 s the player is to move whoever began, and marked is 0 or 1
        // depending on whether the computer has already played.
        Do("wait 3", "click AutoInputButton", "wait 1.1");
        Assert.Equal(OnlineStateEnum.InGame, Ncos.mePs);
        int marked = Cells.Count(c => !c.bcr.enabled);
        ControlBlock cell = Cells.First(c => c.bcr.enabled);

        Do("cell " + cell.blockIndex);
        Assert.False(cell.bcr.enabled);
        Assert.Equal("BUTS3A1_5_256", cell.t2s.spriteName);
        Assert.Equal((Color)new Color32(68, 35, 0, 255), cell.tmPro.color);
        // The number marked on this board opens the cell with the same number on the opponent's
        // board.
        ControlOpponentBlock opened = OpCells.Single(c => c.blockNumber == cell.tmPro.text);
        Assert.True(opened.openFlag);
        Assert.Equal(cell.tmPro.text, opened.tmPro.text);
        Assert.Equal(OnlineStateEnum.WaitTurn, Ncos.mePs);
        Assert.Equal(OnlineStateEnum.InGame, Ncos.opPs);
        // A touch while the opponent is to move is ignored, so only one more cell is marked.
        Do("cell " + Cells.First(c => c.bcr.enabled).blockIndex);
        Assert.Equal(marked + 1, Cells.Count(c => !c.bcr.enabled));  // not your turn

        // Within 1.1 s the computer answers with one number, which marks one more cell here and
        // hands the turn back.
        Do("wait 1.1");
        Assert.Equal(marked + 2, Cells.Count(c => !c.bcr.enabled));
        Assert.Equal(OnlineStateEnum.InGame, Ncos.mePs);
    }

    // Cells 0, 6, 18 and 24 hold 22 to 25, the others 1 to 21: calling 1 to 21 completes three lines.
    static readonly int[] blockedBoard = Enumerable.Range(0, 25).Where(i => i != 0 && i != 6 && i != 18 && i != 24).Concat(new[] { 0, 6, 18, 24 }).ToArray();

    /// <summary>
    /// The three lines left whole by 1 to 21 are the middle row (cells 10 to 14), the middle column
    /// (2, 7, 12, 17, 22) and the anti-diagonal (4, 8, 12, 16, 20).
    /// </summary>
    static string[] BlockedNumbers()
    {
        var numbers = new string[25];
        // Entry n of blockedBoard is the cell that gets number n + 1. For example, blockedBoard[0]
        // is 1, so cell 1 gets "1", and blockedBoard[21] is 0, so cell 0 gets "22".
        for (int n = 0; n < 25; n++) numbers[blockedBoard[n]] = (n + 1).ToString();
        return numbers;
    }

    [Fact]
    public void MatchEndsInAWinOrALossWithItsPanelAndPrefs()
    {
        Load(prefs: () => { PlayerPrefs.SetInt("Section1Grade1OpenedStep", 1); PlayerPrefs.SetInt("Section1Grade1OpenedLevel", 1); });
        // Clicking cells 0 to 24 in turn numbers cell i with i + 1, as in the entry test. Calling
        // 1 to 21 then marks cells 0 to 20: four rows, the first column and the anti-diagonal, six
        // lines against the computer's three.
        FillByClicks(Enumerable.Range(0, 25));
        // The computer's board is set directly, so the outcome does not rest on random numbering.
        Mlp.ReceiveOpponentBlockNumberArr(BlockedNumbers());
        for (int n = 1; n <= 21; n++) Mlp.ClickBlock(n.ToString());

        Assert.True(Shown("MRWin"));
        Assert.Equal("Wins 1", Label("MRWinCountLabel"));
        Assert.Equal(1, PlayerPrefs.GetInt("OfflineWin"));
        Assert.Equal(2, PlayerPrefs.GetInt("Section1Grade1OpenedLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("LastOpenLevel"));
        Assert.Equal(OnlineStateEnum.Win, Ncos.mePs);
        // When the match ends, the opponent cells that were never called, 22 to 25, show their
        // numbers as well.
        Assert.Equal(new[] { "22", "23", "24", "25" }, new[] { 0, 6, 18, 24 }.Select(i => OpCells[i].tmPro.text));

        // Loading again starts from fresh prefs: OfflineWin, which the win above set to 1, reads 0
        // below.
        Load();
        // The boards are swapped: the player now holds the three-line layout and the computer
        // holds the six-line one.
        FillByClicks(blockedBoard);
        Mlp.ReceiveOpponentBlockNumberArr(Numbers(Enumerable.Range(1, 25)));
        for (int n = 1; n <= 21; n++) Mlp.ClickBlock(n.ToString());

        Assert.True(Shown("MRLose"));
        Assert.False(Shown("MRWin"));
        Assert.Equal("Losses 1", Label("MRLoseCountLabel"));
        Assert.Equal(1, PlayerPrefs.GetInt("OfflineLose"));
        Assert.Equal(1, PlayerPrefs.GetInt("ComputerWin"));
        Assert.Equal(0, PlayerPrefs.GetInt("OfflineWin"));
        Assert.Equal(OnlineStateEnum.Lose, Ncos.mePs);
    }

    [Fact]
    public void SystemButtonPausesAndTheConfirmButtonsLeaveOrResume()
    {
        Load();
        Do("wait 3");
        string printed = Printed(() => Do("click SystemButton"));
        Assert.True(Shown("ConfirmPanel"));
        Assert.True(Mlp.pauseFlag);
        Assert.True(Shown("TUBlockBox"));
        Assert.False(Camera.main.GetComponent<UICamera>().enabled);
        Assert.Contains("[ad] banner SmartBanner hidden", printed);
        Assert.Contains("[ad] banner RectangleBanner shown", printed);

        // OnPress with true is only the press-down half of a click, yet it already turns
        // tk2dUICamera off.
        GameObject.Find("ConfirmNoButton").SendMessage("OnPress", true);
        Assert.False(Camera.main.GetComponent<tk2dUICamera>().enabled);
        Do("click ConfirmNoButton");
        Assert.False(Shown("ConfirmPanel"));
        Assert.False(Mlp.pauseFlag);
        Assert.False(Shown("TUBlockBox"));
        Assert.True(Camera.main.GetComponent<UICamera>().enabled);

        // The system button toggles, so a second press closes the panel and resumes play.
        Do("click SystemButton", "click SystemButton");
        Assert.False(Shown("ConfirmPanel"));
        Assert.False(Mlp.pauseFlag);

        Do("click SystemButton", "click ConfirmYesButton");
        Assert.Equal("LevelSelectionScene", StandInEngine.SceneName);

        Load();
        Do("click SystemButton");
        Assert.Contains("[ad] interstitial", Printed(() => Do("click ConfirmHomeButton")));
        Assert.Equal("AppNameScene", StandInEngine.SceneName);

        Load();
        Do("click SystemButton", "click ConfirmLevelButton");
        Assert.Equal("LevelSelectionScene", StandInEngine.SceneName);
    }

    [Fact]
    public void ResultButtonsPlayAgainGoOnReviveAndShowTheLeaderboard()
    {
        Load();
        Mlp.CompleteLevel();
        Do("click MRAgainButton");
        Assert.Equal("LevelScene", StandInEngine.SceneName);
        Assert.False(Shown("MatchResultPanel"));
        // The replay counts as a second loaded level for the ad counter.
        Assert.Equal(2, FWUtilizeInformation.loadedAdLevelCount);

        Mlp.CompleteLevel();
        Do("click MRNextButton");
        Assert.Equal(2, FWUtilizeInformation.loadedLevelNumber);
        Assert.Equal(49, Cells.Length);
        // Level 3 is the last level: its result panel offers Again but not Next.
        Load(level: 3);
        Mlp.CompleteLevel();
        Assert.True(Shown("MRAgainButton"));
        Assert.False(Shown("MRNextButton"));

        Load(prefs: () => PlayerPrefs.SetInt("CoinCount", 25));
        Assert.False(Shown("LeaderBoardButton"));
        // ViewFail shows the revive price: 10 coins here, then 20 and 30 on the later calls, each
        // made after a revive click. The first revive takes 10 of the 25 coins, leaving 15.
        Mgi.ViewFail();
        Assert.Equal("10", Label("NeededCoinLabel"));
        Assert.Equal(-165f, GameObject.Find("ReviveButton").transform.localPosition.x);
        Do("click ReviveButton");
        Assert.Equal(15, PlayerPrefs.GetInt("CoinCount"));
        Assert.True(Camera.main.GetComponent<UICamera>().enabled);
        Assert.True(Camera.main.GetComponent<tk2dUICamera>().enabled);
        Assert.False(Shown("ResultPanel"));
        Assert.True(Shown("NoticePanel"));
        Mgi.ViewFail();
        Assert.Equal("20", Label("NeededCoinLabel"));
        Do("click ReviveButton");
        Mgi.ViewFail();
        Assert.Equal("30", Label("NeededCoinLabel"));
        Assert.Equal(-600f, GameObject.Find("ReviveButton").transform.localPosition.x);

        // With sign-in the leaderboard button is shown, and its click reaches the leaderboard
        // service, which prints what it is asked.
        Load(signedIn: true);
        Assert.Contains("[leaderboard] leaderboard shown", Printed(() => Do("click LeaderBoardButton")));
    }

    [Fact]
    public void TestKeysLoadTheLevelBeforeOrAfter()
    {
        Load(level: 2);
        // Key . loads the next level and key , the one before, over levels 1 to 3 with 25, 49 and
        // 81 cells. Pressing . on the last level leaves it there.
        Do("key .");
        Assert.Equal(3, FWUtilizeInformation.loadedLevelNumber);
        Assert.Equal(81, Cells.Length);
        Assert.False(Shown("TestNextButton"));
        Do("key .");
        Assert.Equal(3, FWUtilizeInformation.loadedLevelNumber);
        Do("key ,", "key ,");
        Assert.Equal(1, FWUtilizeInformation.loadedLevelNumber);
        Assert.False(Shown("TestBeforeButton"));
        Assert.Equal(25, Cells.Length);
    }

    [Fact]
    public void SceneBackgroundsAdMoviePanelAndFireworks()
    {
        Load();
        UISprite nlp = GameObject.Find("NLPBackground").GetComponent<UISprite>();
        Assert.Equal(FWManageRGB.GetRGBColorFromName("SkyBlue"), nlp.color);
        Assert.Equal("NLP_1", nlp.spriteName);
        Assert.Equal("NLP_1", GameObject.Find("NLPRandomBackground").GetComponent<UISprite>().spriteName);
        Assert.Equal("TLP_1", GameObject.Find("Background").GetComponent<tk2dTiledSprite>().spriteName);

        Assert.True(Shown("AdMoviePanel"));
        Do("click AdMovieCloseButton");
        Assert.False(Shown("AdMoviePanel"));

        // Completing the level spawns one object that removes itself after about 3 s. It is still
        // there at 2.9 s and gone by 3.1 s, that is between frames 87 and 93 at 30 frames a
        // second.
        Mlp.CompleteLevel();
        Assert.Single(Object.FindObjectsOfType<FWDestroyObjectAfterTime>());
        Do("wait 2.9");
        Assert.Single(Object.FindObjectsOfType<FWDestroyObjectAfterTime>());
        Do("wait 0.2");
        Assert.Empty(Object.FindObjectsOfType<FWDestroyObjectAfterTime>());
    }

    [Fact]
    public void FrameworkCallsUpdateTheHud()
    {
        Load();
        ManageGui gui = Mgi;
        gui.CalculateScore(3);
        Assert.Equal("3", Label("NTScoreLabel"));
        Assert.Equal(3, FWUtilizeInformation.sumScore);
        gui.npmsl = NewLabel("NTPlusMinusScoreLabel");
        gui.ShowPlusMinusScore(-2, "Orange");
        Assert.Equal("-2", gui.npmsl.text);
        // A zero or positive change gets a plus sign and a negative one keeps its minus. The label
        // hides again within 1.1 s.
        gui.ShowPlusMinusScore(0);
        Assert.Equal("+0", gui.npmsl.text);
        Do("wait 1.1");
        Assert.False(gui.npmsl.gameObject.activeSelf);

        gui.RefreshRemainedSecond(10);
        // The remaining seconds are set to 10 and then changed by −1, giving 9.
        gui.CalculateRemainedSecond(-1);
        Assert.Equal("9", gui.nrsl.text);
        gui.npmrsl = NewLabel("NTPlusMinusRemainedSecondLabel");
        gui.ShowPlusMinusRemainedSecond(5);
        Assert.Equal("+5", gui.npmrsl.text);

        gui.nttl = NewLabel("NTTakenTimeLabel");
        // The taken-time label reads 00:02 after 2.6 s and no longer changes once StopTakenTime is
        // called, even 2 s later.
        gui.StartCoroutine(gui.StartTakenTime(0.5f));
        Do("wait 2.6");
        Assert.Equal("00:02", gui.nttl.text);
        gui.StopTakenTime();
        Do("wait 2");
        Assert.Equal("00:02", gui.nttl.text);

        gui.nigcl = NewLabel("NTInputGestureCountLabel");
        // Gesture counts add up: 2 + 1 = 3.
        gui.CalculateInputGestureCount(2);
        gui.CalculateInputGestureCount(1);
        Assert.Equal("3", gui.nigcl.text);
        gui.CalculateLevelPhase(1);
        Assert.Equal(1, FWUtilizeInformation.levelPhase);

        gui.ViewTie();
        Assert.True(Shown("RTTie"));
        Assert.False(Shown("NoticePanel"));
        gui.ReviveGui();
        Assert.False(Shown("ResultPanel"));
        Assert.True(Shown("NoticePanel"));
        Mlp.TieLevel();
        Assert.Equal(1, FWUtilizeInformation.tieCount);

        Mlp.InitUseIndexHint(3);
        Assert.Equal(new[] { false, false, false }, FWUtilizeInformation.hintViewList);
        // UseIndexHint sets only the flag at that index. Index 5 lies outside the three flags and
        // changes nothing.
        Mlp.UseIndexHint(1);
        Mlp.UseIndexHint(5);
        Assert.Equal(new[] { false, true, false }, FWUtilizeInformation.hintViewList);

        ManageMatchGui match = Mmgi;
        match.mmsl = NewLabel("MNMeScoreLabel");
        match.mosl = NewLabel("MNOpScoreLabel");
        // The effect colour of the player's score label takes the second colour, white.
        match.SetMNMeOpScoreColor(Color.black, Color.white);
        Assert.Equal(Color.white, match.mmsl.effectColor);
        FWUtilizeInformation.opScore = 4;
        match.RefreshMNOpScoreLabel();
        Assert.Equal("4", match.mosl.text);
        match.SetMNTurnSignSpritePosition(OnlineStateEnum.InGame);
        Assert.Equal(-235f, match.mtss.transform.localPosition.x);
        Assert.Equal(Color.white, match.mml.color);
        match.ViewDraw();
        Assert.True(Shown("MRDraw"));
        match.HideMRAgainButton();
        Assert.False(Shown("MRAgainButton"));

        Load();
        // With mrDraw null, ViewDraw still opens the result panel and fills the win count, here 0
        // on fresh prefs.
        Mmgi.mrDraw = null;  // a scene without MRDraw
        Mmgi.ViewDraw();
        Assert.True(Shown("MatchResultPanel"));
        Assert.Equal("Wins 0", Label("MRWinCountLabel"));
    }
}
