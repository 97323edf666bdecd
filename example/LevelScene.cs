/*
 * Builds the LevelScene object tree in code when StandInEngine loads that scene by name. Register
 * must run before the scene is loaded, since it only hands Build to RegisterScene. Build creates
 * UI Root with its panels, labels and buttons, then the main camera, the ad banner, and
 * LevelManager with its managers, block prefabs and shared firework. After that come TUBlockBox,
 * the panel behind the board and the background. Every object is named exactly as the scripts look
 * it up with GameObject.Find, for example LevelManager from each block, so renaming one here
 * breaks that lookup.
 */
using TMPro;
using UnityEngine;

// The LevelScene as Unity would load it. Engine scenes are not written as files here: its objects are
// built in code, named as the scripts find them. Art and textures are blank placeholders.
public static class LevelScene
{
    public static void Register()
    {
        StandInEngine.RegisterScene("LevelScene", Build);
    }

    static void Build()
    {
        // One firework prefab fills all four firework slots on ManageGui and ManageMatchGui.
        Transform firework = StandInEngine.Prefab("Firework").AddComponent<FWDestroyObjectAfterTime>().transform;

        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<UIRoot>().activeHeight = 1280;
        uiRoot.AddComponent<FWSetRevisionValue>();
        Transform ui = uiRoot.transform;

        Transform notice = Make("NoticePanel", ui).transform;
        Label("NTScoreLabel", notice, "");
        Label("NTRemainedSecondLabel", notice, "");
        Label("NTCoinCountLabel", notice, "");
        Label("NTReadyLabel", notice, "Ready");
        Label("NTGoLabel", notice, "Go");
        // ManageGui.Start hides this label, and ShowBingo shows it again for one second.
        Label("NTBingoLabel", notice, "Bingo!");
        Label("MNInstructionLabel", notice, "");
        Label("MNMeLabel", notice, "Me");
        Label("MNOpLabel", notice, "Opponent");
        Make("MNTurnSignSprite", notice).AddComponent<UISprite>();

        GameObject nlp = Make("NLPBackground", ui);
        nlp.AddComponent<UISprite>();
        nlp.AddComponent<FWSetNLPBackgroundColor>();
        nlp.AddComponent<FWSetNLPBackgroundSprite>();
        GameObject nlpRandom = Make("NLPRandomBackground", ui);
        nlpRandom.AddComponent<UISprite>();
        nlpRandom.AddComponent<FWSetNLPRandomBackgroundSprite>();
        // Each button is a bare object with one click script; Host.Reaches lets UI Root children
        // through whenever they are active, so no collider is added.
        Make("SystemButton", ui).AddComponent<FWClickSystemButton>();
        Make("AutoInputButton", ui).AddComponent<ClickAutoInputButton>();
        Make("LeaderBoardButton", ui).AddComponent<FWShowLPLeaderBoard>();
        Make("TestBeforeButton", ui).AddComponent<FWLoadTestBeforeLevel>();
        Make("TestNextButton", ui).AddComponent<FWLoadTestNextLevel>();

        Transform confirm = Make("ConfirmPanel", ui).transform;
        Make("ConfirmYesButton", confirm).AddComponent<FWClickLPConfirmYes>();
        Make("ConfirmNoButton", confirm).AddComponent<FWClickLPConfirmNo>();
        Make("ConfirmHomeButton", confirm).AddComponent<FWClickLPConfirmHome>();
        Make("ConfirmLevelButton", confirm).AddComponent<FWLoadLevelAtLP>().loadLevelName = "LevelSelectionScene";

        Transform result = Make("ResultPanel", ui).transform;
        Make("RTComplete", result);
        // ReviveButton sits inside RTFail, and NeededCoinLabel inside ReviveButton, so the button
        // is reachable only while RTFail is active.
        GameObject revive = Make("ReviveButton", Make("RTFail", result).transform);
        Label("NeededCoinLabel", revive.transform, "");
        revive.AddComponent<FWReviveWithCoin>();
        Make("RTTie", result);

        Transform match = Make("MatchResultPanel", ui).transform;
        // MRWin, MRLose and MRDraw are the three names Host.Screen checks to report the match
        // outcome.
        Label("MRWin", match, "You win");
        Label("MRLose", match, "You lose");
        Label("MRDraw", match, "Draw");
        Label("MRWinCountLabel", match, "Wins ");
        Label("MRLoseCountLabel", match, "Losses ");
        Make("MRAgainButton", match).AddComponent<FWLoadAgainLevel>();
        Make("MRNextButton", match).AddComponent<FWLoadNextLevel>();

        Make("AdMovieCloseButton", Make("AdMoviePanel", ui).transform).AddComponent<FWCloseAdMoviePanel>();

        // The MainCamera tag lets Camera.main find this object; Host.Reaches needs both its
        // UICamera and tk2dUICamera enabled before a board click counts.
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();
        cam.AddComponent<tk2dUICamera>();

        new GameObject("AdBanner").AddComponent<FWCustomAdMobBanner>();

        // PhotonView runs an RPC only on components of its own object, so ManageLevelPlay and
        // NWCheckOnlineState must share this object with it for ClickBlock and
        // ReceiveOpProgressState to arrive.
        GameObject lm = new GameObject("LevelManager");
        ManageLevelPlay mlp = lm.AddComponent<ManageLevelPlay>();
        mlp.blockPrefab256 = Block("Block256", true);
        mlp.blockPrefab128 = Block("Block128", true);
        mlp.opponentBlockPrefab128 = Block("OpponentBlock128", false);
        mlp.opponentBlockPrefab64 = Block("OpponentBlock64", false);
        mlp.lineTex = new Texture2D(1, 1);
        mlp.capTex = new Texture2D(1, 1);
        ManageGui mgi = lm.AddComponent<ManageGui>();
        mgi.completeFireworkParticleTf = firework;
        mgi.failFireworkParticleTf = firework;
        ManageMatchGui mmgi = lm.AddComponent<ManageMatchGui>();
        mmgi.winFireworkParticleTf = firework;
        mmgi.loseFireworkParticleTf = firework;
        lm.AddComponent<NWCheckOnlineState>();
        lm.AddComponent<PhotonView>();

        // As long as this object exists, Host.Reaches lets no board click through.
        new GameObject("TUBlockBox");
        new GameObject("BehindGameBoardPanel");
        GameObject background = new GameObject("Background");
        background.AddComponent<tk2dTiledSprite>();
        background.AddComponent<FWSetTLPRandomBackgroundSprite>();
    }

    static GameObject Make(string name, Transform parent)
    {
        var go = new GameObject(name);
        // Parenting matters: Host.Reaches walks up the parents to decide whether an object is UI
        // under UI Root.
        go.transform.SetParent(parent);
        return go;
    }

    static void Label(string name, Transform parent, string text)
    {
        Make(name, parent).AddComponent<UILabel>().text = text;
    }

    // A block with its sprite and a child holding its number.
    static GameObject Block(string name, bool own)
    {
        GameObject block = StandInEngine.Prefab(name);
        // Only own blocks get a BoxCollider and ControlBlock, so opponent cells can never be
        // clicked through Host.
        if (own)
        {
            block.AddComponent<ControlBlock>();
            block.AddComponent<BoxCollider>();
        }
        else
        {
            block.AddComponent<ControlOpponentBlock>();
        }
        block.AddComponent<tk2dSprite>();
        // The number object must be the first child, because ControlBlock and ControlOpponentBlock
        // read their TextMeshPro from GetChild(0).
        Make("Number", block.transform).AddComponent<TextMeshPro>();
        return block;
    }
}
