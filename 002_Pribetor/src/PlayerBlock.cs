/*
 * Runs the player's falling four-cell piece on the block grid. Touch flags from InputScreen rotate
 * it, slide it or drop it at once, and Update counts frames, first through a wait phase and then
 * one row per fallFrame frames. When the piece lands or is forced down, DropBlock settles every
 * non-moving cell, resolves shuffle and chain cells, destroys whatever sits in the top two rows
 * and regroups squares. A timeline sweep marks selected cells column by column, and breaking,
 * scoring and cleanup follow its callbacks. Initialize must run first because it creates
 * loadedBlock, the grid every other method reads; Serialize and Deserialize save and restore this
 * state for resume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PlayerBlock : MonoBehaviour
{
    /// <summary>
    /// Update calls between one-row steps after the wait phase. Because frameTime grows by one per
    /// Update, the real speed follows the frame rate.
    /// </summary>
    [SerializeField] private float fallFrame = 32f;
    [SerializeField] private float waitFrame = 90f;
    /// <summary>
    /// One counter shared by the wait phase and the fall phase; each phase switch and each step
    /// sets it back to zero.
    /// </summary>
    [SerializeField] private float frameTime;
    [SerializeField] private bool isFallBlock;
    [SerializeField] private bool isWait = true;
    /// <summary>
    /// Squares broken since the last reset; shown in breakSquareText and the gauge, and zeroed
    /// every two bars by ResetBreakSquareNum.
    /// </summary>
    [SerializeField] private int breakSquareNum;
    [SerializeField] private Text breakSquareText;
    [SerializeField] private InputScreen inputScreen;
    [SerializeField] private GameScore gameScore;
    [SerializeField] private Grid grid;
    [SerializeField] private Guide guide;
    [SerializeField] private CreateBlock createBlock;
    [SerializeField] private SquareGauge squareGauge;

    private LoadedBlock loadedBlock;
    private SquareBlock fallBlock;

    /// <summary>
    /// Speed to return to when the slowing skill ends; TestStopFall also reads it.
    /// </summary>
    private float prevFallFrame;
    private GameObject parachuteEffect;
    private bool isParachute;
    /// <summary>
    /// Set the first time UpperLoaded asks for the end state and never cleared in this class, so
    /// that request is made at most once.
    /// </summary>
    private bool isOneEnd;

    [SerializeField] private ResumeData resumeData = null;

    /// <summary>
    /// Scratch set for AliveBlockChack, filled and emptied within a single call.
    /// </summary>
    private HashSet<GameObject> controlledBlocks = new HashSet<GameObject>();

    /// <summary>
    /// Destroys every active pooled object that carries a Block but is not a cell of the falling
    /// piece, the waiting piece or the placed grid. The set is cleared at the end so the next call
    /// starts empty.
    /// </summary>
    public void AliveBlockChack()
    {
        AddControlledBlocks(fallBlock.enumerable);
        AddControlledBlocks(createBlock.waitBlock.enumerable);
        AddControlledBlocks(loadedBlock.enumerable);

        // ToArray takes a snapshot first, so the loop never enumerates activeList while
        // DestroyBlock runs.
        foreach (var obj in BlockPool.activeList.Where(x => !controlledBlocks.Contains(x)).ToArray())
        {
            if (obj == null)
            {
                continue;
            }

            var block = obj.GetComponent<Block>();

            if (block)
            {
                obj.GetComponent<Block>().DestroyBlock();
            }
        }

        controlledBlocks.Clear();
    }

    /// <summary>
    /// Unity's bool check skips destroyed cells. An exception on any cell is swallowed and that
    /// cell is left out, so AliveBlockChack treats it as stray.
    /// </summary>
    public void AddControlledBlocks(IEnumerable<Block> blocks)
    {
        foreach (var block in blocks)
        {
            try
            {
                if (block)
                {
                    controlledBlocks.Add(block.gameObject);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Builds a fresh grid sized from the Grid component, places the guide and wires input,
    /// timeline and music-beat callbacks. Deserialize calls this again before restoring the grid.
    /// </summary>
    public void Initialize()
    {
        loadedBlock = new LoadedBlock(grid.Width, grid.Height);
        guide.SetGuideSize(grid.unitSize, grid.Height);
        guide.SetDefaultPosition();
        SetLoadedBlockSkin();

        breakSquareText.text = "0";
        // Each handler acts only when its flag turns true and then sets it back to false; the
        // false value is filtered out, and the reset lets the next touch change the value again.
        inputScreen.rIsTouch.Where(flag => flag).Subscribe(_ =>
        {
            RotationBlock();
            inputScreen.rIsTouch.Value = false;
        }).AddTo(gameObject);

        inputScreen.rIsUnderFlick.Where(flag => flag).Subscribe(_ =>
        {
            ForceFallBlock();
            inputScreen.rIsUnderFlick.Value = false;
        }).AddTo(gameObject);

        inputScreen.rIsSwipe.Where(flag => flag).Subscribe(_ =>
        {
            MoveHorizontalDirection();
            inputScreen.rIsSwipe.Value = false;
        }).AddTo(gameObject);

        // The timeline reports each swept column and the end of a wave; the sound manager calls
        // back every bar and every two bars.
        TimeLine.AddEvGetDridNum(ReceiveCurrentGridNum);
        TimeLine.AddEvEndOneWave(RecieveTimeLineEnd);
        PlaySoundManager.AddQuantizeBar(PlayBlockAnimation);
        PlaySoundManager.AddQuantize2Bar(ResetBreakSquareNum);
    }

    public void SetLoadedBlockSkin()
    {
        loadedBlock.SetSkinData();
    }

    /// <summary>
    /// Both skin setters differ only in the lookup. The fall speed goes through ChangeFallFrame, so
    /// while slowing is active the skin's speed is stored for later rather than applied.
    /// </summary>
    public void SetSkinParamBySkinId(int skinId)
    {
        var detail = SkinManager.GetSkinDetailBySkinId(skinId);
        waitFrame = detail.WaitFrame;
        ChangeFallFrame(detail.FallFrame);
        ResetBreakSquareNum();
    }

    public void SetSkinParamByDetailId(int skinDetailId)
    {
        var detail = SkinManager.GetSkinDetail(skinDetailId);
        waitFrame = detail.WaitFrame;
        ChangeFallFrame(detail.FallFrame);
        ResetBreakSquareNum();
    }

    /// <summary>
    /// Example: fallFrame 32 and a skill call with 64 gives prevFallFrame 32 and fallFrame 64. A
    /// skin change to 40 during the slow sets only prevFallFrame to 40, and ResetFallFrame later
    /// applies 40. A second skill call leaves both values alone.
    /// </summary>
    public void ChangeFallFrame(float frame, bool isSkill = false)
    {
        if (isParachute)
        {
            // A second slowing skill keeps the speed to restore.
            if (!isSkill) prevFallFrame = frame;
        }
        else
        {
            prevFallFrame = fallFrame;
            fallFrame = frame;
        }

        if (isSkill)
        {
            isParachute = true;

            // The effect is created only when a piece exists and none is playing; otherwise
            // SetFallBlock starts it for the next piece.
            if (fallBlock != null && parachuteEffect == null)
            {
                parachuteEffect = EffectManager.PlaySlowEffect(fallBlock.GetLoadedCenterPosition());
            }
        }
    }

    /// <summary>
    /// isParachute is cleared before the call, so ChangeFallFrame takes its non-slowed branch: the
    /// saved speed becomes fallFrame and the slowed speed moves into prevFallFrame.
    /// </summary>
    public void ResetFallFrame()
    {
        // A second slowing skill's reset finds the speed given back already.
        if (!isParachute) return;
        isParachute = false;
        ChangeFallFrame(prevFallFrame);
        if (parachuteEffect != null)
        {
            Destroy(parachuteEffect);
            parachuteEffect = null;
        }
    }

    private void Update()
    {
        if (GameStateManager.IsInGame())
        {
            if (isFallBlock)
            {
                WaitFallFrame();
            }
        }
    }

    /// <summary>
    /// Example with waitFrame 90 and fallFrame 32: the piece stays in place for 90 Update calls,
    /// then moves down one row every 32 calls until FreeFallBlock sees it land.
    /// </summary>
    private void WaitFallFrame()
    {
        frameTime++;

        if (isWait)
        {
            if (frameTime >= waitFrame)
            {
                ResetTime();
                isWait = false;
            }
        }
        else
        {
            if (frameTime >= fallFrame)
            {
                ResetTime();
                FreeFallBlock();
            }
        }
    }

    private void ResetTime()
    {
        frameTime = 0;
    }

    private void ResetIsFallBlock()
    {
        isFallBlock = false;
        ResetTime();
    }

    /// <summary>
    /// Removes the previous piece's effect, which was attached to its North cell on landing. It
    /// then places the new piece at the top, restarts the wait phase and, if slowing is still
    /// active, starts a new effect on the new piece.
    /// </summary>
    public void SetFallBlock(SquareBlock squareBlock)
    {
        if (parachuteEffect != null)
        {
            Destroy(parachuteEffect);
            parachuteEffect = null;
        }

        fallBlock = null;
        fallBlock = squareBlock;
        SetDefaultBlock();
        ResetTime();
        isWait = true;
        isFallBlock = true;
        guide.OnGuideImage();

        if (isParachute)
        {
            parachuteEffect = EffectManager.PlaySlowEffect(fallBlock.GetLoadedCenterPosition());
        }
    }

    private void SetDefaultBlock()
    {
        // Width is an int, so the division already rounds down. Example: Width 6 gives defaultX 3,
        // so North and Est sit in column 3 and South and Wet in column 2, across rows Height-2 and
        // Height-1.
        var defaultX = (int)Mathf.Floor(grid.Width / 2);

        for (var i = 0; i < fallBlock.Count; i++)
        {
            switch (i)
            {
                case (int)SquareBlock.PosType.North:
                    SetDefaultStatus(fallBlock[i], defaultX, loadedBlock.Height - 2);
                    break;
                case (int)SquareBlock.PosType.South:
                    SetDefaultStatus(fallBlock[i], defaultX - 1, loadedBlock.Height - 2);
                    break;
                case (int)SquareBlock.PosType.Est:
                    SetDefaultStatus(fallBlock[i], defaultX, loadedBlock.Height - 1);
                    break;
                case (int)SquareBlock.PosType.Wet:
                    SetDefaultStatus(fallBlock[i], defaultX - 1, loadedBlock.Height - 1);
                    break;
            }
        }
    }

    private void SetDefaultStatus(Block block, int x, int y)
    {
        var blockRect = block.GetComponent<RectTransform>();
        blockRect.anchoredPosition3D = grid.GetGrid(x, y).anchoredPosition3D;
        loadedBlock.SetBlock(block, x, y);
        block.ChangeBlockStatus(Block.Status.Move);
    }

    /// <summary>
    /// Moves each cell that is not blocked below it down one row. If any cell is blocked, the whole
    /// piece stops being controlled and is settled through DropBlock, and the next waiting piece is
    /// created.
    /// </summary>
    private void FreeFallBlock()
    {
        var isLanded = false;

        for (var i = 0; i < fallBlock.Count; i++)
        {
            if (loadedBlock.IsUnderBlock(fallBlock[i]))
            {
                isLanded = true;
            }
            else
            {
                // The cell's y is lowered first, so the new slot is registered before the slot it
                // left at y + 1 is cleared.
                fallBlock[i].y--;
                loadedBlock.SetBlock(fallBlock[i], fallBlock[i].x, fallBlock[i].y);
                loadedBlock.RemoveBlock(fallBlock[i].x, fallBlock[i].y + 1);
                MoveBlock(fallBlock[i]);
            }
        }

        if (parachuteEffect != null)
        {
            parachuteEffect.GetComponent<RectTransform>().anchoredPosition3D = fallBlock.GetLoadedCenterPosition();
        }

        if (!isLanded) return;

        // Attaching the effect to the North cell lets it travel with that cell after the piece
        // stops being tracked.
        if (parachuteEffect != null)
        {
            parachuteEffect.transform.SetParent(fallBlock[(int)SquareBlock.PosType.North].transform);
        }

        ResetIsFallBlock();
        ChangeStatusFallBlock(Block.Status.Fall);
        PlaySoundManager.PlayInGameSe(SeType.eInGameId.on, Beat.Type.Beat8);
        DropBlock();
        OneGameInfo.Instance.IncrementFallSquareNum();
        createBlock.CreateWaitBlock();
        inputScreen.ClearTapInfo();
        guide.ReSetPosition();
    }

    /// <summary>
    /// Skips the frame countdown and settles the piece at once along the same path as a landing,
    /// minus the landing sound.
    /// </summary>
    public void ForceFallBlock()
    {
        if (!isFallBlock || !GameStateManager.IsInGame())
        {
            return;
        }

        if (parachuteEffect != null)
        {
            parachuteEffect.transform.SetParent(fallBlock[(int)SquareBlock.PosType.North].transform);
        }

        ResetIsFallBlock();
        ChangeStatusFallBlock(Block.Status.Fall);
        DropBlock(true);
        OneGameInfo.Instance.IncrementFallSquareNum();
        createBlock.CreateWaitBlock();
        inputScreen.ClearTapInfo();
        guide.ReSetPosition();
    }

    private void MoveBlock(Block block)
    {
        var blockRect = block.GetComponent<RectTransform>();
        blockRect.anchoredPosition = grid.GetGrid(block.x, block.y).anchoredPosition;
    }

    private void ChangeStatusFallBlock(Block.Status status)
    {
        if (fallBlock == null) return;

        for (var i = 0; i < fallBlock.Count; i++)
        {
            if (fallBlock[i] != null)
            {
                fallBlock[i].ChangeBlockStatus(status);
            }
        }
    }

    /// <summary>
    /// Settles every placed cell that is not part of the moving piece: cells in the Fall state
    /// become Normal, and each cell goes to the row EmptySpaceY gives. Shuffle and chain cells are
    /// then resolved, the top rows are cleared and squares are recombined.
    /// </summary>
    private void DropBlock(bool isForceFall = false)
    {
        var isMove = false;
        var isShuffle = false;
        var shufType = Block.Type.NormalA;

        for (var x = 0; x < loadedBlock.Width; x++)
        {
            // y runs upward from 0, so the cells below a cell in the same column have already been
            // moved by the time its target row is asked for.
            for (var y = 0; y < loadedBlock.Height; y++)
            {
                if (!loadedBlock.IsBlock(x, y) || loadedBlock[x, y].EqualBlockStatus(Block.Status.Move)) continue;

                var emptyY = loadedBlock.EmptySpaceY(x, y);

                if (loadedBlock[x, y].EqualBlockStatus(Block.Status.Fall))
                {
                    loadedBlock[x, y].ChangeBlockStatus(Block.Status.Normal);
                }

                if (emptyY != y)
                {
                    isMove = true;
                    loadedBlock.SetBlock(loadedBlock[x, y], x, emptyY);
                    loadedBlock.RemoveBlock(x, y);

                    // Cells that land in the top two rows are not animated, because UpperLoaded
                    // destroys them later in this method.
                    if (emptyY < loadedBlock.Height - 2)
                    {
                        DropMove(x, emptyY);
                    }
                }

                // A shuffle cell loses its special mark and gives its colour to the shuffle. With
                // several shuffle cells, the last one scanned decides the colour.
                if (loadedBlock[x, emptyY].IsShuffle)
                {
                    loadedBlock[x, emptyY].RemoveSpecialBlockType(Block.SpecialType.Shuffle);
                    loadedBlock[x, emptyY].ResetSpecialImg();
                    shufType = loadedBlock[x, emptyY].blockType;
                    isShuffle = true;
                    EffectManager.PlayShuffleEffect(loadedBlock[x, emptyY].transform);
                    continue;
                }

                // Once a shuffle is found, later cells are still settled but skip the chain steps,
                // since the shuffle rebuilds squares afterwards anyway.
                if (isShuffle) continue;

                if (loadedBlock[x, emptyY].IsChain)
                {
                    PlaySoundManager.PlayInGameSe(SeType.eInGameId.sp1, Beat.Type.Beat8);
                    EffectManager.PlayChainEffect(loadedBlock[x, emptyY].transform);
                }
                loadedBlock.ConformChain(x, emptyY);
            }
        }

        // After the shuffle, square groups and their effects are rebuilt from scratch, because
        // cell colours have changed.
        if (isShuffle)
        {
            loadedBlock.Shuffle(shufType);
            PlaySoundManager.PlayInGameSe(SeType.eInGameId.sp2, Beat.Type.Beat8);
            loadedBlock.ResetSquareBySquareList();
            loadedBlock.RemoveSquareEffect();
        }

        UpperLoaded();

        if (isMove)
        {
            PlaySoundManager.PlayInGameSe(SeType.eInGameId.on, Beat.Type.Beat8);
        }

        CombineSquareBlock();
        loadedBlock.AdjustSquareEffect();
    }

    private void DropMove(int x, int nextY)
    {
        var nextYPos = grid.GetYPosition(x, nextY);

        loadedBlock.DropBlock(x, nextY, nextYPos);
    }

    /// <summary>
    /// Destroys non-moving cells in the top two rows. Reaching the very top row while in game asks
    /// for the end state.
    /// </summary>
    private void UpperLoaded()
    {
        for (var x = 0; x < loadedBlock.Width; x++)
        {
            for (var y = loadedBlock.Height - 2; y < loadedBlock.Height; y++)
            {
                if (!loadedBlock.IsBlock(x, y) || loadedBlock[x, y].EqualBlockStatus(Block.Status.Move)) continue;

                loadedBlock.DestroyBlock(x, y);

                if (y >= loadedBlock.Height - 1 && GameStateManager.IsInGame())
                {
                    if (isOneEnd)
                    {
                        continue;
                    }
                    isOneEnd = true;
                    GameStateManager.ChangeGameState(GameStateManager.eState.End);
                }
            }
        }
    }

    /// <summary>
    /// After a slide, the slow effect is moved to the piece's new centre.
    /// </summary>
    public void MoveHorizontalDirection()
    {
        if (!isFallBlock || !GameStateManager.IsInGame())
        {
            return;
        }

        switch (inputScreen.SwipeDirection)
        {
            case InputScreen.Direction.Right:
                MoveHorizontalRight();
                break;
            case InputScreen.Direction.Left:
                MoveHorizontalLeft();
                break;
        }

        if (parachuteEffect != null)
        {
            parachuteEffect.GetComponent<RectTransform>().anchoredPosition3D = fallBlock.GetLoadedCenterPosition();
        }
    }

    /// <summary>
    /// The edge check uses the North cell; in the default layout that cell is in the right column.
    /// The move happens only if every cell's target passes IsMoveBlock.
    /// </summary>
    private void MoveHorizontalRight()
    {
        if (fallBlock == null || fallBlock[(int)SquareBlock.PosType.North] == null)
        {
            return;
        }

        if (loadedBlock.IsRightBlock(fallBlock[(int)SquareBlock.PosType.North])) return;

        var moveBlockNum = 0;

        for (var i = 0; i < fallBlock.Count; i++)
        {
            if (loadedBlock.IsMoveBlock(fallBlock[i].x, fallBlock[i].y))
            {
                moveBlockNum++;
            }
        }

        if (moveBlockNum != fallBlock.Count) return;

        // The old slot is cleared at x - 1, which is the cell's old column only if SetBlock has
        // updated the cell's own x. Order matters: if a cell were placed into a neighbour's slot
        // before that neighbour moved, the neighbour's clearing would erase it.
        for (var i = 0; i < fallBlock.Count; i++)
        {
            loadedBlock.SetBlock(fallBlock[i], fallBlock[i].x + 1, fallBlock[i].y);
            loadedBlock.RemoveBlock(fallBlock[i].x - 1, fallBlock[i].y);
            MoveBlock(fallBlock[i]);
        }

        guide.MovePosition(Guide.Direction.Right);
    }

    /// <summary>
    /// Mirror of MoveHorizontalRight. The South cell checks the left edge, and the reverse walk
    /// keeps the same rule about which slot is cleared before another cell moves in.
    /// </summary>
    private void MoveHorizontalLeft()
    {
        if (fallBlock == null || fallBlock[(int)SquareBlock.PosType.South] == null)
        {
            return;
        }

        if (loadedBlock.IsLeftBlock(fallBlock[(int)SquareBlock.PosType.South])) return;

        var moveBlockNum = 0;

        for (var i = fallBlock.Count - 1; i >= 0; i--)
        {
            if (loadedBlock.IsMoveBlock(fallBlock[i].x, fallBlock[i].y))
            {
                moveBlockNum++;
            }
        }

        if (moveBlockNum != fallBlock.Count) return;

        for (var i = fallBlock.Count - 1; i >= 0; i--)
        {
            loadedBlock.SetBlock(fallBlock[i], fallBlock[i].x - 1, fallBlock[i].y);
            loadedBlock.RemoveBlock(fallBlock[i].x + 1, fallBlock[i].y);
            MoveBlock(fallBlock[i]);
        }

        guide.MovePosition(Guide.Direction.Left);
    }

    /// <summary>
    /// Refuses to rotate if any of the piece's coordinates is held by a settled cell. After
    /// Rotation, each cell is registered again at its new coordinates and its image is moved.
    /// </summary>
    public void RotationBlock()
    {
        if (!isFallBlock || !GameStateManager.IsInGame())
        {
            return;
        }

        var fallX = 0;
        var fallY = 0;

        for (var i = 0; i < fallBlock.Count; i++)
        {
            if (fallBlock[i] == null) continue;

            fallX = fallBlock[i].x;
            fallY = fallBlock[i].y;

            if (loadedBlock.IsBlock(fallX, fallY) && !loadedBlock[fallX, fallY].EqualBlockStatus(Block.Status.Move))
            {
                return;
            }
        }

        fallBlock.Rotation();

        for (var i = 0; i < fallBlock.Count; i++)
        {
            if (fallBlock[i] == null) continue;

            loadedBlock.SetBlock(fallBlock[i], fallBlock[i].x, fallBlock[i].y);
            MoveBlock(fallBlock[i]);
        }
    }

    /// <summary>
    /// Turns every grid slot that IsSquareBlock reports into a square, then refreshes the image of
    /// every occupied slot so the new grouping shows.
    /// </summary>
    private void CombineSquareBlock()
    {
        for (var x = 0; x < loadedBlock.Width; x++)
        {
            for (var y = 0; y < loadedBlock.Height; y++)
            {
                if (loadedBlock.IsSquareBlock(x, y))
                {
                    loadedBlock.ChangeSquareBlock(x, y);
                }
            }
        }

        ChangeSquareBlockImg();
    }

    private void ChangeSquareBlockImg()
    {
        for (var x = 0; x < loadedBlock.Width; x++)
        {
            for (var y = 0; y < loadedBlock.Height; y++)
            {
                if (loadedBlock.IsBlock(x, y))
                {
                    loadedBlock.ChangeBlockImage(x, y);
                }
            }
        }
    }
    /// <summary>
    /// Removes every cell in the Break state. If any were removed and the grid is now empty, it
    /// pays the all-clear bonus; if the remaining cells are all one colour, it pays the
    /// single-colour bonus. Squares are then rebuilt and the survivors dropped into the gaps.
    /// </summary>
    public void BreakBlock()
    {
        var isBroken = false;

        for (var x = 0; x < loadedBlock.Width; x++)
        {
            for (var y = 0; y < loadedBlock.Height; y++)
            {
                if (loadedBlock.IsBlockByStatus(x, y, Block.Status.Break))
                {
                    loadedBlock.DestroyBlock(x, y);
                    isBroken = true;
                }
            }
        }

        if (isBroken)
        {
            PlaySoundManager.PlayInGameSe(SeType.eInGameId.fall, Beat.Type.Beat8);

            var isBlockLeft = loadedBlock.IsBlockInGrid();
            if (!isBlockLeft)
            {
                gameScore.AllClearBonus();
                EffectManager.PlayAllClearBonusEffect();
            }
            else if (loadedBlock.IsSingleBlockInGrid())
            {
                gameScore.OnlyColorBonus();
                EffectManager.PlayOnlyColorBonusEffect();
            }
        }

        ResetSquareBlock();
        DropBlock();
    }


    /// <summary>
    /// Called for each column the timeline sweeps. Example: a column holding selected cells has
    /// them marked for breaking; a column with none, or an index at or past Width, triggers the
    /// break. The squares counted there are added to breakSquareNum before the cells go.
    /// </summary>
    public void ReceiveCurrentGridNum(int gridXNum)
    {
        if (gridXNum < loadedBlock.Width && IsSelectedBlockByX(gridXNum))
        {
            ChangeBreakStatusByX(gridXNum);
            PlaySoundManager.PlayInGameSe(SeType.eInGameId.scale, Beat.Type.Beat8);
        }
        else
        {
            breakSquareNum += loadedBlock.GetBreakSquareNum();
            breakSquareText.text = breakSquareNum.ToString();
            squareGauge.SetSliderValue(breakSquareNum);
            loadedBlock.BreakSquare();
            BreakBlock();
        }
    }

    private bool IsSelectedBlockByX(int x)
    {
        for (var y = 0; y < loadedBlock.Height; y++)
        {
            if (loadedBlock.IsBlockByStatus(x, y, Block.Status.Selected))
            {
                return true;
            }
        }

        return false;
    }

    private void ChangeBreakStatusByX(int x)
    {
        for (var y = 0; y < loadedBlock.Height; y++)
        {
            if (loadedBlock.IsBlock(x, y) && loadedBlock.IsBlockByStatus(x, y, Block.Status.Selected))
            {
                loadedBlock.ChangeBreakStatus(x, y);
                loadedBlock.ChangeBlockImage(x, y);
            }
        }
    }

    private void ResetSquareBlock()
    {
        loadedBlock.ResetSquareBySquareList();
        CombineSquareBlock();
    }

    /// <summary>
    /// At the end of a wave, scores and records the squares broken, rebuilds squares, plays the
    /// avatar effect if anything broke and removes pooled blocks that no list owns.
    /// </summary>
    public void RecieveTimeLineEnd()
    {
        gameScore.CalcTiming(breakSquareNum);
        OneGameInfo.Instance.SetSquare(breakSquareNum);
        ResetSquareBlock();

        if (breakSquareNum > 0)
        {
            PlaySoundManager.PlayInGameSe(SeType.eInGameId.avatar1, Beat.Type.Beat8);
            GameAvatarManager.PlayPurifiedEffect();
        }

        AliveBlockChack();
    }

    /// <summary>
    /// Runs every two bars and on skin changes; the sound plays only when there was something to
    /// clear.
    /// </summary>
    public void ResetBreakSquareNum()
    {
        if (breakSquareNum > 0)
        {
            PlaySoundManager.PlayInGameSe(SeType.eInGameId.avatar2, Beat.Type.Beat8);
        }

        breakSquareNum = 0;
        breakSquareText.text = breakSquareNum.ToString();
        squareGauge.SetSliderValue(breakSquareNum);
    }

    /// <summary>
    /// Plays the per-bar animation on every placed cell except those in the Selected state.
    /// </summary>
    public void PlayBlockAnimation(bool isEven)
    {
        for (var x = 0; x < loadedBlock.Width; x++)
        {
            for (var y = 0; y < loadedBlock.Height; y++)
            {
                if (loadedBlock.IsBlock(x, y) && !loadedBlock[x, y].EqualBlockStatus(Block.Status.Selected))
                {
                    loadedBlock.PlayAnimation(x, y, isEven);
                }
            }
        }
    }

    public void TestSingleColor()
    {
        loadedBlock.TestSingleColor(Block.Type.NormalA);
    }

    /// <summary>
    /// Toggles between stopped and normal falling. Example: with both values at 32, fallFrame
    /// becomes float.MaxValue, so frameTime never reaches it; a second call sees 32 &lt; MaxValue
    /// and puts back 32. If prevFallFrame was never set, it is 0, and the piece then steps on every
    /// Update.
    /// </summary>
    public void TestStopFall()
    {
        fallFrame = prevFallFrame < fallFrame ? prevFallFrame : float.MaxValue;
    }

    /// <summary>
    /// Snapshot for JsonUtility, which writes the public fields of a [Serializable] class. The
    /// grid, the falling piece and the piece creator are nested as their own strings.
    /// </summary>
    [Serializable]
    public class ResumeData
    {
        public float fallFrame = 32;
        public float waitFrame = 90;
        public bool isWait = true;
        
        public string loadedBlock;
        public string fallBlock;
        public string createBlock;
        
        public float frameTime;
        public bool isFallBlock;
        public int breakSquareNum;
        public float prevFallFrame;
        public bool isParachute;
    }

    /// <summary>
    /// Needs a current falling piece and a grid, because both are serialized without a null check.
    /// </summary>
    public string Serialize()
    {
        resumeData = new ResumeData();

        resumeData.loadedBlock = loadedBlock.Serialize();
        resumeData.fallBlock = fallBlock.Serialize();
        resumeData.createBlock = createBlock.Serialize();

        resumeData.frameTime = frameTime;
        resumeData.fallFrame = fallFrame;
        resumeData.waitFrame = waitFrame;
        resumeData.isFallBlock = isFallBlock;
        resumeData.isWait = isWait;
        resumeData.breakSquareNum = breakSquareNum;
        resumeData.prevFallFrame = prevFallFrame;
        resumeData.isParachute = isParachute;

        return JsonUtility.ToJson(resumeData);
    }

    public void Deserialize(string json)
    {
        // FromJsonOverwrite fills a fresh instance, so fields missing from the JSON keep the
        // initializers shown in ResumeData.
        resumeData = new ResumeData();
        JsonUtility.FromJsonOverwrite(json, resumeData);
        
        // Initialize runs first because it creates the grid the restored cells are placed into.
        Initialize();
        loadedBlock.Deserialize(resumeData.loadedBlock);

        fallBlock = new SquareBlock();
        fallBlock.Deserialize(resumeData.fallBlock);

        // The restored piece's cells are registered in the grid so moves and collision checks see
        // them.
        for (var i = 0; i < fallBlock.Count; i++)
        {
            loadedBlock.SetBlock(fallBlock[i], fallBlock[i].x, fallBlock[i].y);
        }

        createBlock.Deserialize(resumeData.createBlock);

        frameTime = resumeData.frameTime;
        fallFrame = resumeData.fallFrame;
        waitFrame = resumeData.waitFrame;
        isFallBlock = resumeData.isFallBlock;
        isWait = resumeData.isWait;
        breakSquareNum = resumeData.breakSquareNum;
        prevFallFrame = resumeData.prevFallFrame;
        isParachute = resumeData.isParachute;
        
        // Regroups squares from the restored grid. A restored slow is then ended: isParachute is
        // true at this point, so ResetFallFrame puts back prevFallFrame.
        CombineSquareBlock();
        if (parachuteEffect != null)
        {
            Destroy(parachuteEffect);
            parachuteEffect = null;
        }
        // The slowing skill's timer does not outlive the app, so a restored slow ends here.
        ResetFallFrame();

        guide.OnGuideImage();

        // Steps the guide one column at a time toward the waiting piece's centre until their x
        // positions are equal.
        do
        {
            if (fallBlock.GetWaitCenterPosition().x > guide.GetPosition().x)
            {
                guide.MovePosition(Guide.Direction.Right);
            }
            else if (fallBlock.GetWaitCenterPosition().x < guide.GetPosition().x)
            {
                guide.MovePosition(Guide.Direction.Left);
            }
        } while (fallBlock.GetWaitCenterPosition().x != guide.GetPosition().x);
        
        // Finishes the restore with the end-of-wave steps: scoring the restored count, rebuilding
        // squares and removing stray pooled blocks.
        RecieveTimeLineEnd();
    }
}
