/*
 * Runs a two-board bingo match: the player's large board of numbered blocks and a small board that
 * mirrors the opponent's hidden numbers, played either against another client over Photon or
 * against a local computer opponent. Start sizes both boards from the board width, then the player
 * numbers their own blocks by tapping, or a timer fills them in. The finished layout is sent to
 * the other side, which stores it on its small board. Each chosen number goes through ClickBlock,
 * which marks it on both boards, scores completed lines with drawn Vectrosity lines and hands the
 * turn over through CheckComplete. In offline play the ProcessAi coroutine chooses the computer's
 * numbers.
 */
using Vectrosity;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManageLevelPlay : FWManageLevelPlay
{
    /// <summary>
    /// Large-board prefab for 5-wide boards; InitPrefabs rescales it to the computed block spacing.
    /// </summary>
    public GameObject blockPrefab256;
    /// <summary>
    /// Large-board prefab for 7-wide and all other widths.
    /// </summary>
    public GameObject blockPrefab128;
    /// <summary>
    /// Set at runtime by InitPrefabs to either blockPrefab256 or blockPrefab128, and used by
    /// InitBlocks to create every player block.
    /// </summary>
    [System.NonSerialized]
    public GameObject blockPrefab;
    /// <summary>
    /// Small-board prefab used for 5-wide boards.
    /// </summary>
    public GameObject opponentBlockPrefab128;
    /// <summary>
    /// Small-board prefab used for 7-wide and all other widths.
    /// </summary>
    public GameObject opponentBlockPrefab64;
    /// <summary>
    /// Set at runtime by InitPrefabs and instantiated by InitOpponentBlocks.
    /// </summary>
    [System.NonSerialized]
    public GameObject opponentBlockPrefab;
    public Texture2D lineTex;
    public Texture2D capTex;
    /// <summary>
    /// Z position of every block on both boards; completed-line drawings sit at blockDepth - 1 so
    /// they stay separate from the blocks.
    /// </summary>
    [System.NonSerialized]
    public float blockDepth = 300f;

    ManageGui mgi;
    ManageMatchGui mmgi;
    NWCheckOnlineState ncos;
    [System.NonSerialized]
    public PhotonView ptv;

    /// <summary>
    /// Player blocks in row-major order, so the block at column q and row p is at index q + p *
    /// gameBoardWidth. The line checks and ProcessAfterInputNumbers depend on this order.
    /// </summary>
    List<ControlBlock> cbList = new List<ControlBlock>();
    /// <summary>
    /// Keys such as "h2", "v0" or "x1" for player lines already scored, so a line is never counted
    /// twice.
    /// </summary>
    List<string> completedLineList = new List<string>();
    /// <summary>
    /// Small-board blocks in the same row-major order as cbList, so an index from the other
    /// client's array points to the matching cell.
    /// </summary>
    List<ControlOpponentBlock> cobList = new List<ControlOpponentBlock>();
    /// <summary>
    /// Line keys already scored for the opponent, built the same way as completedLineList.
    /// </summary>
    List<string> opCompletedLineList = new List<string>();

    /// <summary>
    /// Centre-to-centre spacing of player blocks in logical screen units, computed in Start.
    /// </summary>
    [System.NonSerialized]
    public float blockDistance;
    [System.NonSerialized]
    public float gameBoardStartPositionX;
    [System.NonSerialized]
    public float gameBoardStartPositionY;

    /// <summary>
    /// Next number the player will place by tapping. It starts at 1 and ends at width * height + 1
    /// once every block is filled.
    /// </summary>
    [System.NonSerialized]
    public int processNumber = 1;

    /// <summary>
    /// Spacing of the small opponent board, which is the player spacing divided by 2.5.
    /// </summary>
    float opBlockDistance;
    float opBoardStartPositionX;
    float opBoardStartPositionY;

    /// <summary>
    /// Line thickness in logical units for completed lines. It is 60, 50 or 40 by board width, and
    /// the opponent's lines use it divided by 4.5.
    /// </summary>
    float lineWidth;

    /// <summary>
    /// Every drawn completed line is kept here so OnDestroy can destroy them all at once.
    /// </summary>
    List<VectorLine> vlList = new List<VectorLine>();

    /// <summary>
    /// Used only on the master client to count readiness events: 1 is added when its own numbers
    /// are done and 2 when the opponent reports Ready. The turns start when the second entry
    /// arrives, whichever came first.
    /// </summary>
    List<int> sqList = new List<int>();
    /// <summary>
    /// Scratch list of candidate indices, cleared and reused many times inside ProcessAi.
    /// </summary>
    List<int> tempList = new List<int>();

    /// <summary>
    /// Looks up the sibling GUI, match GUI, online-state and PhotonView components once and resets
    /// the level info before Start uses them.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        mgi = GetComponent<ManageGui>();
        mmgi = GetComponent<ManageMatchGui>();

        ncos = GetComponent<NWCheckOnlineState>();
        ptv = GetComponent<PhotonView>();

        UtilizeInformation.InitializeLevelInfo();
    }

    /// <summary>
    /// Derives all board geometry and per-size settings from the board dimensions, then registers
    /// the line end caps and builds both boards. The prefabs must be sized before any block is
    /// instantiated.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Spacing is the logical width split evenly across the columns, rounded down. For a
        // logical width of 720 and 5 columns this gives 144.
        blockDistance = Mathf.Floor((float)FWUtilizeInformation.logicalScreenWidth / (float)FWUtilizeInformation.gameBoardWidth);
        
        // Centres the board horizontally and offsets by half a block so positions mark block
        // centres. With 720 and 5 × 144 the leftover is 0, so the first centre is at 72.
        gameBoardStartPositionX = (FWUtilizeInformation.logicalScreenWidth - FWUtilizeInformation.gameBoardWidth * blockDistance) / 2f + blockDistance / 2f;
        // The bottom row's lower edge sits at logical Y 135. Rows then grow upward as the row
        // index increases.
        gameBoardStartPositionY = 135f + blockDistance / 2f;

        // With a spacing of 144 the small board spacing is 57.6, and the left edge is 5 units from
        // the screen side, so the first centre is at 33.8.
        opBlockDistance = blockDistance / 2.5f;
        opBoardStartPositionX = opBlockDistance / 2f + 5f;
        // Places the small board so its top row's upper edge lands 125 units below the logical
        // screen height. The top centre is start + (height - 1) × spacing, which equals
        // screenHeight - spacing / 2 - 125.
        opBoardStartPositionY = FWUtilizeInformation.logicalScreenHeight - opBlockDistance * FWUtilizeInformation.gameBoardHeight + opBlockDistance / 2f - 125f;

        // Board width selects the line thickness and the per-turn time limit. Larger boards get
        // thinner lines and a longer turn: 15, 20 or 25 seconds.
        if (FWUtilizeInformation.gameBoardWidth == 5)
        {
            lineWidth = 60f;
            FWUtilizeInformation.turnSecond = 15;
        }
        else if (FWUtilizeInformation.gameBoardWidth == 7)
        {
            lineWidth = 50f;
            FWUtilizeInformation.turnSecond = 20;
        }
        else
        {
            lineWidth = 40f;
            FWUtilizeInformation.turnSecond = 25;
        }

        // Both end caps share the same textures but are registered under separate names. The two
        // boards' lines therefore use separate end-cap names, and OnDestroy removes them by those
        // names.
        VectorLine.SetCamera3D();
        VectorLine.SetEndCap("MeRoundedEnd", EndCap.Both, lineTex, capTex);
        VectorLine.SetEndCap("OpRoundedEnd", EndCap.Both, lineTex, capTex);

        // InitPrefabs must run first because both Init*Blocks methods instantiate the prefab
        // fields it sets.
        InitPrefabs();
        InitBlocks();
        InitOpponentBlocks();
    }

    /// <summary>
    /// Unregisters the two named end caps added in Start and destroys every completed line drawn
    /// during the match.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        VectorLine.RemoveEndCap("MeRoundedEnd");
        VectorLine.RemoveEndCap("OpRoundedEnd");

        VectorLine.Destroy(vlList);
    }

    /// <summary>
    /// Picks and scales the prefabs for the current board size, and sets the number font size on
    /// the large-block template. The changes are made to the prefab assets themselves, so every
    /// later instance inherits them.
    /// </summary>
    void InitPrefabs()
    {
        if (FWUtilizeInformation.gameBoardWidth == 5)
        {
            // Scale is spacing divided by the sprite's base size minus a small gap. For a spacing
            // of 144 on the 256 sprite this is 0.5625 - 0.02 = 0.5425, which leaves a margin
            // between neighbours.
            blockPrefab256.transform.localScale = new Vector3(blockDistance / 256f - 0.02f, blockDistance / 256f - 0.02f, 1f);
            blockPrefab = blockPrefab256;
            blockPrefab.transform.GetChild(0).GetComponent<TextMeshPro>().fontSize = 1400f;

            opponentBlockPrefab128.transform.localScale = new Vector3(opBlockDistance / 128f - 0.025f, opBlockDistance / 128f - 0.025f, 1f);
            opponentBlockPrefab = opponentBlockPrefab128;
        }
        else if (FWUtilizeInformation.gameBoardWidth == 7)
        {
            blockPrefab128.transform.localScale = new Vector3(blockDistance / 128f - 0.035f, blockDistance / 128f - 0.035f, 1f);
            blockPrefab = blockPrefab128;
            blockPrefab.transform.GetChild(0).GetComponent<TextMeshPro>().fontSize = 850f;

            opponentBlockPrefab64.transform.localScale = new Vector3(opBlockDistance / 64f - 0.035f, opBlockDistance / 64f - 0.035f, 1f);
            opponentBlockPrefab = opponentBlockPrefab64;
        }
        else
        {
            blockPrefab128.transform.localScale = new Vector3(blockDistance / 128f - 0.02f, blockDistance / 128f - 0.02f, 1f);
            blockPrefab = blockPrefab128;
            blockPrefab.transform.GetChild(0).GetComponent<TextMeshPro>().fontSize = 820f;

            opponentBlockPrefab64.transform.localScale = new Vector3(opBlockDistance / 64f - 0.02f, opBlockDistance / 64f - 0.02f, 1f);
            opponentBlockPrefab = opponentBlockPrefab64;
        }
    }

    /// <summary>
    /// Builds the player grid row by row from the bottom, placing each block at its centre on the
    /// fixed depth. Cells are added to cbList in row-major order.
    /// </summary>
    void InitBlocks()
    {
        ControlBlock cb;
        for (int p = 0; p < FWUtilizeInformation.gameBoardHeight; p++)
        {
            for (int q = 0; q < FWUtilizeInformation.gameBoardWidth; q++)
            {
                cb = Instantiate(blockPrefab, new Vector3
                            (gameBoardStartPositionX + q * blockDistance, gameBoardStartPositionY + p * blockDistance, blockDepth), Quaternion.identity).GetComponent<ControlBlock>();

                // Row-major index; on a 5-wide board, column 3 of row 2 is 3 + 2 × 5 = 13. The
                // cast to byte limits boards to 256 cells.
                cb.blockIndex = (byte)(q + p * FWUtilizeInformation.gameBoardWidth);

                cbList.Add(cb);
            }
        }
    }

    /// <summary>
    /// Builds the small opponent grid with the same row-major order and indexing as the player
    /// grid, so indices match across both boards and both clients.
    /// </summary>
    void InitOpponentBlocks()
    {
        ControlOpponentBlock cob;
        for (int k = 0; k < FWUtilizeInformation.gameBoardHeight; k++)
        {
            for (int l = 0; l < FWUtilizeInformation.gameBoardWidth; l++)
            {
                cob = Instantiate(opponentBlockPrefab, new Vector3
                            (opBoardStartPositionX + l * opBlockDistance, opBoardStartPositionY + k * opBlockDistance, blockDepth), Quaternion.identity).GetComponent<ControlOpponentBlock>();

                // Same indexing as the player board, so ReceiveOpponentBlockNumberArr can fill
                // cobList by array position.
                cob.blockIndex = (byte)(l + k * FWUtilizeInformation.gameBoardWidth);

                cobList.Add(cob);
            }
        }
    }

    /// <summary>
    /// When isOnOffline is 2 the match is online and the input timer starts. In any other mode the
    /// computer's board is filled at once with a random layout.
    /// </summary>
    public override void InitMasterOnline()
    {
        base.InitMasterOnline();

        if (FWUtilizeInformation.isOnOffline == 2)
        {
            // The master sends the other client its mark colour, and the other starts its own fill
            // timer when it receives it. The master starts its timer here directly.
            ptv.RPC("ReceiveMarkColorFromMasterClient", PhotonTargets.Others, opMarkColor);
            InitInputNumbersTime();
            StartCoroutine("CheckInputNumbersTime");
        }
        else
        {
            // In offline play the computer's numbers go straight onto the small board, just as a
            // received layout would.
            InsertNumbersForComputer();
        }
    }

    /// <summary>
    /// Runs on the non-master client when the master's mark colour arrives. After the base
    /// handling, it starts the same number-input countdown the master started.
    /// </summary>
    [PunRPC]
    public override void ReceiveMarkColorFromMasterClient(byte pMc)
    {
        base.ReceiveMarkColorFromMasterClient(pMc);

        InitInputNumbersTime();
        StartCoroutine("CheckInputNumbersTime");
    }

    /// <summary>
    /// Called when the player taps one of their blocks during setup. A blank block gets the next
    /// sequential number, and a block that already has a number is ignored.
    /// </summary>
    public void InsertProcessNumber(TextMeshPro tmPro)
    {
        if (tmPro.text == string.Empty)
        {
            // This guard stops numbering past the last cell. On a 5 × 5 board the last value
            // placed is 25.
            if (processNumber <= FWUtilizeInformation.gameBoardWidth * FWUtilizeInformation.gameBoardHeight)
            {
                tmPro.text = processNumber.ToString();
                processNumber++;
            }

            // Once the counter passes the cell count (26 on a 5 × 5 board), every block is
            // numbered and setup moves on.
            if (processNumber > FWUtilizeInformation.gameBoardWidth * FWUtilizeInformation.gameBoardHeight)
            {
                ProcessAfterInputNumbers();
            }
        }
    }

    /// <summary>
    /// Produces a random permutation of 1..width × height as strings and installs it as the
    /// computer's hidden layout on the small board.
    /// </summary>
    public void InsertNumbersForComputer()
    {
        string[] tempArr = new string[FWUtilizeInformation.gameBoardWidth * FWUtilizeInformation.gameBoardHeight];

        for (int p = 0, q = FWUtilizeInformation.gameBoardWidth * FWUtilizeInformation.gameBoardHeight; p < q; p++)
        {
            tempArr[p] = (p + 1).ToString();
        }

        int r = 0;
        string szTemp = string.Empty;

        // Swaps each slot with a randomly chosen slot anywhere in the array, so the array stays a
        // permutation of 1..N with no duplicates.
        for (int s = 0, t = tempArr.Length; s < t; s++)
        {
            r = UnityEngine.Random.Range(0, t);

            szTemp = tempArr[s];
            tempArr[s] = tempArr[r];
            tempArr[r] = szTemp;
        }

        ReceiveOpponentBlockNumberArr(tempArr);
    }

    /// <summary>
    /// Called when the input timer runs out. It fills every still-blank player block with the
    /// remaining numbers, from processNumber up to the cell count, in shuffled order and then
    /// finishes setup.
    /// </summary>
    public void InsertAutoNumbers()
    {
        List<int> bnList = new List<int>();

        // If the player has placed 1 to 19 on a 5 × 5 board, processNumber is 20 and this builds
        // 20..25. That is six numbers, one for each blank block.
        for (int p = processNumber, q = FWUtilizeInformation.gameBoardWidth * FWUtilizeInformation.gameBoardHeight; p <= q; p++)
        {
            bnList.Add(p);
        }

        int r = 0;
        int s = 0;

        for (int t = 0, u = bnList.Count; t < u; t++)
        {
            r = UnityEngine.Random.Range(0, u);

            s = bnList[t];
            bnList[t] = bnList[r];
            bnList[r] = s;
        }

        // Walks the blocks in index order and hands each blank one the front of the shuffled list.
        // The number of blanks matches the list length because each placed number filled exactly
        // one block.
        for (int k = 0, l = cbList.Count; k < l; k++)
        {
            if (cbList[k].tmPro.text == string.Empty)
            {
                cbList[k].tmPro.text = bnList[0].ToString();
                bnList.RemoveAt(0);
            }
        }

        ProcessAfterInputNumbers();
    }

    /// <summary>
    /// Completes the setup phase. It sends the layout online, marks this side Ready and decides who
    /// moves first: the master uses its sqList count, and offline play uses a coin flip.
    /// </summary>
    void ProcessAfterInputNumbers()
    {
        // The layout is captured in cbList order, which the receiver maps to its own small board
        // by the same index.
        string[] tempArr = new string[FWUtilizeInformation.gameBoardWidth * FWUtilizeInformation.gameBoardHeight];

        for (int i = 0, j = cbList.Count; i < j; i++)
        {
            tempArr[i] = cbList[i].tmPro.text;
        }

        if (FWUtilizeInformation.isOnOffline == 2)
        {
            // The other client stores this array as the hidden numbers of its small board.
            ptv.RPC("ReceiveOpponentBlockNumberArr", PhotonTargets.Others, tempArr);

            // The input timer is stopped by name, which works because CheckInputNumbersTime always
            // restarts itself by name.
            StopCoroutine("CheckInputNumbersTime");
        }

        mgi.HideAutoInputButton();
        ncos.SetMeProgressState(OnlineStateEnum.Ready, true);

        if (FWUtilizeInformation.isOnOffline == 2)
        {
            // If the opponent was already Ready, this is the second entry, and the master, having
            // finished last, waits while the opponent takes the first turn.
            if (PhotonNetwork.isMasterClient)
            {
                sqList.Add(1);

                if (sqList.Count == 2)
                {
                    ncos.SetMeProgressState(OnlineStateEnum.WaitTurn, true);
                    InitTurnTime();
                }
            }
        }
        else
        {
            // Offline, either side starts with equal chance; when the computer starts, ProcessAi
            // is launched.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                ncos.SetMeProgressState(OnlineStateEnum.InGame, true);
                ncos.SetOpProgressState(OnlineStateEnum.WaitTurn, true);
            }
            else
            {
                ncos.SetMeProgressState(OnlineStateEnum.WaitTurn, true);
                ncos.SetOpProgressState(OnlineStateEnum.InGame, true);

                StartCoroutine("ProcessAi");
            }
        }
    }

    /// <summary>
    /// Stores the other side's layout as hidden numbers on the small board, with element p going to
    /// cell p. It is called over RPC online and directly by InsertNumbersForComputer offline.
    /// </summary>
    [PunRPC]
    public void ReceiveOpponentBlockNumberArr(string[] pBnarr)
    {
        for (int p = 0, q = pBnarr.Length; p < q; p++)
        {
            cobList[p].blockNumber = pBnarr[p];
        }
    }

    /// <summary>
    /// Reacts to progress-state changes. The master counts the opponent's Ready and starts playing
    /// first if the opponent finished setup last. The non-master takes whichever turn state the
    /// master did not take.
    /// </summary>
    public override void CheckProgressState()
    {
        // Second entry in sqList while the master is still the one being waited on: the master
        // takes the first turn and starts its turn countdown.
        if (FWUtilizeInformation.isOnOffline == 2 && PhotonNetwork.isMasterClient && ncos.opPs == OnlineStateEnum.Ready)
        {
            sqList.Add(2);

            if (sqList.Count == 2)
            {
                ncos.SetMeProgressState(OnlineStateEnum.InGame, true);
                InitTurnTime();
                StartCoroutine("CheckTurnTime");
            }
        }
        else if (FWUtilizeInformation.isOnOffline == 2 && !PhotonNetwork.isMasterClient && ncos.mePs == OnlineStateEnum.Ready)
        {
            // The non-master mirrors the master: if the master is InGame it waits, and if the
            // master is waiting it plays and starts the countdown.
            if (ncos.opPs == OnlineStateEnum.InGame)
            {
                ncos.SetMeProgressState(OnlineStateEnum.WaitTurn, true);
                InitTurnTime();
            }
            else if (ncos.opPs == OnlineStateEnum.WaitTurn)
            {
                ncos.SetMeProgressState(OnlineStateEnum.InGame, true);
                InitTurnTime();
                StartCoroutine("CheckTurnTime");
            }
        }
    }
    #region | BLOCK CLICK PROCESS |

    /// <summary>
    /// Applies one chosen number on this client. It is called by RPC to all clients online, or
    /// directly offline. The matching player block is located by its text, marked as used, checked
    /// for completed lines, revealed on the small board, and then the turn passes. A number with no
    /// matching block does nothing.
    /// </summary>
    [PunRPC]
    public void ClickBlock(string pBn)
    {
        AudioController.Play("ClickBlock");

        ControlBlock cb = null;

        // The linear search is by displayed number, because both sides exchange numbers rather
        // than positions.
        for (int p = 0, q = cbList.Count; p < q; p++)
        {
            if (cbList[p].tmPro.text == pBn)
            {
                cb = cbList[p];
                break;
            }
        }

        if (cb != null)
        {
            // A disabled collider marks the block as chosen; the line checks below and
            // ReachTurnEndTime treat enabled colliders as still open.
            cb.bcr.enabled = false;

            if (FWUtilizeInformation.gameBoardWidth == 5)
            {
                cb.t2s.SetSprite("BUTS3A1_5_256");
            }
            else if (FWUtilizeInformation.gameBoardWidth == 7)
            {
                cb.t2s.SetSprite("BUTS3A1_5_128");
            }
            else
            {
                cb.t2s.SetSprite("BUTS3A1_5_128");
            }

            cb.tmPro.color = new Color32(68, 35, 00, 255);

            //CHECK GAME BOARD ENABLED BLOCK
            bool hasEnabledBlock = false;

            // Each scan looks for any still-enabled block in a row, column or diagonal. A line
            // with none is passed to CheckLine, which scores it only the first time.
            for (int k = 0; k < FWUtilizeInformation.gameBoardHeight; k++) //CHECK HORIZONTAL LINE
            {
                hasEnabledBlock = false;

                for (int l = 0; l < FWUtilizeInformation.gameBoardWidth; l++)
                {
                    if (cbList[l + k * FWUtilizeInformation.gameBoardWidth].bcr.enabled)
                    {
                        hasEnabledBlock = true;
                        break;
                    }
                }

                if (!hasEnabledBlock)
                {
                    CheckLine("h", k);
                }
            }

            for (int l = 0; l < FWUtilizeInformation.gameBoardWidth; l++) //CHECK VERTICAL LINE
            {
                hasEnabledBlock = false;

                for (int p = 0; p < FWUtilizeInformation.gameBoardHeight; p++)
                {
                    if (cbList[l + p * FWUtilizeInformation.gameBoardWidth].bcr.enabled)
                    {
                        hasEnabledBlock = true;
                        break;
                    }
                }

                if (!hasEnabledBlock)
                {
                    CheckLine("v", l);
                }
            }

            // The main diagonal uses index r × (width + 1), which on a 5 × 5 board is 0, 6, 12,
            // 18, 24.
            hasEnabledBlock = false; //CHECK FORWARD-SLASH

            for (int r = 0; r < FWUtilizeInformation.gameBoardWidth; r++)
            {
                if (cbList[r + r * FWUtilizeInformation.gameBoardWidth].bcr.enabled)
                {
                    hasEnabledBlock = true;
                    break;
                }
            }

            if (!hasEnabledBlock)
            {
                CheckLine("x", 0);
            }

            hasEnabledBlock = false; //CHECK BACK-SLASH

            // The anti-diagonal uses s × width + (width - s - 1), which on a 5 × 5 board is 4, 8,
            // 12, 16, 20. It walks gameBoardHeight rows, so it runs corner to corner when the
            // board is square.
            for (int s = 0; s < FWUtilizeInformation.gameBoardHeight; s++)
            {
                if (cbList[s * FWUtilizeInformation.gameBoardWidth + (FWUtilizeInformation.gameBoardWidth - (s + 1))].bcr.enabled)
                {
                    hasEnabledBlock = true;
                    break;
                }
            }

            if (!hasEnabledBlock)
            {
                CheckLine("x", 1);
            }

            // The same number is revealed on the opponent's board before CheckComplete so both
            // scores are current when win and loss are tested.
            ChangeOpponentBlock(pBn);
            CheckComplete();

            cb.AnimateClickBlock();
        }
    }
    #endregion

    #region | BLOCK CLICK METHODS |

    /// <summary>
    /// Scores a completed player line once. The key is the type letter plus index, for example "h"
    /// + 2 gives "h2", and a repeat key is skipped so re-checks on later clicks add nothing.
    /// </summary>
    void CheckLine(string pLs, int pLi)
    {
        if (!completedLineList.Contains(pLs + pLi))
        {
            completedLineList.Add(pLs + pLi);
            DrawCompletedLine(pLs, pLi);

            mgi.CalculateScore(1);
            AudioController.Play("Bingo");
            mgi.ShowBingo();
        }
    }

    /// <summary>
    /// Builds the two endpoints of a completed player line from the first and last block centres of
    /// that row, column or diagonal, then draws it in orange with rounded ends.
    /// </summary>
    void DrawCompletedLine(string pLs, int pLi)
    {
        List<Vector3> tempList = new List<Vector3>();

        if (pLs == "h")
        {
            tempList.Add(new Vector3(gameBoardStartPositionX, gameBoardStartPositionY + pLi * blockDistance, blockDepth - 1f));
            tempList.Add(new Vector3(gameBoardStartPositionX + blockDistance * (FWUtilizeInformation.gameBoardWidth - 1), gameBoardStartPositionY + pLi * blockDistance, blockDepth - 1f));
        }
        else if (pLs == "v")
        {
            tempList.Add(new Vector3(gameBoardStartPositionX + pLi * blockDistance, gameBoardStartPositionY, blockDepth - 1f));
            tempList.Add(new Vector3(gameBoardStartPositionX + pLi * blockDistance, gameBoardStartPositionY + blockDistance * (FWUtilizeInformation.gameBoardHeight - 1), blockDepth - 1f));
        }
        else
        {
            if (pLi == 0)
            {
                tempList.Add(new Vector3(gameBoardStartPositionX, gameBoardStartPositionY, blockDepth - 1f));
                tempList.Add(new Vector3(gameBoardStartPositionX + blockDistance * (FWUtilizeInformation.gameBoardWidth - 1), gameBoardStartPositionY + blockDistance * (FWUtilizeInformation.gameBoardHeight - 1), blockDepth - 1f));
            }
            else
            {
                tempList.Add(new Vector3(gameBoardStartPositionX + blockDistance * (FWUtilizeInformation.gameBoardWidth - 1), gameBoardStartPositionY, blockDepth - 1f));
                tempList.Add(new Vector3(gameBoardStartPositionX, gameBoardStartPositionY + blockDistance * (FWUtilizeInformation.gameBoardHeight - 1), blockDepth - 1f));
            }
        }

        // Width converts logical units to pixels: with a screen 1080 wide, a logical width of 720
        // and lineWidth 60, the line is 1080 × 60 / 720 = 90 pixels.
        VectorLine temp = new VectorLine("line", tempList, Screen.width * lineWidth / FWUtilizeInformation.logicalScreenWidth, LineType.Continuous, Joins.Weld);
        temp.endCap = "MeRoundedEnd";
        temp.color = FWManageRGB.GetRGBColorFromName("Orange");
        vlList.Add(temp);
        temp.Draw3D();
    }
    #endregion

    #region | OPPONENT BLOCK CLICK METHODS |

    /// <summary>
    /// Opens the cell whose hidden number matches pBn on the small board by showing its number and
    /// setting openFlag. It then checks all lines on that board, using openFlag in place of the
    /// collider state of the large board.
    /// </summary>
    void ChangeOpponentBlock(string pBn)
    {
        ControlOpponentBlock cob = null;

        for (int p = 0, q = cobList.Count; p < q; p++)
        {
            if (cobList[p].blockNumber == pBn)
            {
                cob = cobList[p];
                break;
            }
        }

        if (cob != null)
        {
            if (FWUtilizeInformation.gameBoardWidth == 5)
            {
                cob.tks.SetSprite("BUTS3A1_5_128");
            }
            else if (FWUtilizeInformation.gameBoardWidth == 7)
            {
                cob.tks.SetSprite("BUTS3A1_5_64");
            }
            else
            {
                cob.tks.SetSprite("BUTS3A1_5_64");
            }

            // openFlag is what the opponent line checks, ProcessAi and ShowOpponentBlockNumbers
            // read to tell opened cells from hidden ones.
            cob.openFlag = true;
            cob.tmPro.text = cob.blockNumber;

            //CHECK BLOCK STATE
            bool hasEnabledBlock = false;

            for (int k = 0; k < FWUtilizeInformation.gameBoardHeight; k++) //CHECK HORIZONTAL LINE
            {
                hasEnabledBlock = false;

                for (int l = 0; l < FWUtilizeInformation.gameBoardWidth; l++)
                {
                    if (!cobList[l + k * FWUtilizeInformation.gameBoardWidth].openFlag)
                    {
                        hasEnabledBlock = true;
                        break;
                    }
                }

                if (!hasEnabledBlock)
                {
                    CheckOpponentLine("h", k);
                }
            }

            for (int l = 0; l < FWUtilizeInformation.gameBoardWidth; l++) //CHECK VERTICAL LINE
            {
                hasEnabledBlock = false;

                for (int p = 0; p < FWUtilizeInformation.gameBoardHeight; p++)
                {
                    if (!cobList[l + p * FWUtilizeInformation.gameBoardWidth].openFlag)
                    {
                        hasEnabledBlock = true;
                        break;
                    }
                }

                if (!hasEnabledBlock)
                {
                    CheckOpponentLine("v", l);
                }
            }

            hasEnabledBlock = false; //CHECK FORWARD-SLASH

            for (int r = 0; r < FWUtilizeInformation.gameBoardWidth; r++)
            {
                if (!cobList[r + r * FWUtilizeInformation.gameBoardWidth].openFlag)
                {
                    hasEnabledBlock = true;
                    break;
                }
            }

            if (!hasEnabledBlock)
            {
                CheckOpponentLine("x", 0);
            }

            hasEnabledBlock = false; //CHECK BACK-SLASH

            for (int s = 0; s < FWUtilizeInformation.gameBoardHeight; s++)
            {
                if (!cobList[s * FWUtilizeInformation.gameBoardWidth + (FWUtilizeInformation.gameBoardWidth - (s + 1))].openFlag)
                {
                    hasEnabledBlock = true;
                    break;
                }
            }

            if (!hasEnabledBlock)
            {
                CheckOpponentLine("x", 1);
            }

            cob.AnimateClickBlock();
        }
    }

    /// <summary>
    /// Scores a completed opponent line once, using the same key scheme as CheckLine, and adds to
    /// opScore directly without any GUI call.
    /// </summary>
    void CheckOpponentLine(string pLs, int pLi)
    {
        if (!opCompletedLineList.Contains(pLs + pLi))
        {
            opCompletedLineList.Add(pLs + pLi);
            DrawOpponentCompletedLine(pLs, pLi);

            // CheckComplete compares this counter against the board width to decide a loss.
            FWUtilizeInformation.opScore += 1;
        }
    }

    /// <summary>
    /// Mirrors DrawCompletedLine with the small board's origin and spacing, drawing in magenta with
    /// the opponent end cap.
    /// </summary>
    void DrawOpponentCompletedLine(string pLs, int pLi)
    {
        List<Vector3> tempList = new List<Vector3>();

        if (pLs == "h")
        {
            tempList.Add(new Vector3(opBoardStartPositionX, opBoardStartPositionY + pLi * opBlockDistance, blockDepth - 1f));
            tempList.Add(new Vector3(opBoardStartPositionX + opBlockDistance * (FWUtilizeInformation.gameBoardWidth - 1), opBoardStartPositionY + pLi * opBlockDistance, blockDepth - 1f));
        }
        else if (pLs == "v")
        {
            tempList.Add(new Vector3(opBoardStartPositionX + pLi * opBlockDistance, opBoardStartPositionY, blockDepth - 1f));
            tempList.Add(new Vector3(opBoardStartPositionX + pLi * opBlockDistance, opBoardStartPositionY + opBlockDistance * (FWUtilizeInformation.gameBoardHeight - 1), blockDepth - 1f));
        }
        else
        {
            if (pLi == 0)
            {
                tempList.Add(new Vector3(opBoardStartPositionX, opBoardStartPositionY, blockDepth - 1f));
                tempList.Add(new Vector3(opBoardStartPositionX + opBlockDistance * (FWUtilizeInformation.gameBoardWidth - 1), opBoardStartPositionY + opBlockDistance * (FWUtilizeInformation.gameBoardHeight - 1), blockDepth - 1f));
            }
            else
            {
                tempList.Add(new Vector3(opBoardStartPositionX + opBlockDistance * (FWUtilizeInformation.gameBoardWidth - 1), opBoardStartPositionY, blockDepth - 1f));
                tempList.Add(new Vector3(opBoardStartPositionX, opBoardStartPositionY + opBlockDistance * (FWUtilizeInformation.gameBoardHeight - 1), blockDepth - 1f));
            }
        }

        // The extra division by 4.5 scales the line for the small board: with the same screen
        // numbers as the player line, 90 / 4.5 = 20 pixels.
        VectorLine temp = new VectorLine("line", tempList, Screen.width * lineWidth / 4.5f / FWUtilizeInformation.logicalScreenWidth, LineType.Continuous, Joins.Weld);
        temp.endCap = "OpRoundedEnd";
        temp.color = Color.magenta;
        vlList.Add(temp);
        temp.Draw3D();
    }
    #endregion

    #region | CHECK TURN TIME |

    /// <summary>
    /// Sets the setup countdown by board size: 90, 120 or 150 seconds for widths 5, 7 and any
    /// other.
    /// </summary>
    void InitInputNumbersTime()
    {
        if (FWUtilizeInformation.gameBoardWidth == 5)
        {
            mgi.RefreshRemainedSecond(90);
        }
        else if (FWUtilizeInformation.gameBoardWidth == 7)
        {
            mgi.RefreshRemainedSecond(120);
        }
        else
        {
            mgi.RefreshRemainedSecond(150);
        }
    }

    /// <summary>
    /// Ticks once a second. When the remaining time reaches zero, the blanks are filled
    /// automatically; otherwise one second is passed and the coroutine restarts itself by name, so
    /// StopCoroutine with the same name can end the chain.
    /// </summary>
    IEnumerator CheckInputNumbersTime()
    {
        yield return new WaitForSeconds(1f);

        if (FWUtilizeInformation.remainedSecond <= 0)
        {
            AudioController.Play("InputNumber");
            InsertAutoNumbers();
        }
        else
        {
            mgi.PassTime();
            StartCoroutine("CheckInputNumbersTime");
        }
    }

    /// <summary>
    /// When a turn runs out, a random still-open player number is chosen. Online it goes to all
    /// clients as an RPC so every board applies the same number, including this one; offline it is
    /// applied locally.
    /// </summary>
    public override void ReachTurnEndTime()
    {
        List<string> avList = new List<string>();

        for (int p = 0, q = cbList.Count; p < q; p++)
        {
            if (cbList[p].bcr.enabled)
            {
                avList.Add(cbList[p].tmPro.text);
            }
        }

        if (FWUtilizeInformation.isOnOffline == 2)
        {
            // PhotonTargets.All includes the sender, so this client's boards update through the
            // same RPC path as the other client's.
            ptv.RPC("ClickBlock", PhotonTargets.All, avList[UnityEngine.Random.Range(0, avList.Count)]);
        }
        else
        {
            ClickBlock(avList[UnityEngine.Random.Range(0, avList.Count)]);
        }
    }
    #endregion

    #region | COMPLETE OR FAIL |

    /// <summary>
    /// Decides the outcome after each click and otherwise swaps turns. Reaching as many lines as
    /// the board width wins, for example 5 lines on a 5-wide board. The win test comes first, so if
    /// both sides reach the target on the same click, this side wins.
    /// </summary>
    public void CheckComplete()
    {
        if (FWUtilizeInformation.score >= FWUtilizeInformation.gameBoardWidth)
        {
            CompleteLevel();
        }
        else if (FWUtilizeInformation.opScore >= FWUtilizeInformation.gameBoardWidth)
        {
            FailLevel();
        }
        else
        {
            // This side just played, so it now waits. Online only the timer display is reset, with
            // no countdown; offline the computer takes its turn.
            if (ncos.mePs == OnlineStateEnum.InGame)
            {
                ncos.SetMeProgressState(OnlineStateEnum.WaitTurn, true);

                if (FWUtilizeInformation.isOnOffline == 2)
                {
                    StopCoroutine("CheckTurnTime");
                    InitTurnTime();
                }
                else
                {
                    ncos.SetOpProgressState(OnlineStateEnum.InGame, true);
                    StartCoroutine("ProcessAi");
                }
            }
            else if (ncos.mePs == OnlineStateEnum.Ready || ncos.mePs == OnlineStateEnum.WaitTurn)
            {
                // This side was waiting or still at Ready, so it now plays. Online its countdown
                // starts, and offline the computer is set to wait.
                ncos.SetMeProgressState(OnlineStateEnum.InGame, true);

                if (FWUtilizeInformation.isOnOffline == 2)
                {
                    InitTurnTime();
                    StartCoroutine("CheckTurnTime");
                }
                else
                {
                    ncos.SetOpProgressState(OnlineStateEnum.WaitTurn, true);
                }
            }
        }
    }

    /// <summary>
    /// On a win, any running setup countdown is stopped online, the win view and state are shown,
    /// and every hidden opponent number is revealed.
    /// </summary>
    public override void CompleteLevel()
    {
        base.CompleteLevel();

        if (FWUtilizeInformation.isOnOffline == 2)
        {
            StopCoroutine("CheckInputNumbersTime");
        }

        mmgi.ViewWin();
        ncos.SetMeProgressState(OnlineStateEnum.Win, true);

        ShowOpponentBlockNumbers();
    }

    /// <summary>
    /// Same sequence as CompleteLevel with the lose view and state.
    /// </summary>
    public override void FailLevel()
    {
        base.FailLevel();

        if (FWUtilizeInformation.isOnOffline == 2)
        {
            StopCoroutine("CheckInputNumbersTime");
        }

        mmgi.ViewLose();
        ncos.SetMeProgressState(OnlineStateEnum.Lose, true);

        ShowOpponentBlockNumbers();
    }
    #endregion

    #region | AI ALGORITHM |

    /// <summary>
    /// Chooses the computer's number after a one-second pause. It scores every unfinished line on
    /// the computer's own board (the small board) by its count of opened cells, keeps the
    /// highest-scoring line and clicks a random unopened cell on it. Ties between line groups are
    /// settled by a coin flip, and ties within rows or columns by a random pick.
    /// </summary>
    IEnumerator ProcessAi()
    {
        yield return new WaitForSeconds(1f);

        string clickNumber = string.Empty;

        tempList.Clear();
        int tempCount = 0;
        int maxCount = 0;
        int maxCount2 = 0;
        int tempIndex = 0;

        // The main diagonal is counted first. If it is not complete, a random unopened cell on it
        // becomes the starting choice and its open count becomes the value to beat.
        for (int p = 0; p < FWUtilizeInformation.gameBoardWidth; p++) //FORWARD-SLASH
        {
            if (cobList[p + p * FWUtilizeInformation.gameBoardWidth].openFlag)
            {
                tempCount++;
            }
            else
            {
                tempList.Add(p + p * FWUtilizeInformation.gameBoardWidth);
            }
        }

        // Only an unfinished line is a candidate, since choosing from a full line would leave no
        // unopened cell to click.
        if (tempCount != FWUtilizeInformation.gameBoardWidth)
        {
            clickNumber = cobList[tempList[UnityEngine.Random.Range(0, tempList.Count)]].blockNumber;
            maxCount = tempCount;
        }

        tempList.Clear();
        tempCount = 0;

        for (int q = 0; q < FWUtilizeInformation.gameBoardHeight; q++) //BACK-SLASH
        {
            if (cobList[q * FWUtilizeInformation.gameBoardWidth + (FWUtilizeInformation.gameBoardWidth - (q + 1))].openFlag)
            {
                tempCount++;
            }
            else
            {
                tempList.Add(q * FWUtilizeInformation.gameBoardWidth + (FWUtilizeInformation.gameBoardWidth - (q + 1)));
            }
        }

        // The anti-diagonal replaces the current choice if it has more opened cells, or on a coin
        // flip when the counts are equal.
        if (tempCount != FWUtilizeInformation.gameBoardWidth)
        {
            if (tempCount > maxCount || (tempCount == maxCount && UnityEngine.Random.Range(0, 2) == 0))
            {
                clickNumber = cobList[tempList[UnityEngine.Random.Range(0, tempList.Count)]].blockNumber;
                maxCount = tempCount;
            }
        }

        tempList.Clear();

        // Rows keep every unfinished row that shares the highest open count. For example, rows
        // with 3, 1 and 3 open cells leave rows 0 and 2 as candidates.
        for (int k = 0; k < FWUtilizeInformation.gameBoardHeight; k++) //HORIZONTAL LINE
        {
            tempCount = 0;

            for (int l = 0; l < FWUtilizeInformation.gameBoardWidth; l++)
            {
                if (cobList[l + k * FWUtilizeInformation.gameBoardWidth].openFlag)
                {
                    tempCount++;
                }
            }

            if (tempCount != FWUtilizeInformation.gameBoardWidth)
            {
                if (tempCount > maxCount2)
                {
                    tempList.Clear();
                    maxCount2 = tempCount;
                    tempList.Add(k);
                }
                else if (tempCount == maxCount2)
                {
                    tempList.Add(k);
                }
            }
        }

        // The best row count competes with the diagonals' best. If it wins, a random tied row is
        // chosen, and then a random unopened cell in that row.
        if (maxCount2 > maxCount || (maxCount2 == maxCount && UnityEngine.Random.Range(0, 2) == 0))
        {
            maxCount = maxCount2;
            tempIndex = tempList[UnityEngine.Random.Range(0, tempList.Count)];
            tempList.Clear();

            for (int l = 0; l < FWUtilizeInformation.gameBoardWidth; l++)
            {
                if (!cobList[l + tempIndex * FWUtilizeInformation.gameBoardWidth].openFlag)
                {
                    tempList.Add(l + tempIndex * FWUtilizeInformation.gameBoardWidth);
                }
            }

            clickNumber = cobList[tempList[UnityEngine.Random.Range(0, tempList.Count)]].blockNumber;
        }

        tempList.Clear();
        maxCount2 = 0;

        // Columns are ranked the same way as rows, with the tally reset first, and they compete
        // with whatever the diagonals and rows produced.
        for (int k = 0; k < FWUtilizeInformation.gameBoardWidth; k++) //VERTICAL LINE
        {
            tempCount = 0;

            for (int l = 0; l < FWUtilizeInformation.gameBoardHeight; l++)
            {
                if (cobList[k + l * FWUtilizeInformation.gameBoardWidth].openFlag)
                {
                    tempCount++;
                }
            }

            if (tempCount != FWUtilizeInformation.gameBoardHeight)
            {
                if (tempCount > maxCount2)
                {
                    tempList.Clear();
                    maxCount2 = tempCount;
                    tempList.Add(k);
                }
                else if (tempCount == maxCount2)
                {
                    tempList.Add(k);
                }
            }
        }

        if (maxCount2 > maxCount || (maxCount2 == maxCount && UnityEngine.Random.Range(0, 2) == 0))
        {
            maxCount = maxCount2;
            tempIndex = tempList[UnityEngine.Random.Range(0, tempList.Count)];
            tempList.Clear();

            for (int l = 0; l < FWUtilizeInformation.gameBoardHeight; l++)
            {
                if (!cobList[tempIndex + l * FWUtilizeInformation.gameBoardWidth].openFlag)
                {
                    tempList.Add(tempIndex + l * FWUtilizeInformation.gameBoardWidth);
                }
            }

            clickNumber = cobList[tempList[UnityEngine.Random.Range(0, tempList.Count)]].blockNumber;
        }

        // The chosen number goes through the same ClickBlock path as a player move, which marks
        // both boards and hands the turn back through CheckComplete.
        ClickBlock(clickNumber);
    }

    /// <summary>
    /// Returns the displayed number of a random block whose collider is still enabled, the same
    /// selection ReachTurnEndTime makes.
    /// </summary>
    string GetRandomRestNumber()
    {
        List<string> avList = new List<string>();

        for (int p = 0, q = cbList.Count; p < q; p++)
        {
            if (cbList[p].bcr.enabled)
            {
                avList.Add(cbList[p].tmPro.text);
            }
        }

        return avList[UnityEngine.Random.Range(0, avList.Count)];
    }
    #endregion

    #region | SHOW OPPONENT BLOCK NUMBERS |

    /// <summary>
    /// At the end of a match, every number still hidden on the small board is shown in a brown tint
    /// so it stands apart from the cells opened during play.
    /// </summary>
    void ShowOpponentBlockNumbers()
    {
        for (int k = 0, l = cobList.Count; k < l; k++)
        {
            if (!cobList[k].openFlag)
            {
                cobList[k].tmPro.text = cobList[k].blockNumber;
                cobList[k].tmPro.color = new Color32(103, 53, 00, 255);
            }
        }
    }
    #endregion
}
