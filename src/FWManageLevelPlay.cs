/*
 * Base level controller that runs one play session from start to result. Start picks the scene the
 * back button returns to and saves the current section, grade, step and level as the last opened
 * position. The mark color, hint and turn timer methods run during play. CompleteLevel, FailLevel
 * and TieLevel each end the session: they set levelEndFlag, stop the music, update counts in
 * FWUtilizeInformation and PlayerPrefs, and stop the CheckTurnTime coroutine. CompleteLevel also
 * saves best records, unlocks progress and reports scores to Google Play, while several empty
 * virtual methods leave room for board-specific behavior in derived classes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class FWManageLevelPlay : MonoBehaviour
{
    /// <summary>
    /// Taken from the same GameObject in Awake and used by most methods without a null check, so
    /// FWManageGui must sit next to this component.
    /// </summary>
    protected FWManageGui fmgi;
    /// <summary>
    /// Created empty in Start.
    /// </summary>
    protected List<GameObject> hintList;

    [NonSerialized]
    public byte meMarkColor;
    [NonSerialized]
    public byte opMarkColor;
    [NonSerialized]
    public bool levelEndFlag;
    [NonSerialized]
    public bool pauseFlag;


    //--------------------------------------------------------------------------

    protected virtual void Awake()
    {
        fmgi = GetComponent<FWManageGui>();
    }


    protected virtual void Start()
    {
        FWUtilizeInformation.PlayPlayMusic();

        // The first selection flag that is true, checked in the order level, step, grade, section,
        // decides where the back button returns; with none set it goes to AppNameScene.
        if (FWUtilizeInformation.isLevelSelection)
        {
            FWUtilizeInformation.SetSystemButtonBackLevelName("LevelSelectionScene");
        }
        else if (FWUtilizeInformation.isStepSelection)
        {
            FWUtilizeInformation.SetSystemButtonBackLevelName("StepSelectionScene");
        }
        else if (FWUtilizeInformation.isGradeSelection)
        {
            FWUtilizeInformation.SetSystemButtonBackLevelName("GradeSelectionScene");
        }
        else if (FWUtilizeInformation.isSectionSelection)
        {
            FWUtilizeInformation.SetSystemButtonBackLevelName("SectionSelectionScene");
        }
        else
        {
            FWUtilizeInformation.SetSystemButtonBackLevelName("AppNameScene");
        }

        // Stores the level being played as the last opened one; CompleteLevel later overwrites
        // these keys with the next position.
        PlayerPrefs.SetInt("LastOpenSection", FWUtilizeInformation.loadedSectionNumber);
        PlayerPrefs.SetInt("LastOpenGrade", FWUtilizeInformation.loadedGradeNumber);
        PlayerPrefs.SetInt("LastOpenStep", FWUtilizeInformation.loadedStepNumber);
        PlayerPrefs.SetInt("LastOpenLevel", FWUtilizeInformation.loadedLevelNumber);
        hintList = new List<GameObject>();
    }


    /// <summary>
    /// Waits pWs seconds of scaled time before showing the ready label, so it has an effect only
    /// when run through StartCoroutine.
    /// </summary>
    public virtual IEnumerator StartReadyGo(float pWs)
    {
        yield return new WaitForSeconds(pWs);
        fmgi.ShowReadyLabel();
    }


    public virtual void ActivateBoardParts()
    {
    }


    protected virtual void OnDestroy()
    {
    }


    public virtual void InitMasterOnline()
    {
        // In online play (isOnOffline 2), the int overload Random.Range(1, 3) returns 1 or 2 with
        // even odds because its maximum is exclusive. A roll of 1 gives this player mark 1.
        if (FWUtilizeInformation.isOnOffline == 2)
        { // Online
            if (UnityEngine.Random.Range(1, 3) == 1)
            {
                meMarkColor = 1;
                opMarkColor = 2;
            }
            else
            {
                meMarkColor = 2;
                opMarkColor = 1;
            }
        }
        else
        { // Play with computer
            // Against the computer, the MarkColor preference decides. A value of 0, which is also
            // what a missing key reads as, picks at random; 1 fixes mark 1; any other value fixes
            // mark 2.
            if (PlayerPrefs.GetInt("MarkColor") == 0)
            {
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    meMarkColor = 1;
                    opMarkColor = 2;
                }
                else
                {
                    meMarkColor = 2;
                    opMarkColor = 1;
                }
            }
            else if (PlayerPrefs.GetInt("MarkColor") == 1)
            {
                meMarkColor = 1;
                opMarkColor = 2;
            }
            else
            {
                meMarkColor = 2;
                opMarkColor = 1;
            }
        }
    }


    public virtual void ReceiveMarkColorFromMasterClient(byte pMc)
    {
        // Uses the same pairing as InitMasterOnline: pMc 1 gives this side 1 and the opponent 2,
        // and any other value gives this side 2 and the opponent 1.
        if (pMc == 1)
        {
            meMarkColor = 1;
            opMarkColor = 2;
        }
        else
        {
            meMarkColor = 2;
            opMarkColor = 1;
        }
    }


    public virtual void InitUseIndexHint(int pHc)
    {
        // When hintCount is 0, the view list is rebuilt for pHc hints and nothing is replayed.
        // Otherwise each flagged index goes back through UseIndexHint, which plays the hint sound
        // again for each one.
        if (FWUtilizeInformation.hintCount == 0)
        {
            FWUtilizeInformation.ResetHintViewList(pHc);
            return;
        }

        int hivlc = FWUtilizeInformation.hintViewList.Count;

        for (int e = 0; e < hivlc; e++)
        {
            if (FWUtilizeInformation.hintViewList[e])
            {
                UseIndexHint(e);
            }
        }
    }


    public virtual void UseIndexHint(int pHi)
    {
        // An index at or beyond the list's Count is ignored, so it neither flags anything nor
        // plays a sound.
        if (pHi >= FWUtilizeInformation.hintViewList.Count)
        {
            return;
        }

        FWUtilizeInformation.hintViewList[pHi] = true;

        // The sound plays only when AudioController recognizes the UseHint id, so a scene without
        // that clip stays silent.
        if (AudioController.IsValidAudioID("UseHint"))
        {
            AudioController.Play("UseHint");
        }
    }


    //------------------------------------

    public virtual void CompleteLevel()
    {
        FWUtilizeInformation.StopPlayMusic();

        // Set before the records are written; ReviveLevel clears it again.
        FWUtilizeInformation.beforeLevelCompleteFlag = true;
        levelEndFlag = true;

        // Set a leaderboard information
        if (fmgi.rbsl != null)
        {
            // With scoreAscending, a higher score replaces the stored one, and a missing key reads
            // as 0. Otherwise a lower score wins and a stored 0 counts as no record. For example,
            // with a stored 0 a score of 40 is saved, then 35 replaces it, but 50 does not.
            if (FWUtilizeInformation.scoreAscending && FWUtilizeInformation.score > PlayerPrefs.GetInt(FWUtilizeInformation.leaderBoardName, 0))
            {
                PlayerPrefs.SetInt(FWUtilizeInformation.leaderBoardName, FWUtilizeInformation.score);
            }
            else if (!FWUtilizeInformation.scoreAscending)
            {
                if (PlayerPrefs.GetInt(FWUtilizeInformation.leaderBoardName, 0) == 0 || FWUtilizeInformation.score < PlayerPrefs.GetInt(FWUtilizeInformation.leaderBoardName, 0))
                {
                    PlayerPrefs.SetInt(FWUtilizeInformation.leaderBoardName, FWUtilizeInformation.score);
                }
            }
        }

        // Applies the same rule to sumScore under sumScoreAscending, writing to the same
        // leaderBoardName key.
        if (fmgi.rbssl != null)
        {
            if (FWUtilizeInformation.sumScoreAscending && FWUtilizeInformation.sumScore > PlayerPrefs.GetInt(FWUtilizeInformation.leaderBoardName, 0))
            {
                PlayerPrefs.SetInt(FWUtilizeInformation.leaderBoardName, FWUtilizeInformation.sumScore);
            }
            else if (!FWUtilizeInformation.sumScoreAscending)
            {
                if (PlayerPrefs.GetInt(FWUtilizeInformation.leaderBoardName, 0) == 0 || FWUtilizeInformation.sumScore < PlayerPrefs.GetInt(FWUtilizeInformation.leaderBoardName, 0))
                {
                    PlayerPrefs.SetInt(FWUtilizeInformation.leaderBoardName, FWUtilizeInformation.sumScore);
                }
            }
        }

        // Elapsed seconds since levelStartSecond. The millisecond copy drops the fraction, e.g.
        // 12.3456 s becomes 12345 ms.
        FWUtilizeInformation.levelTakenTime = Time.time - FWUtilizeInformation.levelStartSecond;
        FWUtilizeInformation.levelTakenMillisecond = (long)(FWUtilizeInformation.levelTakenTime * 1000f);

        if (fmgi.rbttl != null)
        {
            // The first time is stored as it is. After that, with takenTimeAscending false a
            // shorter time replaces it, and with it true a longer time does.
            if (PlayerPrefs.HasKey(FWUtilizeInformation.leaderBoardName))
            {
                if (!FWUtilizeInformation.takenTimeAscending && FWUtilizeInformation.levelTakenTime < PlayerPrefs.GetFloat(FWUtilizeInformation.leaderBoardName))
                {
                    PlayerPrefs.SetFloat(FWUtilizeInformation.leaderBoardName, FWUtilizeInformation.levelTakenTime);
                }
                else if (FWUtilizeInformation.takenTimeAscending && FWUtilizeInformation.levelTakenTime > PlayerPrefs.GetFloat(FWUtilizeInformation.leaderBoardName))
                {
                    PlayerPrefs.SetFloat(FWUtilizeInformation.leaderBoardName, FWUtilizeInformation.levelTakenTime);
                }
            }
            else
            {
                PlayerPrefs.SetFloat(FWUtilizeInformation.leaderBoardName, FWUtilizeInformation.levelTakenTime);
            }
        }

        // Save battle count
        if (FWUtilizeInformation.isOnOffline == 2)
        { // Online
            FWUtilizeInformation.winCount++;
            PlayerPrefs.SetInt("OnlineWin", PlayerPrefs.GetInt("OnlineWin") + 1);
        }
        else if (FWUtilizeInformation.isOnOffline == 1)
        { // Offline
            FWUtilizeInformation.winCount++;
            PlayerPrefs.SetInt("OfflineWin", PlayerPrefs.GetInt("OfflineWin") + 1);
        }

        if (FWUtilizeInformation.isLevelSelection)
        {
            // With level locking, progress advances only when the played step is the furthest
            // opened step for this section and grade, so replaying an older step unlocks nothing.
            // Keys are built from the numbers, e.g. section 1 and grade 2 give
            // Section1Grade2OpenedStep.
            if (FWUtilizeInformation.isLevelLock)
            {
                if (PlayerPrefs.GetInt("Section" + FWUtilizeInformation.loadedSectionNumber + "Grade" + FWUtilizeInformation.loadedGradeNumber + "OpenedStep") == FWUtilizeInformation.loadedStepNumber)
                {
                    // Levels 5, 10, 15 and so on each grant one hint while the saved HintCount is
                    // below 8, so this path never raises it past 8.
                    if (FWUtilizeInformation.loadedLevelNumber % 5 == 0 && PlayerPrefs.GetInt("HintCount") < 8)
                    {
                        PlayerPrefs.SetInt("HintCount", PlayerPrefs.GetInt("HintCount") + 1);
                    }

                    // Clearing the last level opens the next step at level 1. Otherwise the next
                    // level opens only if this level is the furthest one already opened.
                    if (FWUtilizeInformation.loadedLevelNumber == FWUtilizeInformation.maxLevelNumber)
                    {
                        PlayerPrefs.SetInt("Section" + FWUtilizeInformation.loadedSectionNumber + "Grade" + FWUtilizeInformation.loadedGradeNumber + "OpenedStep", FWUtilizeInformation.loadedStepNumber + 1);
                        PlayerPrefs.SetInt("Section" + FWUtilizeInformation.loadedSectionNumber + "Grade" + FWUtilizeInformation.loadedGradeNumber + "OpenedLevel", 1);
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("Section" + FWUtilizeInformation.loadedSectionNumber + "Grade" + FWUtilizeInformation.loadedGradeNumber + "OpenedLevel") == FWUtilizeInformation.loadedLevelNumber)
                        {
                            PlayerPrefs.SetInt("Section" + FWUtilizeInformation.loadedSectionNumber + "Grade" + FWUtilizeInformation.loadedGradeNumber + "OpenedLevel", FWUtilizeInformation.loadedLevelNumber + 1);
                        }
                    }
                }
            }
            else
            {
                // Without locking, the position is written directly: the step as played and the
                // level one higher, but no higher than maxLevelNumber.
                PlayerPrefs.SetInt("Section" + FWUtilizeInformation.loadedSectionNumber + "Grade" + FWUtilizeInformation.loadedGradeNumber + "OpenedStep", FWUtilizeInformation.loadedStepNumber);

                if (FWUtilizeInformation.loadedLevelNumber == FWUtilizeInformation.maxLevelNumber)
                {
                    PlayerPrefs.SetInt("Section" + FWUtilizeInformation.loadedSectionNumber + "Grade" + FWUtilizeInformation.loadedGradeNumber + "OpenedLevel", FWUtilizeInformation.loadedLevelNumber);
                }
                else
                {
                    PlayerPrefs.SetInt("Section" + FWUtilizeInformation.loadedSectionNumber + "Grade" + FWUtilizeInformation.loadedGradeNumber + "OpenedLevel", FWUtilizeInformation.loadedLevelNumber + 1);
                }
            }
        }

        // Section and grade are 1-based, which is why the array indexes subtract 1. After the
        // final level of the final step of the final grade nothing changes. Otherwise the last
        // opened position moves to the next level, or to level 1 of the next step, or to step 1,
        // level 1 of the next grade.
        if (FWUtilizeInformation.loadedGradeNumber == FWUtilizeInformation.maxGradeNumber[FWUtilizeInformation.loadedSectionNumber - 1] && FWUtilizeInformation.loadedStepNumber == FWUtilizeInformation.maxStepNumber[FWUtilizeInformation.loadedSectionNumber - 1, FWUtilizeInformation.loadedGradeNumber - 1] && FWUtilizeInformation.loadedLevelNumber == FWUtilizeInformation.maxLevelNumber)
        {
        }
        else if (FWUtilizeInformation.loadedLevelNumber < FWUtilizeInformation.maxLevelNumber)
        {
            PlayerPrefs.SetInt("LastOpenLevel", FWUtilizeInformation.loadedLevelNumber + 1);
        }
        else if (FWUtilizeInformation.loadedStepNumber < FWUtilizeInformation.maxStepNumber[FWUtilizeInformation.loadedSectionNumber - 1, FWUtilizeInformation.loadedGradeNumber - 1])
        {
            PlayerPrefs.SetInt("LastOpenStep", FWUtilizeInformation.loadedStepNumber + 1);
            PlayerPrefs.SetInt("LastOpenLevel", 1);
        }
        else
        {
            PlayerPrefs.SetInt("LastOpenGrade", FWUtilizeInformation.loadedGradeNumber + 1);
            PlayerPrefs.SetInt("LastOpenStep", 1);
            PlayerPrefs.SetInt("LastOpenLevel", 1);
        }

        // Google play service에 보낸다
        if (FWUtilizeInformation.isGooglePlayService && FWUtilizeInformation.logInGooglePlayService)
        {
            // Online play reports the saved OnlineWin total and offline play (1) reports nothing.
            // Other modes choose the board by which fmgi field is set, checking rbsl, then nssl or
            // rbssl, then rbttl, so at most one score is sent. The lbnLbidDic indexer needs
            // leaderBoardName as a key.
            if (FWUtilizeInformation.isOnOffline == 2)
            { // Online
                Social.ReportScore(PlayerPrefs.GetInt("OnlineWin"), FWUtilizeInformation.lbnLbidDic[FWUtilizeInformation.leaderBoardName], (bool success) => {});
            }
            else if (FWUtilizeInformation.isOnOffline != 1)
            { // Default
                if (fmgi != null)
                {
                    if (fmgi.rbsl != null)
                    { // 단일 리더보드의 경우
                        Social.ReportScore(FWUtilizeInformation.score, FWUtilizeInformation.lbnLbidDic[FWUtilizeInformation.leaderBoardName], (bool success) => {});
                    }
                    else if (fmgi.nssl != null || fmgi.rbssl != null)
                    { // 누적 리더보드의 경우
                        Social.ReportScore(FWUtilizeInformation.sumScore, FWUtilizeInformation.lbnLbidDic[FWUtilizeInformation.leaderBoardName], (bool success) => {});
                    }
                    else if (fmgi.rbttl != null)
                    { // TakenTime 리더보드의 경우
                        Social.ReportScore(FWUtilizeInformation.levelTakenMillisecond, FWUtilizeInformation.lbnLbidDic[FWUtilizeInformation.leaderBoardName], (bool success) => {});
                    }
                }
            }
        }

        // Ends the turn timer chain so no more ticks run after the result.
        StopCoroutine("CheckTurnTime");
    }


    public virtual void FailLevel()
    {
        FWUtilizeInformation.StopPlayMusic();

        levelEndFlag = true;

        // Save battle count
        if (FWUtilizeInformation.isOnOffline == 2)
        { // Online
            FWUtilizeInformation.loseCount++;
            PlayerPrefs.SetInt("OnlineLose", PlayerPrefs.GetInt("OnlineLose") + 1);
        }
        else if (FWUtilizeInformation.isOnOffline == 1)
        { // Offline
            FWUtilizeInformation.loseCount++;
            PlayerPrefs.SetInt("OfflineLose", PlayerPrefs.GetInt("OfflineLose") + 1);

            // An offline loss also adds a win to the ComputerWin total.
            PlayerPrefs.SetInt("ComputerWin", PlayerPrefs.GetInt("ComputerWin") + 1);
        }

        StopCoroutine("CheckTurnTime");
    }


    public virtual void TieLevel()
    {
        FWUtilizeInformation.StopPlayMusic();

        levelEndFlag = true;

        // Save battle count
        if (FWUtilizeInformation.isOnOffline == 2)
        { // Online
            // A tie only raises the in-memory tieCount; nothing is written to PlayerPrefs.
            FWUtilizeInformation.tieCount++;
        }
        else if (FWUtilizeInformation.isOnOffline == 1)
        { // Offline
            FWUtilizeInformation.tieCount++;
        }

        StopCoroutine("CheckTurnTime");
    }


    public virtual void CheckProgressState()
    {
    }


    protected virtual void InitTurnTime()
    {
        // Resets the countdown to the full turn length and redraws it.
        FWUtilizeInformation.remainedSecond = FWUtilizeInformation.turnSecond;
        fmgi.RefreshRemainedSecond();
    }


    protected virtual IEnumerator CheckTurnTime()
    {
        // Each run covers one second. After the wait it either ends the turn or lets fmgi.PassTime
        // advance the clock, and then it starts a new copy of itself.
        yield return new WaitForSeconds(1f);

        if (FWUtilizeInformation.remainedSecond <= 0)
        {
            // Once remainedSecond is 0 or below, the turn-end hook runs and the chain stops,
            // because no new copy is started.
            ReachTurnEndTime();
            yield break;
        }
        else
        {
            fmgi.PassTime();

            // Plays the Countdown clip on each tick where remainedSecond is below 3, provided that
            // audio id exists.
            if (FWUtilizeInformation.remainedSecond < 3)
            {
                if (AudioController.IsValidAudioID("Countdown"))
                {
                    AudioController.Play("Countdown");
                }
            }
        }

        // Restarting by string name keeps the chain stoppable through
        // StopCoroutine("CheckTurnTime"), which stops only coroutines started by name.
        StartCoroutine("CheckTurnTime");
    }


    /// <summary>
    /// Does nothing in this class; CheckTurnTime calls it when the turn time has run out.
    /// </summary>
    public virtual void ReachTurnEndTime()
    {
    }


    public virtual void StartPause()
    {
        pauseFlag = true;
        fmgi.ShowTouchBlockBox();
    }


    public virtual void EndPause()
    {
        pauseFlag = false;
        fmgi.HideTouchBlockBox();
    }


    public virtual void ReviveLevel()
    {
        // Restores the GUI from its end state, restarts the music and clears the
        // beforeLevelCompleteFlag that CompleteLevel set.
        fmgi.ReviveGui();
        FWUtilizeInformation.PlayPlayMusic();

        FWUtilizeInformation.beforeLevelCompleteFlag = false;
    }


    public virtual void EnableBlockColliders(bool pEn)
    {
    }
}
