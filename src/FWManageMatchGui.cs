/*
 * Drives the match HUD and the result panel for two-sided play. Awake caches scene objects by name
 * and Start hides them. Later a View method reveals the win, lose or draw panel, passes the result
 * to FWManageGui and appends the session win and lose counts. The remaining methods update the
 * instruction text, win counts, scores, mark sprites and turn sign as the online state changes.
 * Several of them use their labels or sprites without null checks, so those objects must exist in
 * the scene.
 */
using UnityEngine;

public class FWManageMatchGui : MonoBehaviour
{
    /// <summary>
    /// Taken from the same GameObject and used by each View method for the shared result handling.
    /// </summary>
    private FWManageGui fmgi;

    [System.NonSerialized]
    public GameObject matchResultPanel;
    [System.NonSerialized]
    public GameObject mrWin;
    [System.NonSerialized]
    public GameObject mrLose;
    [System.NonSerialized]
    public GameObject mrDraw;
    [System.NonSerialized]
    public UILabel misl;
    [System.NonSerialized]
    public UILabel mmwcl;
    [System.NonSerialized]
    public UILabel mowcl;
    [System.NonSerialized]
    public UILabel mmsl;
    [System.NonSerialized]
    public UILabel mml;
    [System.NonSerialized]
    public UILabel mosl;
    [System.NonSerialized]
    public UILabel mol;
    [System.NonSerialized]
    public UISprite mmms;
    [System.NonSerialized]
    public UISprite moms;
    [System.NonSerialized]
    public UISprite mtss;

    /// <summary>
    /// Optional prefabs that ViewWin and ViewLose spawn at the world origin when they are assigned.
    /// </summary>
    public Transform winFireworkParticleTf;
    public Transform loseFireworkParticleTf;


    protected virtual void Awake()
    {
        fmgi = GetComponent<FWManageGui>();
        // The panel, MRWin and MRLose are used in Start and the View methods without null checks,
        // so the scene must contain them. MRDraw may be absent.
        matchResultPanel = GameObject.Find("MatchResultPanel");
        mrWin = GameObject.Find("MRWin");
        mrLose = GameObject.Find("MRLose");
        mrDraw = GameObject.Find("MRDraw");

        // Each HUD element is looked up separately, and a missing one leaves its field null.
        // Methods that use a field without a check then need that object to be present.
        GameObject tmpGo = GameObject.Find("MNInstructionLabel");
        if (tmpGo != null)
        {
            misl = tmpGo.GetComponent<UILabel>();
        }
        tmpGo = GameObject.Find("MNMeWinCountLabel");
        if (tmpGo != null)
        {
            mmwcl = tmpGo.GetComponent<UILabel>();
        }
        tmpGo = GameObject.Find("MNOpWinCountLabel");
        if (tmpGo != null)
        {
            mowcl = tmpGo.GetComponent<UILabel>();
        }
        tmpGo = GameObject.Find("MNMeScoreLabel");
        if (tmpGo != null)
        {
            mmsl = tmpGo.GetComponent<UILabel>();
        }
        tmpGo = GameObject.Find("MNMeLabel");
        if (tmpGo != null)
        {
            mml = tmpGo.GetComponent<UILabel>();
        }
        tmpGo = GameObject.Find("MNOpScoreLabel");
        if (tmpGo != null)
        {
            mosl = tmpGo.GetComponent<UILabel>();
        }
        tmpGo = GameObject.Find("MNOpLabel");
        if (tmpGo != null)
        {
            mol = tmpGo.GetComponent<UILabel>();
        }
        tmpGo = GameObject.Find("MNMeMarkSprite");
        if (tmpGo != null)
        {
            mmms = tmpGo.GetComponent<UISprite>();
        }
        tmpGo = GameObject.Find("MNOpMarkSprite");
        if (tmpGo != null)
        {
            moms = tmpGo.GetComponent<UISprite>();
        }
        tmpGo = GameObject.Find("MNTurnSignSprite");
        if (tmpGo != null)
        {
            mtss = tmpGo.GetComponent<UISprite>();
        }
    }


    protected virtual void Start()
    {
        // GameObject.Find sees only active objects, so everything is looked up in Awake and hidden
        // only here. Hiding the objects earlier would make those lookups return null.
        mrWin.SetActive(false);
        mrLose.SetActive(false);

        if (mrDraw != null)
        {
            mrDraw.SetActive(false);
        }

        matchResultPanel.SetActive(false);

        if (mmsl != null)
        {
            mmsl.gameObject.SetActive(false);
        }
        if (mosl != null)
        {
            mosl.gameObject.SetActive(false);
        }
        if (mmms != null)
        {
            mmms.gameObject.SetActive(false);
        }
        if (moms != null)
        {
            moms.gameObject.SetActive(false);
        }
        if (mtss != null)
        {
            mtss.gameObject.SetActive(false);
        }

    }


    public virtual void ViewWin()
    {
        // The panel is opened before SetMRWinLoseCount because that method's GameObject.Find calls
        // only see active objects.
        matchResultPanel.SetActive(true);
        mrWin.SetActive(true);

        fmgi.ProcessCommonResultView("Win");
        SetMRWinLoseCount();

        if (winFireworkParticleTf != null)
        {
            // Spawned at the origin with no rotation; the clone is not kept, so nothing here
            // destroys it.
            Instantiate(winFireworkParticleTf, Vector3.zero, Quaternion.identity);
        }
    }


    public virtual void ViewLose()
    {
        matchResultPanel.SetActive(true);
        mrLose.SetActive(true);

        fmgi.ProcessCommonResultView("Lose");
        SetMRWinLoseCount();

        if (loseFireworkParticleTf != null)
        {
            Instantiate(loseFireworkParticleTf, Vector3.zero, Quaternion.identity);
        }
    }


    /// <summary>
    /// The draw panel is optional; the shared result view and the counts still run without it.
    /// </summary>
    public virtual void ViewDraw()
    {
        matchResultPanel.SetActive(true);
        if (mrDraw != null)
        {
            mrDraw.SetActive(true);
        }

        fmgi.ProcessCommonResultView("Draw");
        SetMRWinLoseCount();
    }


    public virtual void SetMRWinLoseCount()
    {
        // Looks the labels up on every call and appends to the text they already hold, so that
        // text acts as a prefix: "Win " with winCount 3 shows "Win 3". The tie count is not shown.
        UILabel mrwcl = GameObject.Find("MRWinCountLabel").GetComponent<UILabel>();
        mrwcl.text = mrwcl.text + FWUtilizeInformation.winCount;
        UILabel mrlcl = GameObject.Find("MRLoseCountLabel").GetComponent<UILabel>();
        mrlcl.text = mrlcl.text + FWUtilizeInformation.loseCount;
    }


    public void HideMRAgainButton()
    {
        // Does nothing when the button is missing or inactive, since GameObject.Find skips
        // inactive objects.
        GameObject mrab = GameObject.Find("MRAgainButton");
        if (mrab != null)
        {
            mrab.SetActive(false);
        }
    }


    public virtual void ViewMNInstruction(OnlineStateEnum pPs)
    {
        // StandBy, Ready and WaitTurn all show Wait, and any state not listed here clears the
        // text.
        if (pPs == OnlineStateEnum.Loading)
        {
            misl.text = "Loading";
        }
        else if (pPs == OnlineStateEnum.StandBy)
        {
            misl.text = "Wait";
        }
        else if (pPs == OnlineStateEnum.Ready)
        {
            misl.text = "Wait";
        }
        else if (pPs == OnlineStateEnum.InGame)
        {
            misl.text = "Click";
        }
        else if (pPs == OnlineStateEnum.WaitTurn)
        {
            misl.text = "Wait";
        }
        else if (pPs == OnlineStateEnum.Win)
        {
            misl.text = "Win";
        }
        else if (pPs == OnlineStateEnum.Lose)
        {
            misl.text = "Lose";
        }
        else if (pPs == OnlineStateEnum.Draw)
        {
            misl.text = "Draw";
        }
        else if (pPs == OnlineStateEnum.RequestRematch)
        {
            misl.text = "Wait for rematch";
        }
        else if (pPs == OnlineStateEnum.ReceiveRequest)
        {
            misl.text = "Opponent expect rematch";
        }
        else if (pPs == OnlineStateEnum.PlayerGetOut)
        {
            misl.text = "Opponent get out";
        }
        else
        {
            misl.text = string.Empty;
        }
    }


    public virtual void SetMNMeWinCountLabel(int pWc)
    {
        // Both win-count setters do nothing when their label was not found in Awake.
        if (mmwcl != null)
        {
            mmwcl.text = pWc.ToString();
        }
    }


    public virtual void SetMNOpWinCountLabel(int pWc)
    {
        if (mowcl != null)
        {
            mowcl.text = pWc.ToString();
        }
    }


    public virtual void RefreshMNMeScoreLabel()
    {
        // The two score refreshers copy the shared meScore and opScore values into labels that
        // must exist.
        mmsl.text = FWUtilizeInformation.meScore.ToString();
    }


    public virtual void RefreshMNOpScoreLabel()
    {
        mosl.text = FWUtilizeInformation.opScore.ToString();
    }


    public virtual void SetMNMeOpScoreColor(Color pMeSc, Color pOpSc, int pEffectColor = 0)
    {
        // pEffectColor 1 outlines both scores in white and 2 outlines them in black. Any other
        // value outlines each score with the other side's color, e.g. a red score for this player
        // and a blue one for the opponent give red text with a blue effect and the reverse. Both
        // labels are then shown, since Start hid them.
        mmsl.color = pMeSc;
        if (pEffectColor == 1)
        {
            mmsl.effectColor = Color.white;
        }
        else if (pEffectColor == 2)
        {
            mmsl.effectColor = Color.black;
        }
        else
        {
            mmsl.effectColor = pOpSc;
        }
        mmsl.gameObject.SetActive(true);

        mosl.color = pOpSc;
        if (pEffectColor == 1)
        {
            mosl.effectColor = Color.white;
        }
        else if (pEffectColor == 2)
        {
            mosl.effectColor = Color.black;
        }
        else
        {
            mosl.effectColor = pMeSc;
        }
        mosl.gameObject.SetActive(true);
    }


    public virtual void SetMNMeOpMarkSprite(string pMeMs, string pOpMs)
    {
        // Sets both sprite names and shows the sprites that Start hid.
        mmms.spriteName = pMeMs;
        mmms.gameObject.SetActive(true);

        moms.spriteName = pOpMs;
        moms.gameObject.SetActive(true);
    }


    public virtual void ShowMNTurnSignSprite()
    {
        // Shows the turn sign, then grays this player's label and whitens the opponent's.
        if (mtss != null)
        {
            mtss.gameObject.SetActive(true);
        }

        mml.color = Color.gray;
        mol.color = Color.white;
    }


    public virtual void SetMNTurnSignSpritePosition(OnlineStateEnum pPs, float pYp = 510f)
    {
        // InGame puts the sign at x -235 and highlights this player's label; every other state
        // puts it at x 235 and highlights the opponent's. pYp sets the height and defaults to 510.
        if (pPs == OnlineStateEnum.InGame)
        {
            mtss.transform.localPosition = new Vector3(-235f, pYp, 0f);
            mml.color = Color.white;
            mol.color = Color.gray;
        }
        else
        {
            mtss.transform.localPosition = new Vector3(235f, pYp, 0f);
            mml.color = Color.gray;
            mol.color = Color.white;
        }
    }
}
