/*
 * The online turn rules are driven through a freshly loaded LevelScene with no network connection.
 * The other player's messages are delivered by FromOther, and the resulting state is read from
 * Ncos.mePs, the timers and both boards. Each Load resets the shared static values and prefs, so
 * one test can run several scenarios in turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The online rules as ManageLevelPlay and NWCheckOnlineState join them, with no network; the other
// player's calls arrive as its RPCs would, on the [PunRPC] methods of LevelManager.
public class OnlineTests
{
    /// <summary>
    /// The method is named by a string, so renaming an RPC method on LevelManager is not caught at
    /// compile time.
    /// </summary>
    static void FromOther(string method, object arg)
    {
        LevelManager.SendMessage(method, arg);
    }

    [Fact]
    public void ReadyIsSynchronisedWhoeverFinishesFirst()
    {
        // Here the master finishes input first: it waits in Ready, and the other player's Ready
        // moves it to InGame.
        Load(online: true, master: true);
        Do("wait 3", "click AutoInputButton");
        Assert.Equal(OnlineStateEnum.Ready, Ncos.mePs);
        FromOther("ReceiveOpProgressState", (byte)OnlineStateEnum.Ready);
        Assert.Equal(OnlineStateEnum.InGame, Ncos.mePs);
        // Once InGame, the remaining time is 15 seconds.
        Assert.Equal(15, FWUtilizeInformation.remainedSecond);

        // Here the other player is ready first, so the master waits in StandBy and finishing its
        // own input gives WaitTurn.
        Load(online: true, master: true);
        FromOther("ReceiveOpProgressState", (byte)OnlineStateEnum.Ready);
        Assert.Equal(OnlineStateEnum.StandBy, Ncos.mePs);
        Do("wait 3", "click AutoInputButton");
        Assert.Equal(OnlineStateEnum.WaitTurn, Ncos.mePs);

        // The non-master takes the colour the master sends (1) and gives the opponent 2; before
        // input the clock shows 90 seconds.
        Load(online: true, master: false);
        FromOther("ReceiveMarkColorFromMasterClient", (byte)1);
        Assert.Equal(1, Mlp.meMarkColor);
        Assert.Equal(2, Mlp.opMarkColor);
        Assert.Equal(90, FWUtilizeInformation.remainedSecond);
        Do("wait 3", "click AutoInputButton");
        // The opponent reporting WaitTurn hands this player the turn.
        FromOther("ReceiveOpProgressState", (byte)OnlineStateEnum.WaitTurn);
        Assert.Equal(OnlineStateEnum.InGame, Ncos.mePs);

        Load(online: true, master: false);
        Do("wait 3", "click AutoInputButton");
        FromOther("ReceiveOpProgressState", (byte)OnlineStateEnum.InGame);
        Assert.Equal(OnlineStateEnum.WaitTurn, Ncos.mePs);
    }

    /// <summary>
    /// Level 3 uses 81 cells: after 149 seconds some cells are still blank, and after 151 the timer
    /// has numbered every cell 1 to 81 exactly once.
    /// </summary>
    [Fact]
    public void TimersFillTheBoardAndPickANumberAtZero()
    {
        Load(level: 3, online: true, master: true);
        Do("wait 149");
        Assert.Contains(Cells, c => c.tmPro.text == "");
        Do("wait 2");
        Assert.Equal(Enumerable.Range(1, 81), Cells.Select(c => int.Parse(c.tmPro.text)).OrderBy(n => n));
        Assert.Equal(OnlineStateEnum.Ready, Ncos.mePs);

        FromOther("ReceiveOpProgressState", (byte)OnlineStateEnum.Ready);
        Assert.Equal(OnlineStateEnum.InGame, Ncos.mePs);
        // Between 25 and 26.5 seconds into the turn the clock runs out, and exactly one cell is
        // picked and disabled before the turn passes.
        Do("wait 25");
        Assert.All(Cells, c => Assert.True(c.bcr.enabled));
        Do("wait 1.5");
        Assert.Single(Cells, c => !c.bcr.enabled);
        Assert.Equal(OnlineStateEnum.WaitTurn, Ncos.mePs);
    }

    [Fact]
    public void TheOtherPlayersClickIsAppliedOnBothBoards()
    {
        Load(online: true, master: true);
        Do("wait 3", "click AutoInputButton");
        // The opponent's layout is 1 to 25 in index order, so its cell 7 holds "8".
        FromOther("ReceiveOpponentBlockNumberArr", Numbers(Enumerable.Range(1, 25)));
        FromOther("ReceiveOpProgressState", (byte)OnlineStateEnum.Ready);
        Assert.Equal(OnlineStateEnum.InGame, Ncos.mePs);
        // Clicking our cell that shows 7 uses the turn.
        Do("cell " + Cells.First(c => c.tmPro.text == "7").blockIndex);
        Assert.Equal(OnlineStateEnum.WaitTurn, Ncos.mePs);

        // The opponent's pick of 8 disables our 8, opens its own cell 7 and returns the turn.
        FromOther("ClickBlock", "8");
        Assert.False(Cells.Single(c => c.tmPro.text == "8").bcr.enabled);
        Assert.True(OpCells[7].openFlag);
        Assert.Equal("8", OpCells[7].tmPro.text);
        Assert.Equal(OnlineStateEnum.InGame, Ncos.mePs);
    }
}
