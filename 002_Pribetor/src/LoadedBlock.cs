/*
 * Holds the playfield as a Width-by-Height grid of Block references indexed [x, y], with y = 0 as
 * the bottom row, and applies the board rules to it. Callers place, drop and remove blocks through
 * it. They ask whether a 2x2 group of one type forms a square, then mark that square Selected.
 * Each new square goes into a list kept index-parallel with a list of effect GameObjects, and
 * later passes update, break or discard those pairs by index. Chain handling floods outward
 * through same-type neighbours using a per-block check status that UnCheckConnect clears
 * afterwards. The class also reshuffles or recolours blocks, reapplies skins, and saves and
 * restores the grid as JSON for resuming a game.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ブロックを読み込む
/// </summary>
public class LoadedBlock {
  /// <summary>
  /// Indexed column then row; row 0 is the floor, since IsUnderBlock treats y - 1 &lt; 0 as
  /// supported.
  /// </summary>
  private Block[,] loadedBlock;

  private int width;
  private int height;

  /// <summary>
  /// Rebuilt by every Serialize and Deserialize call, so it only reflects the most recent one.
  /// </summary>
  [SerializeField]
  private ResumeData resumeData = null;

  /// <summary>
  /// Entry i belongs with the effect object at index i in conformBlockList, so every add and remove
  /// must touch both lists together.
  /// </summary>
  private List<SquareBlock> conformSquareList = new List<SquareBlock>();
  private List<GameObject> conformBlockList = new List<GameObject>();

  /// <summary>
  /// x becomes the column count (Width) and y the row count (Height); every cell starts null.
  /// </summary>
  public LoadedBlock(int x, int y) {
    loadedBlock = new Block[x, y];

    Width = x;
    Height = y;
  }

  #region 各ブロック処理

  /// <summary>
  /// ブロックを取得するための列挙子
  /// </summary>
  public IEnumerable<Block> enumerable {
    // Enumerates every cell, empty ones as null, with the row index changing fastest: (0,0),
    // (0,1), ... then (1,0).
    get { return loadedBlock.Cast<Block>(); }
  }

  public int Width {
    get { return width; }
    private set { width = value; }
  }

  public int Height {
    get { return height; }
    private set { height = value; }
  }

  public Block this[int x, int y] {
    get { return loadedBlock[x, y]; }
  }

  /// <summary>
  /// ブロックを陣地にセットする
  /// </summary>
  public void SetBlock(Block block, int x, int y) {
    // When the cell holds a Selected block, the incoming block's GameObject is destroyed and the
    // grid is untouched. Otherwise the incoming block replaces whatever the cell referenced and is
    // given its new coordinates.
    if (IsBlock(x, y)) {
      if (loadedBlock[x, y].EqualBlockStatus(Block.Status.Selected)) {
        Object.Destroy(block.gameObject);
        return;
      }
    }

    loadedBlock[x, y] = block;
    block.SetPosition(x, y);
  }

  /// <summary>
  /// ブロックを削除する
  /// </summary>
  public void RemoveBlock(int x, int y) {
    loadedBlock[x, y] = null;
  }

  /// <summary>
  /// ブロックを落とす
  /// </summary>
  public void DropBlock(int x, int y, float yPosiotn) {
    // Only hands the target y position to the block in the cell; the grid entry itself does not
    // move, and the cell must not be empty.
    loadedBlock[x, y].SetFallInfo(yPosiotn);
  }

  /// <summary>
  /// ブロックがあるか
  /// </summary>
  public bool IsBlock(int x, int y) {
    if (loadedBlock[x, y] == null) {
      return false;
    }
    return true;
  }

  /// <summary>
  /// 指定ブロックのしたにブロックがあるか
  /// </summary>
  public bool IsUnderBlock(Block block) {
    // These neighbour checks answer whether a side is blocked: a null block, the grid edge or an
    // occupied neighbour all give true, so a block on row 0 is always supported.
    if (block == null) {
      return true;
    }

    if (block.y - 1 < 0) {
      return true;
    }

    if (loadedBlock[block.x, block.y - 1] != null) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// 指定ブロックの右にブロックがあるか
  /// </summary>
  public bool IsRightBlock(Block block) {
    if (block == null) {
      return true;
    }

    // Example with Width 6: a block at x = 5 gives x + 1 = 6, past the last column, so it counts
    // as blocked on the right.
    if ((block.x + 1) >= Width) {
      return true;
    }

    if (loadedBlock[block.x + 1, block.y] != null) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// 指定ブロックの左にブロックがあるか
  /// </summary>
  public bool IsLeftBlock(Block block) {
    if (block == null) {
      return true;
    }

    if ((block.x - 1) < 0) {
      return true;
    }

    if (loadedBlock[block.x - 1, block.y] != null) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// 指定列に何個ブロックがあるか
  /// </summary>
  public int EmptySpaceY(int x, int y = -1) {
    // Returns the lowest empty row in column x among rows 0..y. A y of 0 or below, including the
    // default -1, gives 0, and a fully filled range gives y. Example: rows 0 and 1 filled, row 2
    // empty, y = 5 gives 2.
    if (y <= 0) {
      return 0;
    }

    for (int i = 0; i <= y; i++) {
      if (loadedBlock[x, i] == null) {
        return i;
      }
    }

    return y;
  }
  #endregion

  #region スクエアブロック処理

  /// <summary>
  /// スクエアブロックかどうかを調べる
  /// </summary>
  public bool IsSquareBlock(int x, int y) {
    // (x, y) is the top-right corner of the candidate square; its left, lower-left and lower
    // neighbours must all hold same-type blocks that are neither breaking nor moving. x and y must
    // already be inside the grid, because IsBlock indexes the array before the range check below.
    if (!IsBlock(x, y)) {
      return false;
    }

    if (this[x, y].EqualBlockStatus(Block.Status.Move)) {
      return false;
    }

    // Rejects a corner in the first column or bottom row, where the 2x2 group would leave the
    // grid.
    if ((x - 1) < 0 || y >= Height || y <= 0) {
      return false;
    }

    if (!IsSameTypeBlock(x - 1, y, this[x, y].blockType)) {
      return false;
    }

    if (!IsSameTypeBlock(x - 1, y - 1, this[x, y].blockType)) {
      return false;
    }

    if (!IsSameTypeBlock(x, y - 1, this[x, y].blockType)) {
      return false;
    }

    return true;
  }

  /// <summary>
  /// リストの中にあるスクエアブロックを更新をする
  /// </summary>
  public void ResetSquareBySquareList() {
    // Runs backwards so RemoveAt does not shift entries still to be visited. A square that no
    // longer holds loses its effect object, and its remaining blocks return to Normal with their
    // sprites redrawn.
    for (int i = conformSquareList.Count - 1; i >= 0; i--) {
      if (!conformSquareList[i].IsSquare()) {
        Object.Destroy(conformBlockList[i]);
        conformBlockList.RemoveAt(i);

        ResetSquare(conformSquareList[i]);
        conformSquareList.RemoveAt(i);
      }
    }
  }

  #region Private

  /// <summary>
  /// 指定スクエアブロックのステータスをもとに戻す
  /// </summary>
  private void ResetSquare(SquareBlock square) {
    // Null members are skipped so the rest of the square is still reset.
    for (int i = 0; i < square.Count; i++) {
      if (square[i] != null) {
        ResetBlockStatus(square[i].x, square[i].y);
        ChangeBlockImage(square[i].x, square[i].y);
      }
    }
  }

  /// <summary>
  /// 指定ブロックと同じかどうか
  /// </summary>
  private bool IsSameTypeBlock(int x, int y, Block.Type blockType) {
    if (!IsBlock(x, y)) {
      return false;
    }

    if (!this[x, y].HasBlockType(blockType)) {
      return false;
    }

    // Breaking or moving blocks never match, even when their type does.
    if (this[x, y].EqualBlockStatus(Block.Status.Break) || this[x, y].EqualBlockStatus(Block.Status.Move)) {
      return false;
    }

    return true;
  }

  /// <summary>
  /// リストに入っているスクエアブロックがどうか
  /// </summary>
  private bool IsSameSquare(SquareBlock square) {
    for (int i = 0; i < conformSquareList.Count; i++) {
      if (conformSquareList[i].IsSameSquare(square)) {
        return true;
      }
    }
    return false;
  }
  #endregion

  #endregion

  #region ブロックステータス変更処理

  /// <summary>
  /// 指定ブロック周囲のブロックステータスをスクエアにする
  /// </summary>
  public void ChangeSquareBlock(int x, int y) {
    // Expects (x, y) to have just passed IsSquareBlock, since the four cells are used without null
    // checks. Statuses become Selected even for an already listed square; only the list entry,
    // effects and sound are limited to new squares.
    ChangeSquareBlockStatus(x, y);
    SetSquareBlockList(x, y);
  }

  /// <summary>
  /// 指定ブロック周囲のブロックステータスをスクエアにする
  /// </summary>
  private void ChangeSquareBlockStatus(int x, int y) {
    this[x, y].ChangeBlockStatus(Block.Status.Selected);
    this[x - 1, y].ChangeBlockStatus(Block.Status.Selected);
    this[x - 1, y - 1].ChangeBlockStatus(Block.Status.Selected);
    this[x, y - 1].ChangeBlockStatus(Block.Status.Selected);
  }

  /// <summary>
  /// リストに入っているのがスクエアブロックかどうかを変更する
  /// </summary>
  private void SetSquareBlockList(int x, int y) {
    SquareBlock square = new SquareBlock();

    // Slot order: 0 lower-right, 1 lower-left, 2 upper-right, 3 upper-left.
    square[0] = this[x, y - 1];
    square[1] = this[x - 1, y - 1];
    square[2] = this[x, y];
    square[3] = this[x - 1, y];

    if (!IsSameSquare(square)) {
      conformSquareList.Add(square);
      // The effect object is added at the same index as its square, keeping the two lists aligned.
      conformBlockList.Add(EffectManager.PlayConformEffect(square.GetLoadedCenterPosition(), this[x, y].BlockColorSprite));
      EffectManager.PlayBlockConnectEffect(square.GetLoadedCenterPosition());
      PlaySoundManager.PlayInGameSe(SeType.eInGameId.dec, Beat.Type.Beat8);
    }
  }

  /// <summary>
  /// ブロックのステータスを壊れるにする
  /// </summary>
  public void ChangeBreakStatus(int x, int y) {
    this[x, y].ChangeBlockStatus(Block.Status.Break);
  }

  /// <summary>
  /// ブロックのステータスをノーマルにする
  /// </summary>
  public void ResetBlockStatus(int x, int y) {
    if (!IsBlock(x, y)) {
      return;
    }
    this[x, y].ChangeBlockStatus(Block.Status.Normal);
  }
  #endregion

  #region ブロック画像変更処理

  /// <summary>
  /// 指定ブロックの画像をステータス通りにする
  /// </summary>
  public void ChangeBlockImage(int x, int y) {
    if (!IsBlock(x, y)) {
      return;
    }

    this[x, y].ChangeBlockSprite();
  }

  /// <summary>
  /// 指定ブロックを壊す
  /// </summary>
  public void DestroyBlock(int x, int y) {
    // The block's own DestroyBlock runs first, because RemoveBlock drops the only grid reference
    // to it.
    this[x, y].DestroyBlock();
    RemoveBlock(x, y);
  }

  /// <summary>
  /// スクエアブロックの壊す
  /// </summary>
  public void BreakSquare() {
    // Only intact squares whose blocks are all in Break status are removed, each with a break
    // effect at its centre; iterating from the end keeps the paired indices valid during removal.
    for (int i = conformSquareList.Count - 1; i >= 0; i--) {
      if (conformSquareList[i].IsSquare() && conformSquareList[i].IsAllSameBlockStatus(Block.Status.Break)) {
        EffectManager.PlayBreakEffect(conformSquareList[i].GetLoadedCenterPosition());
        conformSquareList.RemoveAt(i);

        Object.Destroy(conformBlockList[i]);
        conformBlockList.RemoveAt(i);
      }
    }
  }

  /// <summary>
  /// 壊れるスクエアブロックの数を返す
  /// </summary>
  public int GetBreakSquareNum() {
    int count = 0;
    for (int i = conformSquareList.Count - 1; i >= 0; i--) {
      // Unlike BreakSquare, this counts squares whose blocks are all Break without checking that
      // the square is still intact.
      if (conformSquareList[i].IsAllSameBlockStatus(Block.Status.Break)) {
        count++;
      }
    }
    return count;
  }
  #endregion

  #region ブロックステータス状態確認処理

  /// <summary>
  /// 指定ブロックが指定ステータスかどうか
  /// </summary>
  public bool IsBlockByStatus(int x, int y, Block.Status status) {
    if (!IsBlock(x, y)) {
      return false;
    }
    return this[x, y].EqualBlockStatus(status);
  }

  /// <summary>
  /// 移動中のブロックかどうかを確認する
  /// </summary>
  public bool IsMoveBlock(int x, int y) {
    // An empty cell is reported as not moving rather than failing.
    if (this[x, y] == null) {
      return false;
    }
    if (this[x, y].EqualBlockStatus(Block.Status.Move)) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// 範囲内にブロックがいるかどうか
  /// </summary>
  public bool IsBlockInGrid() {
    // True on the first block that is not moving, so a grid holding only moving blocks counts as
    // empty.
    for (int x = 0; x < Width; x++) {
      for (int y = 0; y < height; y++) {
        if (IsBlock(x, y)) {
          if (!this[x, y].EqualBlockStatus(Block.Status.Move)) {
            return true;
          }
        }
      }
    }
    return false;
  }

  /// <summary>
  /// 範囲内にブロックが一つだけかどうか
  /// 例 : NomalA のブロックのみの場合、他に(NomalB以外)他のブロックがあると false を返す
  /// </summary>
  public bool IsSingleBlockInGrid() {
    // An empty grid, or one with only moving blocks, yields true, because IsOnlyBlockType starts
    // from true and nothing clears it.
    bool isSingleByType = false;
    // NomalAのみ
    if (IsOnlyBlockType(Block.Type.NormalA)) {
      isSingleByType = true;
    }
    // NomalBのみ
    else if (IsOnlyBlockType(Block.Type.NormalB)) {
      isSingleByType = true;
    }

    return isSingleByType;
  }

  #region Private

  /// <summary>
  /// 指定したタイプのブロックしかないかどうか
  /// 他(指定タイプ以外)のブロックごあると false を返す
  /// </summary>
  private bool IsOnlyBlockType(Block.Type type) {
    bool isSingle = true;

    for (int x = 0; x < Width; x++) {
      for (int y = 0; y < height; y++) {
        if (IsBlock(x, y)) {
          if (!this[x, y].EqualBlockStatus(Block.Status.Move)) {
            if (!this[x, y].HasBlockType(type)) {
              // The scan does not stop early; any non-moving block lacking the requested type
              // clears the flag.
              isSingle = false;
            }
          }
        }
      }
    }

    return isSingle;
  }
  #endregion
  #endregion

  #region ブロック機能処理

  /// <summary>
  /// 指定ブロックをアニメーション再生する
  /// </summary>
  public void PlayAnimation(int x, int y, bool isEven) {
    this[x, y].StartAnimation(isEven);
  }
  #endregion

  #region スキン適用処理

  /// <summary>
  /// スキンを適用する
  /// </summary>
  public void SetSkinData() {
    for (int x = 0; x < Width; x++) {
      for (int y = 0; y < Height; y++) {
        if (IsBlock(x, y)) {
          this[x, y].SetBlockSprite(SingletonMonoBehaviour<GameSkinManager>.Instance.BlockASpriteList,
                                    SingletonMonoBehaviour<GameSkinManager>.Instance.BlockBSpriteList,
                                    SingletonMonoBehaviour<GameSkinManager>.Instance.BlockColorSpriteList);
        }
      }
    }

    for (int i = 0; i < conformBlockList.Count; i++) {
      if (conformBlockList[i] != null) {
        Block.Type type = conformSquareList[i].GetSquareBlockType();
        // The sprite index is the type's integer value minus one; a square type with value 2 takes
        // BlockColorSpriteList[1].
        conformBlockList[i].GetComponent<Image>().sprite = SingletonMonoBehaviour<GameSkinManager>.Instance.BlockColorSpriteList[(int)type - 1];
      }
    }
  }

  #endregion

  #region 連鎖ブロック処理

  /// <summary>
  /// 連鎖ブロックを繋ぐ
  /// </summary>
  public void ConformChain(int x, int y) {
    // A chain block floods through connected same-type blocks and becomes ChainCombine itself.
    // Another block floods only if a same-type neighbour below, right or left, not above, already
    // carries Chain or ChainCombine. Check marks left by the flood are then cleared so the next
    // call starts fresh.
    if (this[x, y].IsChain) {
      ConnectChain(x, y);
      this[x, y].ChangeSpecialBlockType(Block.SpecialType.ChainCombine);
    }
    else if (IsChainCombine(x, y)) {
      ConnectChain(x, y);
    }
    UnCheckConnect();
  }

  #region Private

  /// <summary>
  /// 連鎖ブロックを繋げることが出来るかどうか
  /// </summary>
  private bool IsChainCombine(int x, int y) {
    // isChain is false here, so the neighbour must carry Chain or ChainCombine, not merely share
    // the type.
    if ((y - 1) >= 0) {
      if (IsConnectChain(x, y - 1, this[x, y].blockType, false)) {
        return true;
      }
    }

    if ((x + 1) < Width) {
      if (IsConnectChain(x + 1, y, this[x, y].blockType, false)) {
        return true;
      }
    }

    if ((x - 1) >= 0) {
      if (IsConnectChain(x - 1, y, this[x, y].blockType, false)) {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// 連鎖ブロックを繋げる
  /// </summary>
  private void ConnectChain(int x, int y) {
    // Depth-first flood fill. Marking this block ConnectChecked before visiting neighbours stops
    // the recursion from coming back to it. Each qualifying neighbour becomes Selected and
    // ChainCombine and is explored in turn; this block is marked the same way only if at least one
    // neighbour joined.
    if (this[x, y].EqualBlockStatus(Block.Status.Break)) {
      return;
    }

    Block.Type blockType = this[x, y].blockType;
    this[x, y].ChangeCheckStatus(Block.CheckStatus.ConnectChecked);
    bool isConnect = false;

    if ((y + 1) < Height) {
      if (IsConnectChain(x, y + 1, blockType)) {
        this[x, y + 1].ChangeBlockStatus(Block.Status.Selected);
        this[x, y + 1].ChangeSpecialBlockType(Block.SpecialType.ChainCombine);
        isConnect = true;
        ConnectChain(x, y + 1);
      }
    }

    if ((y - 1) >= 0) {
      if (IsConnectChain(x, y - 1, blockType)) {
        this[x, y - 1].ChangeBlockStatus(Block.Status.Selected);
        this[x, y - 1].ChangeSpecialBlockType(Block.SpecialType.ChainCombine);
        isConnect = true;
        ConnectChain(x, y - 1);
      }
    }

    if ((x - 1) >= 0) {
      if (IsConnectChain(x - 1, y, blockType)) {
        this[x - 1, y].ChangeBlockStatus(Block.Status.Selected);
        this[x - 1, y].ChangeSpecialBlockType(Block.SpecialType.ChainCombine);
        isConnect = true;
        ConnectChain(x - 1, y);
      }
    }

    if ((x + 1) < Width) {
      if (IsConnectChain(x + 1, y, blockType)) {
        this[x + 1, y].ChangeBlockStatus(Block.Status.Selected);
        this[x + 1, y].ChangeSpecialBlockType(Block.SpecialType.ChainCombine);
        isConnect = true;
        ConnectChain(x + 1, y);
      }
    }

    if (isConnect) {
      this[x, y].ChangeBlockStatus(Block.Status.Selected);
      this[x, y].ChangeSpecialBlockType(Block.SpecialType.ChainCombine);
    }
  }

  /// <summary>
  /// 連鎖はできるかどうか
  /// </summary>
  private bool IsConnectChain(int x, int y, Block.Type type, bool isChain = true) {
    if (!IsBlock(x, y)) {
      return false;
    }

    if (this[x, y].EqualCheckStatus(Block.CheckStatus.ConnectChecked) || this[x, y].EqualBlockStatus(Block.Status.Break) ||
        this[x, y].EqualBlockStatus(Block.Status.Move) || this[x, y].EqualBlockStatus(Block.Status.Fall) || !this[x, y].HasBlockType(type)) {
      return false;
    }

    // With isChain at its default of true this test is skipped, so during a flood any same-type
    // block joins.
    if (!isChain && !this[x, y].HasBlockSpecialType(Block.SpecialType.Chain) && !this[x, y].HasBlockSpecialType(Block.SpecialType.ChainCombine)) {
      return false;
    }

    return true;
  }

  /// <summary>
  /// チェック状態を解除する
  /// </summary>
  public void UnCheckConnect() {
    // Must follow every flood; blocks still marked ConnectChecked would be refused by
    // IsConnectChain on the next pass.
    for (int x = 0; x < Width; x++) {
      for (int y = 0; y < Height; y++) {
        UnCheckConnect(x, y);
      }
    }
  }

  /// <summary>
  /// 指定ブロックのチェック状態を解除する
  /// </summary>
  public void UnCheckConnect(int x, int y) {
    if (IsBlock(x, y)) {
      this[x, y].ChangeCheckStatus(Block.CheckStatus.None);
    }
  }
  #endregion
  #endregion

  #region シャッフル処理

  /// <summary>
  /// 配置ブロックシャッフル処理
  /// </summary>
  public void Shuffle(Block.Type type) {
    for (int x = 0; x < Width; x++) {
      for (int y = 0; y < Height; y++) {
        // Breaking blocks keep their type and specials; every other block loses Chain and
        // ChainCombine before being re-typed.
        if (IsBlock(x, y) && !this[x, y].EqualBlockStatus(Block.Status.Break)) {
          this[x, y].RemoveSpecialBlockType(Block.SpecialType.Chain);
          this[x, y].RemoveSpecialBlockType(Block.SpecialType.ChainCombine);
          this[x, y].SetShuffleSprite();
          ShuffleSelect(x, y, type);
        }
      }
    }
  }

  /// <summary>
  /// ランダムでタイプを決める
  /// </summary>
  private void ShuffleSelect(int x, int y, Block.Type type) {
    this[x, y].ResetType();

    // Random.Range with int bounds excludes the upper bound, so random is 0 to 99 and the given
    // type wins on 70 of those 100 values; the rest pick NormalB when the given type is NormalA,
    // otherwise NormalA.
    int random = Random.Range(0, 100);
    if (random < 70) {
      this[x, y].AddBlockType(type);
    }
    else {
      if (type == Block.Type.NormalA) {
        this[x, y].AddBlockType(Block.Type.NormalB);
      }
      else {
        this[x, y].AddBlockType(Block.Type.NormalA);
      }
    }

    // Re-typed blocks also return to Normal status, dropping any Selected state from an earlier
    // square.
    this[x, y].ChangeBlockStatus(Block.Status.Normal);
    this[x, y].ResetBlockSprite();
  }
  #endregion

  #region スクエアブロック演出適用処理

  /// <summary>
  /// スクエアブロックの演出を調整する
  /// </summary>
  public void AdjustSquareEffect() {
    // Moves each intact square's effect object to the square's current centre; effects of squares
    // no longer intact stay put.
    for (int i = 0; i < conformSquareList.Count; i++) {

      RectTransform rectTransform = conformBlockList[i].GetComponent<RectTransform>();
      if (conformSquareList[i].IsSquare()) {
        rectTransform.anchoredPosition3D = conformSquareList[i].GetLoadedCenterPosition();
      }
    }
  }

  /// <summary>
  /// スクエアブロックの演出を削除する
  /// </summary>
  public void RemoveSquareEffect() {
    for (int i = 0; i < conformBlockList.Count; i++) {
      if (conformSquareList[i] == null) {
        Object.Destroy(conformBlockList[i]);
        conformBlockList.RemoveAt(i);
      }
    }
  }
  #endregion

  #region 単色系

  /// <summary>
  /// 単色ブロック
  /// </summary>
  public void TestSingleColor(Block.Type type) {
    // Forces every block to the given type and redraws it; status and special types are left as
    // they were.
    for (int x = 0; x < width; x++) {
      for (int y = 0; y < height; y++) {
        if (IsBlock(x, y)) {
          this[x, y].ResetType();
          this[x, y].AddBlockType(type);
          this[x, y].ResetBlockSprite();
          this[x, y].ChangeBlockSprite();
        }
      }
    }
  }
  #endregion

  #region その他処理

  /// <summary>
  /// ゲーム中断終了データ
  /// </summary>
  [System.Serializable]
  public class ResumeData {
    public string[] loadedBlock = null;
  }

  /// <summary>
  /// ゲーム中断終了データを文字列にして返す、ブロックバージョン
  /// </summary>
  public string Serialize() {
    resumeData = new ResumeData();
    resumeData.loadedBlock = new string[Width * Height];
    for (int x = 0; x < Width; x++) {
      for (int y = 0; y < Height; y++) {
        // Flattened column by column: i = x * Height + y, so with Height 8 the cell (2, 3) lands
        // at index 19. Empty cells keep the array's default entry.
        int i = (x * Height) + y;
        if (loadedBlock[x, y] != null) {
          resumeData.loadedBlock[i] = loadedBlock[x, y].Serialize();
        }
      }
    }

    return JsonUtility.ToJson(resumeData);
  }

  /// <summary>
  /// ゲーム中断終了データを文字列から変換する、ブロックバージョン
  /// </summary>
  public void Deserialize(string json) {
    resumeData = new ResumeData();
    resumeData.loadedBlock = new string[Width * Height];
    // The array is pre-sized before FromJsonOverwrite fills the object from the JSON; the null
    // check below stops the restore before any scene lookups.
    JsonUtility.FromJsonOverwrite(json, resumeData);

    if (resumeData.loadedBlock == null) {
      return;
    }

    GameObject blockPrefab = Resources.Load<GameObject>("Game/Prefabs/Block/Blocks");
    // GameObject.Find returns null when no such object exists, so a missing "PlayerBlock" or
    // "Grid" makes these lines throw.
    Transform playerBlock = GameObject.Find("PlayerBlock").transform;

    var grid = GameObject.Find("Grid").GetComponent<Grid>();
    // A scratch block used only to read each saved entry's status before choosing a real block; it
    // is destroyed after the loop.
    var loadBlock = Object.Instantiate(blockPrefab).GetComponent<Block>();

    for (int x = 0; x < Width; x++) {
      for (int y = 0; y < Height; y++) {
        int i = (x * Height) + y;

        // Cells whose entry is the empty string, and cells whose saved block was moving, keep
        // whatever they currently hold.
        if (resumeData.loadedBlock[i] == string.Empty) {
          continue;
        }

        loadBlock.Deserialize(resumeData.loadedBlock[i]);

        if (loadBlock.EqualBlockStatus(Block.Status.Move)) {
          continue;
        }

        GameObject gameObject;
        // The block already in the cell is reused; otherwise one is taken from BlockPool.
        if (loadedBlock[x, y] != null) {
          gameObject = loadedBlock[x, y].gameObject;
        }
        else {
          gameObject = BlockPool.GetBlockObject();
        }

        loadedBlock[x, y] = gameObject.GetComponent<Block>();
        loadedBlock[x, y].Deserialize(resumeData.loadedBlock[i]);

        gameObject.transform.SetParent(playerBlock);
        var rect = gameObject.GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
        rect.localScale = new Vector3(1f, 1f, 1f);
        rect.localPosition = Vector3.zero;
        rect.sizeDelta = new Vector2(grid.unitSize, grid.unitSize);
        // Placement uses the coordinates restored into the block, not the loop indices, and the
        // rect is sized to one grid unit.
        rect.anchoredPosition = grid.GetGrid(loadedBlock[x, y].x, loadedBlock[x, y].y).anchoredPosition;

        loadedBlock[x, y].SetBlockSprite(SingletonMonoBehaviour<GameSkinManager>.Instance.BlockASpriteList,
                                         SingletonMonoBehaviour<GameSkinManager>.Instance.BlockBSpriteList,
                                         SingletonMonoBehaviour<GameSkinManager>.Instance.BlockColorSpriteList);

        loadedBlock[x, y].StartAnimation();
      }
    }

    Object.Destroy(loadBlock.gameObject);
  }
  #endregion
}
