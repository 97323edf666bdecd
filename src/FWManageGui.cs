/// <summary>
/// Drives a level's on-screen display and its result, confirm and ready-go overlays, copying values
/// held in static FWUtilizeInformation fields such as score, times and counts into UILabel texts.
/// Awake finds the panels, labels and camera input components by scene name, and Start hides the
/// overlays and fills the labels from the current static values. Gameplay code then calls the
/// Refresh (set) or Calculate (add a delta) methods, which write the static field first and the
/// label second. Opening an overlay usually shows the touch block box and turns off main-camera
/// input, and closing it reverses both. Timed effects are coroutines started by string name, so
/// StopCoroutine with the same name can cancel them.
/// </summary>
public class FWManageGui : UnityEngine.MonoBehaviour {
    // Local.
    protected FWCustomAdMobBanner fcamb = null;
    // Essential.
    [System.NonSerialized]
    public UnityEngine.GameObject resultPanel = null;
    /// <summary>
    /// These references are not serialized, so their only values come from the lookups in Awake;
    /// each stays null when its object is not in the scene.
    /// </summary>
    [System.NonSerialized]
    public UnityEngine.GameObject rtComplete = null;
    [System.NonSerialized]
    public UnityEngine.GameObject rtFail = null;
    [System.NonSerialized]
    public UnityEngine.GameObject rtTie = null;
    [System.NonSerialized]
    public UnityEngine.GameObject tubb = null;
    [System.NonSerialized]
    public UnityEngine.GameObject noticePanel = null;
    [System.NonSerialized]
    public UnityEngine.GameObject behindGameBoardPanel = null;
    [System.NonSerialized]
    public UnityEngine.GameObject confirmPanel = null;
    [System.NonSerialized]
    public UILabel nsl = null;
    [System.NonSerialized]
    public UILabel nssl = null;
    [System.NonSerialized]
    public UILabel npmsl = null;
    [System.NonSerialized]
    public UILabel nttl = null;
    [System.NonSerialized]
    public UILabel npmsel = null;
    [System.NonSerialized]
    public UILabel nrsl = null;
    [System.NonSerialized]
    public UILabel npmrsl = null;
    [System.NonSerialized]
    public UILabel nigcl = null;
    [System.NonSerialized]
    public UILabel nrmcl = null;
    [System.NonSerialized]
    public UILabel nlpl = null;
    [System.NonSerialized]
    public UILabel nccl = null;
    [System.NonSerialized]
    public UILabel rbsl = null;
    [System.NonSerialized]
    public UILabel rsl = null;
    [System.NonSerialized]
    public UILabel rbssl = null;
    [System.NonSerialized]
    public UILabel rssl = null;
    [System.NonSerialized]
    public UILabel rbttl = null;
    [System.NonSerialized]
    public UILabel rttl = null;
    [System.NonSerialized]
    public UILabel rigcl = null;
    [System.NonSerialized]
    public UILabel rmcl = null;
    [System.NonSerialized]
    public UnityEngine.GameObject nrdGo = null;
    [System.NonSerialized]
    public UnityEngine.GameObject ngoGo = null;
    [System.NonSerialized]
    public tk2dUICamera mtkuc = null;
    [System.NonSerialized]
    public UICamera muic = null;
    /// <summary>
    /// Assigned in the inspector; if set, ViewComplete spawns a copy at the world origin, and
    /// ViewFail does the same with failFireworkParticleTf below.
    /// </summary>
    public UnityEngine.Transform completeFireworkParticleTf = null;
    public UnityEngine.Transform failFireworkParticleTf = null;

    // Engine.
    protected virtual void Awake() {
        // Local.
        fcamb = UnityEngine.GameObject.Find("AdBanner").GetComponent<FWCustomAdMobBanner>();

        // Essential.
        resultPanel = UnityEngine.GameObject.Find("ResultPanel");
        // GameObject.Find only returns active objects, so these lookups must run here, before
        // Start deactivates the result and confirm panels; moving them later would leave the
        // fields null.
        rtComplete = UnityEngine.GameObject.Find("RTComplete");
        rtFail = UnityEngine.GameObject.Find("RTFail");
        rtTie = UnityEngine.GameObject.Find("RTTie");
        tubb = UnityEngine.GameObject.Find("TUBlockBox");
        noticePanel = UnityEngine.GameObject.Find("NoticePanel");
        behindGameBoardPanel = UnityEngine.GameObject.Find("BehindGameBoardPanel");
        confirmPanel = UnityEngine.GameObject.Find("ConfirmPanel");

        // One scratch reference is reused for every label lookup, so a missing object leaves only
        // that label null and the rest still resolve.
        UnityEngine.GameObject tmpGo = null;

        tmpGo = UnityEngine.GameObject.Find("NTScoreLabel");
        if(tmpGo != null) {
            nsl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("NTSumScoreLabel");
        if(tmpGo != null) {
            nssl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("NTPlusMinusScoreLabel");
        if(tmpGo != null) {
            npmsl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("NTTakenTimeLabel");
        if(tmpGo != null) {
            nttl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("NTPlusMinusSecondLabel");
        if(tmpGo != null) {
            npmsel = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("NTRemainedSecondLabel");
        if(tmpGo != null) {
            nrsl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("NTPlusMinusRemainedSecondLabel");
        if(tmpGo != null) {
            npmrsl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("NTInputGestureCountLabel");
        if(tmpGo != null) {
            nigcl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("NTRestMoveCountLabel");
        if(tmpGo != null) {
            nrmcl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("NTLevelPhaseLabel");
        if(tmpGo != null) {
            nlpl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("NTCoinCountLabel");
        if(tmpGo != null) {
            nccl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("RTBestScoreLabel");
        if(tmpGo != null) {
            rbsl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("RTScoreLabel");
        if(tmpGo != null) {
            rsl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("RTBestSumScoreLabel");
        if(tmpGo != null) {
            rbssl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("RTSumScoreLabel");
        if(tmpGo != null) {
            rssl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("RTBestTakenTimeLabel");
        if(tmpGo != null) {
            rbttl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("RTTakenTimeLabel");
        if(tmpGo != null) {
            rttl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("RTInputGestureCountLabel");
        if(tmpGo != null) {
            rigcl = tmpGo.GetComponent<UILabel>();
        }

        tmpGo = UnityEngine.GameObject.Find("RTMistakeCountLabel");
        if(tmpGo != null) {
            rmcl = tmpGo.GetComponent<UILabel>();
        }

        // These two are found here while still active; Start hides them, so a later Find would no
        // longer return them.
        nrdGo = UnityEngine.GameObject.Find("NTReadyLabel");
        ngoGo = UnityEngine.GameObject.Find("NTGoLabel");
        // The main camera may carry either input component; each reference stays null if it is
        // absent, and the enable and disable helpers skip nulls.
        mtkuc = UnityEngine.Camera.main.GetComponent<tk2dUICamera>();
        muic = UnityEngine.Camera.main.GetComponent<UICamera>();
    }

    protected virtual void Start() {
        // Local.
        if(FWUtilizeInformation.hideLevelAd) {
            // The AdBanner object is looked up in Awake without a null check, so this line expects
            // it to exist in every scene that uses this class.
            fcamb.smartBanner.Hide();
        }
        // Starts with touches let through; the ready-go branch below may turn the block box back
        // on.
        HideTouchBlockBox();

        // Essential.
        if(rtComplete != null) {
            rtComplete.SetActive(false);
        }
        if(rtFail != null) {
            rtFail.SetActive(false);
        }
        if(rtTie != null) {
            rtTie.SetActive(false);
        }
        if(resultPanel != null) {
            resultPanel.SetActive(false);
        }
        if(confirmPanel != null) {
            confirmPanel.SetActive(false);
        }

        if(nsl != null) {
            nsl.text = FWUtilizeInformation.score.ToString();
        }

        if(nssl != null) {
            nssl.text = FWUtilizeInformation.sumScore.ToString();
        }

        if(npmsl != null) {
            npmsl.gameObject.SetActive(false);
        }

        if(npmsel != null) {
            npmsel.gameObject.SetActive(false);
        }

        // When isOnOffline is 1 the remaining-seconds label is hidden and not filled; otherwise it
        // shows the stored remainedSecond value.
        if(FWUtilizeInformation.isOnOffline == 1 && nrsl != null) {
            nrsl.gameObject.SetActive(false);
        }
        else
        if(nrsl != null) {
            nrsl.text = FWUtilizeInformation.remainedSecond.ToString();
        }

        if(npmrsl != null) {
            npmrsl.gameObject.SetActive(false);
        }

        if(nccl != null) {
            // PlayerPrefs.GetInt returns 0 when the key has never been written, so a first run
            // shows 0 coins.
            nccl.text = UnityEngine.PlayerPrefs.GetInt("CoinCount").ToString();
        }

        // A scene with a ready label starts with both ready and go labels hidden but touches
        // blocked, so no input arrives until ShowReadyLabel has run its full sequence and
        // HideGoLabel lifts the block.
        if(nrdGo != null) {
            nrdGo.SetActive(false);
            // ngoGo is not checked here, so scenes with a ready label are expected to have a go
            // label too.
            ngoGo.SetActive(false);

            // Ready-Go.
            ShowTouchBlockBox();
        }

        // Essential end.
    }

    /// <summary>
    /// Starts the ready-go sequence: ready label and camera input off now, then after
    /// readyViewSecond ShowGoLabel swaps to the go label and turns input back on, and after
    /// goViewSecond HideGoLabel lifts the touch block and hides the go label.
    /// </summary>
    public virtual void ShowReadyLabel() {
        AudioController.Play("Ready");
        nrdGo.SetActive(true);
        DisableMainCameraEvent();
        StartCoroutine("ShowGoLabel");
    }

    /// <summary>
    /// Runs as a coroutine from ShowReadyLabel; the wait uses scaled game time, so a time scale of
    /// 0 holds the ready label in place.
    /// </summary>
    public virtual System.Collections.IEnumerator ShowGoLabel() {
        yield return new UnityEngine.WaitForSeconds(FWUtilizeInformation.readyViewSecond);

        nrdGo.SetActive(false);
        AudioController.Play("Go");
        ngoGo.SetActive(true);
        EnableMainCameraEvent();
        StartCoroutine("HideGoLabel");
    }

    /// <summary>
    /// Lifts the touch block only here, at the end of the sequence, so taps during the go label
    /// still reach the camera but not the blocked UI.
    /// </summary>
    public virtual System.Collections.IEnumerator HideGoLabel() {
        yield return new UnityEngine.WaitForSeconds(FWUtilizeInformation.goViewSecond);
        HideTouchBlockBox();
        ngoGo.SetActive(false);
    }

    // Taken Time.
    public virtual System.Collections.IEnumerator StartTakenTime(float pWs) {
        yield return new UnityEngine.WaitForSeconds(pWs);
        FWUtilizeInformation.levelStartSecond = UnityEngine.Time.time;
        StartCoroutine("RepeatTakenTimePerSecond");
    }

    public virtual void StopTakenTime() {
        // Stopping by name works only because RepeatTakenTimePerSecond is always started with its
        // string name.
        StopCoroutine("RepeatTakenTimePerSecond");
    }

    /// <summary>
    /// Updates the taken-time label once a second, then starts a fresh copy of itself instead of
    /// looping, so each tick is a new named coroutine that StopTakenTime can still cancel.
    /// </summary>
    public virtual System.Collections.IEnumerator RepeatTakenTimePerSecond() {
        yield return new UnityEngine.WaitForSeconds(1.0f);
        RefreshTakenTime(0);
        StartCoroutine("RepeatTakenTimePerSecond");
    }

    /// <summary>
    /// A single tick for one mode or the other: a scene with a taken-time label re-renders the
    /// elapsed time, and otherwise a scene with a remaining-seconds label counts down by one.
    /// </summary>
    public virtual void PassTime() {
        if(nttl != null) {
            RefreshTakenTime(0);
        }
        else
        if(nrsl != null) {
            CalculateRemainedSecond(-1);
        }
    }

    /// <summary>
    /// Shows the complete result; ProcessCommonResultView hides the in-game panels and blocks
    /// input, and the labels below are filled only where they exist in the scene.
    /// </summary>
    public virtual void ViewComplete() {
        resultPanel.SetActive(true);

        rtComplete.SetActive(true);
        ProcessCommonResultView("Fanfare");

        // Essential.
        if(rbsl != null) {
            // The best value is read from PlayerPrefs under the leaderboard name, with 0 when the
            // key is absent.
            rbsl.text = UnityEngine.PlayerPrefs.GetInt(FWUtilizeInformation.leaderBoardName, 0).ToString();
        }

        if(rsl != null) {
            rsl.text = FWUtilizeInformation.score.ToString();
        }

        if(rbssl != null) {
            rbssl.text = UnityEngine.PlayerPrefs.GetInt(FWUtilizeInformation.leaderBoardName, 0).ToString();
        }

        if(rssl != null) {
            rssl.text = FWUtilizeInformation.sumScore.ToString();
        }

        if(rbttl != null) {
            // The two time labels use the same GenTimeSpanFromSeconds formatting, with
            // decimalPlace digits after the seconds.
            rbttl.text = GenTimeSpanFromSeconds(UnityEngine.PlayerPrefs.GetFloat(FWUtilizeInformation.leaderBoardName), FWUtilizeInformation.decimalPlace);
        }

        if(rttl != null) {
            rttl.text = GenTimeSpanFromSeconds(FWUtilizeInformation.levelTakenTime, FWUtilizeInformation.decimalPlace);
        }

        if(rigcl != null) {
            rigcl.text = FWUtilizeInformation.inputGestureCount.ToString();
        }

        if(rmcl != null) {
            rmcl.text = FWUtilizeInformation.mistakeCount.ToString();
        }

        if(completeFireworkParticleTf != null) {
            UnityEngine.Object.Instantiate(completeFireworkParticleTf, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
        }
        // Essential end.
    }

    /// <summary>
    /// Fail view fills only the mistake count label; unlike ViewComplete, no score or time values
    /// are shown.
    /// </summary>
    public virtual void ViewFail() {
        resultPanel.SetActive(true);

        rtFail.SetActive(true);
        ProcessCommonResultView("Discourage");

        // Essential.
        if(rmcl != null) {
            rmcl.text = FWUtilizeInformation.mistakeCount.ToString();
        }

        if(failFireworkParticleTf != null) {
            UnityEngine.Object.Instantiate(failFireworkParticleTf, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
        }
        // Essential end.
    }

    /// <summary>
    /// Tie view only shows its title and plays its sound, with no label values.
    /// </summary>
    public virtual void ViewTie() {
        resultPanel.SetActive(true);
        rtTie.SetActive(true);
        ProcessCommonResultView("Vague");
    }

    // Essential.
    public virtual void ReviveGui() {
        HideTouchBlockBox();
        EnableMainCameraEvent();
        
        // rtComplete and resultPanel are used without null checks here, unlike the other titles.
        rtComplete.SetActive(false);
        if(rtFail != null) {
            rtFail.SetActive(false);
        }
        if(rtTie != null) {
            rtTie.SetActive(false);
        }
        
        resultPanel.SetActive(false);
        noticePanel.SetActive(true);
        if(behindGameBoardPanel != null) {
            behindGameBoardPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Opens a result overlay. It blocks touches, turns off camera input, and hides the in-game
    /// notice and behind-board panels. ReviveGui turns all of that back on.
    /// </summary>
    public void ProcessCommonResultView(string pmSound) {
        // The sound name is passed straight to AudioController, so each result view picks its own
        // clip.
        AudioController.Play(pmSound);

        ShowTouchBlockBox();
        DisableMainCameraEvent();
        noticePanel.SetActive(false);
        if(behindGameBoardPanel != null) {
            behindGameBoardPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Looks the button up at call time; GameObject.Find misses inactive objects, so this only acts
    /// while the button and its parents are active.
    /// </summary>
    public void HideRTAgainButton() {
        UnityEngine.GameObject rtab = UnityEngine.GameObject.Find("RTAgainButton");
        if(rtab != null) {
            rtab.SetActive(false);
        }
    }

    /// <summary>
    /// Checks activeSelf first, so calling this while the box is already shown changes nothing.
    /// </summary>
    public void ShowTouchBlockBox() {
        if(tubb != null && !tubb.activeSelf) {
            tubb.SetActive(true);
        }
    }

    public void HideTouchBlockBox() {
        if(tubb != null && tubb.activeSelf) {
            tubb.SetActive(false);
        }
    }

    /// <summary>
    /// Turns off both camera input components so taps on the game view are ignored while an overlay
    /// is open; EnableMainCameraEvent turns them back on.
    /// </summary>
    public void DisableMainCameraEvent() {
        if(mtkuc != null) {
            mtkuc.enabled = false;
        }

        if(muic != null) {
            muic.enabled = false;
        }
    }

    public void EnableMainCameraEvent() {
        if(mtkuc != null) {
            mtkuc.enabled = true;
        }

        if(muic != null) {
            muic.enabled = true;
        }
    }

    /// <summary>
    /// Does nothing if the panel is already open, so repeated calls do not replay the sound or swap
    /// banners again.
    /// </summary>
    public void ShowConfirmPanel() {
        if(!confirmPanel.activeSelf) {
            AudioController.Play("Confirm");
            ShowTouchBlockBox();
            DisableMainCameraEvent();
            // Hide ad banner.
            fcamb.smartBanner.Hide();
            // While the panel is open the smart banner is hidden and the rec banner shown; closing
            // reverses this.
            fcamb.recBanner.Show();
            confirmPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Returns true only when an open panel was actually closed, so a caller can tell whether this
    /// call used up the input; with the panel already closed nothing changes and it returns false.
    /// </summary>
    public bool HideConfirmPanel() {
        bool returnValue = false;
        if(confirmPanel.activeSelf) {
            // Hide ad banner.
            fcamb.recBanner.Hide();
            // On close the smart banner comes back only when hideLevelAd is off, matching what
            // Start set up.
            if(FWUtilizeInformation.hideLevelAd) {
                fcamb.smartBanner.Hide();
            }
            else {
                fcamb.smartBanner.Show();
            }
            confirmPanel.SetActive(false);
            HideTouchBlockBox();
            EnableMainCameraEvent();
            returnValue = true; // Canceling confrim panel.
        }
        return returnValue;
    }

    /// <summary>
    /// Same open and close steps as ShowConfirmPanel and HideConfirmPanel, but the return value
    /// reports the new state: true after opening, false after closing.
    /// </summary>
    public bool ToggleConfirmPanel() {
        bool returnValue = false;
        if(confirmPanel.activeSelf) {
            // Hide ad banner.
            fcamb.recBanner.Hide();
            if(FWUtilizeInformation.hideLevelAd) {
                fcamb.smartBanner.Hide();
            }
            else {
                fcamb.smartBanner.Show();
            }
            confirmPanel.SetActive(false);
            HideTouchBlockBox();
            EnableMainCameraEvent();
            returnValue = false; // Canceling confrim panel.
        }
        else {
            AudioController.Play("Confirm");
            ShowTouchBlockBox();
            DisableMainCameraEvent();
            // Hide ad banner.
            fcamb.smartBanner.Hide();
            fcamb.recBanner.Show();
            confirmPanel.SetActive(true);
            returnValue = true; // Activing confrim panel.
        }
        return returnValue;
    }

    // Score.
    public virtual void RefreshScore() {
        CalculateScore(0);
    }

    /// <summary>
    /// Sets only score; sumScore and its label are left as they were.
    /// </summary>
    public virtual void RefreshScore(int pmScore) {
        FWUtilizeInformation.score = pmScore;
        if(nsl != null) {
            nsl.text = FWUtilizeInformation.score.ToString();
        }
    }

    public virtual void RefreshSumScore(int pmSs) {
        FWUtilizeInformation.sumScore = pmSs;
        if(nssl != null) {
            nssl.text = FWUtilizeInformation.sumScore.ToString();
        }
    }

    /// <summary>
    /// Applies one delta to both totals, so a gain of 10 from score 40 and sumScore 200 gives 50
    /// and 210.
    /// </summary>
    public virtual void CalculateScore(int pmPms) {
        FWUtilizeInformation.score += pmPms;
        if(nsl != null) {
            nsl.text = FWUtilizeInformation.score.ToString();
        }
        FWUtilizeInformation.sumScore += pmPms;
        if(nssl != null) {
            nssl.text = FWUtilizeInformation.sumScore.ToString();
        }
    }

    /// <summary>
    /// Each call stops any pending hide first, so a fresh value always stays visible for the full
    /// second instead of vanishing on an older timer.
    /// </summary>
    public virtual void ShowPlusMinusScore(int pmScore, string pmColorName = null) {
        StopCoroutine("HidePlusMinusScore");

        if(!npmsl.gameObject.activeSelf) {
            npmsl.gameObject.SetActive(true);
        }

        if(pmColorName != null) {
            // The color is changed only when a name is given, so a call without one keeps whatever
            // color the last call set.
            npmsl.color = FWManageRGB.GetRGBColorFromName(pmColorName);
        }

        // Zero and positive values get an explicit plus sign, so 5 shows "+5", 0 shows "+0", and
        // -3 shows "-3" from its own minus sign.
        if(0 <= pmScore) {
            npmsl.text = "+" + pmScore;
        }
        else {
            npmsl.text = pmScore.ToString();
        }

        StartCoroutine("HidePlusMinusScore");
    }

    public virtual System.Collections.IEnumerator HidePlusMinusScore() {
        yield return new UnityEngine.WaitForSeconds(1.0f);
        if(npmsl.gameObject.activeSelf) {
            npmsl.gameObject.SetActive(false);
        }
    }

    // Taken Time.
    public virtual void RefreshTakenTime(int decimalPlace = 0) {
        // Elapsed time is the current game time minus levelStartSecond, which StartTakenTime
        // records, so this assumes that start time has been set.
        nttl.text = GenTimeSpanFromSeconds(UnityEngine.Time.time - FWUtilizeInformation.levelStartSecond, decimalPlace);
    }

    /// <summary>
    /// As with the score popup, a pending hide is stopped first; a plus sign is always put in
    /// front, so this method is meant for added seconds.
    /// </summary>
    public virtual void ShowPlusMinusSecond(int pmSecond) {
        StopCoroutine("HidePlusMinusSecond");

        if(!npmsel.gameObject.activeSelf) {
            npmsel.gameObject.SetActive(true);
        }
        npmsel.text = "+" + pmSecond;

        StartCoroutine("HidePlusMinusSecond");
    }

    public virtual System.Collections.IEnumerator HidePlusMinusSecond() {
        yield return new UnityEngine.WaitForSeconds(1.5f);
        if(npmsel.gameObject.activeSelf) {
            npmsel.gameObject.SetActive(false);
        }
    }

    // Remained Second.
    public virtual void RefreshRemainedSecond() {
        CalculateRemainedSecond(0);
    }

    public virtual void RefreshRemainedSecond(int pmRs) {
        FWUtilizeInformation.remainedSecond = pmRs;
        nrsl.text = FWUtilizeInformation.remainedSecond.ToString();
    }

    /// <summary>
    /// PassTime calls this with -1 for each tick of a countdown; nrsl is used without a null check
    /// here.
    /// </summary>
    public virtual void CalculateRemainedSecond(int pmPmrs) {
        FWUtilizeInformation.remainedSecond += pmPmrs;
        nrsl.text = FWUtilizeInformation.remainedSecond.ToString();
    }

    /// <summary>
    /// Works like ShowPlusMinusScore but stays visible for 1.5 seconds: a negative value keeps its
    /// own minus sign and zero or more gets a plus.
    /// </summary>
    public void ShowPlusMinusRemainedSecond(int pmRs, string pmColorName = null) {
        StopCoroutine("HidePlusMinusRemainedSecond");

        if(!npmrsl.gameObject.activeSelf) {
            npmrsl.gameObject.SetActive(true);
        }
        
        if(pmColorName != null) {
            npmrsl.color = FWManageRGB.GetRGBColorFromName(pmColorName);
        }

        if(pmRs >= 0) {
            npmrsl.text = "+" + pmRs;
        }
        else {
            npmrsl.text = pmRs.ToString();
        }

        StartCoroutine("HidePlusMinusRemainedSecond");
    }

    public virtual System.Collections.IEnumerator HidePlusMinusRemainedSecond() {
        yield return new UnityEngine.WaitForSeconds(1.5f);
        if(npmrsl.gameObject.activeSelf) {
            npmrsl.gameObject.SetActive(false);
        }
    }

    // Input Gesture Count.
    public virtual void RefreshInputGestureCount(int pmCount) {
        // Unlike the score and level-phase methods, the gesture and move count labels are written
        // without a null check.
        FWUtilizeInformation.inputGestureCount = pmCount;
        nigcl.text = FWUtilizeInformation.inputGestureCount.ToString();
    }

    public virtual void CalculateInputGestureCount(int pmPmc) {
        FWUtilizeInformation.inputGestureCount += pmPmc;
        nigcl.text = FWUtilizeInformation.inputGestureCount.ToString();
    }

    // Rest Move Count.
    public virtual void RefreshRestMoveCount(int pmCount) {
        FWUtilizeInformation.restMoveCount = pmCount;
        nrmcl.text = FWUtilizeInformation.restMoveCount.ToString();
    }

    public virtual void CalculateRestMoveCount(int pmPmc) {
        FWUtilizeInformation.restMoveCount += pmPmc;
        nrmcl.text = FWUtilizeInformation.restMoveCount.ToString();
    }

    // Level Phase.
    public virtual void RefreshLevelPhase() {
        // Adds zero so the label is re-rendered from the stored phase.
        CalculateLevelPhase(0);
    }

    public virtual void RefreshLevelPhase(int pmLp) {
        FWUtilizeInformation.levelPhase = pmLp;
        if(nlpl != null) {
            nlpl.text = FWUtilizeInformation.levelPhase.ToString();
        }
    }

    public virtual void CalculateLevelPhase(int pmPmi) {
        FWUtilizeInformation.levelPhase += pmPmi;
        if(nlpl != null) {
            nlpl.text = FWUtilizeInformation.levelPhase.ToString();
        }
    }

    // Coins.
    public virtual void CalculateCoinCount(int pCc) {
        // A change that would take the stored total below zero stores 0 instead: 3 coins with pCc
        // of -5 becomes 0, not -2.
        int tmpCm = 0;
        if(UnityEngine.PlayerPrefs.GetInt("CoinCount") + pCc >= 0) {
            tmpCm = UnityEngine.PlayerPrefs.GetInt("CoinCount") + pCc;
        }
        UnityEngine.PlayerPrefs.SetInt("CoinCount", tmpCm);
        if(nccl != null) {
            // The label is read back from PlayerPrefs after the write, so it shows exactly what
            // was stored.
            nccl.text = UnityEngine.PlayerPrefs.GetInt("CoinCount").ToString();
        }
    }

    /// <summary>
    /// Overwrites the stored total with pCc directly; unlike CalculateCoinCount this does not clamp
    /// at zero.
    /// </summary>
    public virtual void RefreshCoinCount(int pCc) {
        UnityEngine.PlayerPrefs.SetInt("CoinCount", pCc);
        if(nccl != null) {
            nccl.text = pCc.ToString();
        }
    }

    // Utility.
    protected string GenTimeSpanFromSeconds(double seconds, int decimalPlace) {
        string returnValue = string.Empty;

        System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(seconds);

        // Only the Hours field is folded in, so whole days in the span are not added to the
        // minutes.
        returnValue = (timeSpan.Hours * 60 + timeSpan.Minutes).ToString("00") + ":" + timeSpan.Seconds.ToString("00");
        if(decimalPlace > 0) {
            // Milliseconds are padded to three digits and cut to the first decimalPlace of them,
            // so 45 ms with decimalPlace 2 becomes ".04".
            returnValue = returnValue + "." + timeSpan.Milliseconds.ToString("000").Substring(0, decimalPlace);
        }
        return returnValue;
    }
    // Essential end.
}
