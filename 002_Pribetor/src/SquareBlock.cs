/*
 * Groups four Block components into a 2×2 square and ties each array slot to a corner: slot 0 sits
 * at (+half, −half) from the square's centre, slot 1 at (−half, −half), slot 2 at (+half, +half)
 * and slot 3 at (−half, +half), in anchored UI units. Position helpers convert between that centre
 * and block 0's anchored position, using block 0's width as the cell size. Rotation first moves
 * every block one grid cell and then reorders the array so that slots still match corners. Status
 * checks, skin setup and JSON save and restore all go through the same four slots. Restore
 * rebuilds the blocks from the pool under the scene's PlayerBlock and Grid objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class SquareBlock {
    public enum PosType { North, South, Est, Wet }
    /// <summary>シリアライズ用データクラス</summary>
    [System.Serializable]
    public class ResumeData {
        /// <summary>
        /// Holds one serialized string per block slot, in slot order; JsonUtility writes this array
        /// as the saved form of the square.
        /// </summary>
        public string[] blocks = new string[4];
    }
    
    /// <summary>シリアライズ用データクラス</summary>
    [SerializeField]
    private ResumeData resumeData;
    
    /// <summary>ブロック配列</summary>
    [SerializeField]
    private Block[] blocks = new Block[4];
    
    /// <summary> 1レイヤーのブロック総計 </summary>
    public IEnumerable<Block> enumerable { get { return blocks; } }
    
    /// <summary>インデックサのプロパティ</summary>
    /// <value>ブロック番号</value>
    public Block this[int id] {
        set { blocks[id] = value; }
        get { return blocks[id]; }
    }
    
    /// <summary>ブロックの数</summary>
    /// <value> ブロックの数 </value>
    public int Count { get { return blocks.Length; } }
    
    /// <summary>レクトトランスフォームの取得関数</summary>
    /// <param name="id">ブロック番号</param>
    /// <returns>レクトトランスフォーム</returns>
    public RectTransform GetRectTransform(int id) {
        return blocks[id].GetComponent<RectTransform>();
    }

    /// <summary>四角形ブロック位置の取得関数</summary>
    /// <returns> 四角形ブロック位置 </returns>
    public Vector3 GetWaitCenterPosition()
    {
        // Block 0 sits half a cell right and half a cell down from the centre, so the centre is
        // its position shifted by (−half, +half); with a width of 100 and block 0 at (250, 50)
        // this gives (200, 100).
        RectTransform blockRectTransoform = blocks[0].GetComponent<RectTransform>();
        float blockHalfSize = blockRectTransoform.sizeDelta.x / 2;
        Vector3 blockPosition = blockRectTransoform.anchoredPosition3D;
        
        return new Vector3(blockPosition.x - blockHalfSize, blockPosition.y + blockHalfSize, blockPosition.z);
    }
    
    /// <summary>四角形ブロック位置の取得関数</summary>
    /// <returns> 四角形ブロック位置 </returns>
    public Vector3 GetLoadedCenterPosition() {
        RectTransform blockRectTransoform = blocks[0].GetComponent<RectTransform>();
        float blockHalfSize = blockRectTransoform.sizeDelta.x / 2;
        Vector3 blockPosition = blockRectTransoform.anchoredPosition3D;

        // Uses block 0's nextYPosition as the y to land on; a value of 0 is treated as unset and
        // falls back to block 0's current y.
        float yPosition = blocks[0].nextYPosition + blockHalfSize;
        if (blocks[0].nextYPosition == 0) {
            yPosition = blockPosition.y + blockHalfSize;
        }
        
        return new Vector3(blockPosition.x - blockHalfSize, yPosition, blockPosition.z);
    }
    
    /// <summary>四角形ブロック位置の設定関数</summary>
    /// <param name="centerPosition">四角形ブロックの中心位置</param>
    public void SetSquarePosition(Vector3 centerPosition) {
        // All four blocks are placed using block 0's width as the size of every cell.
        float blockHalfSize = blocks[0].GetComponent<RectTransform>().sizeDelta.x / 2;
        
        GetRectTransform(0).anchoredPosition3D
            = new Vector3(centerPosition.x + blockHalfSize, centerPosition.y - blockHalfSize, centerPosition.z);
        GetRectTransform(1).anchoredPosition3D
            = new Vector3(centerPosition.x - blockHalfSize, centerPosition.y - blockHalfSize, centerPosition.z);
        GetRectTransform(2).anchoredPosition3D
            = new Vector3(centerPosition.x + blockHalfSize, centerPosition.y + blockHalfSize, centerPosition.z);
        GetRectTransform(3).anchoredPosition3D
            = new Vector3(centerPosition.x - blockHalfSize, centerPosition.y + blockHalfSize, centerPosition.z);
    }
    
    /// <summary>回転関数</summary>
    public void Rotation() {
        // Only a square whose block 0 is in Move status rotates; the statuses of the other blocks
        // are not checked.
        if (!this[0].EqualBlockStatus(Block.Status.Move)) {
            return;
        }
        // ChangePosition must run before ChangeIndex, because its per-slot offsets refer to the
        // slots the blocks occupy before the reorder.
        ChangePosition();
        ChangeIndex();
    }
    
    /// <summary>ブロックの位置変更関数</summary>
    private void ChangePosition() {
        int changeX = 0;
        int changeY = 0;
        for (int id = 0; id < Count; id++) {
            // With blockControls set, slot 0 moves x−1, slot 1 y+1, slot 2 y−1 and slot 3 x+1, and
            // ChangeIndex then puts them in slots 1, 3, 0 and 2. Without it the cycle reverses:
            // slot 0 y+1 to slot 2, slot 1 x+1 to slot 0, slot 2 x−1 to slot 3, slot 3 y−1 to slot
            // 1.
            if (UserSettings.data.blockControls) {
                switch (id) {
                    case 0:
                        changeX = this[id].x - 1;
                        changeY = this[id].y;
                        break;
                    case 1:
                        changeX = this[id].x;
                        changeY = this[id].y + 1;
                        break;
                    case 2:
                        changeX = this[id].x;
                        changeY = this[id].y - 1;
                        break;
                    case 3:
                        changeX = this[id].x + 1;
                        changeY = this[id].y;
                        break;
                }
            } else {
                switch (id) {
                    case 0:
                        changeX = this[id].x;
                        changeY = this[id].y + 1;
                        break;
                    case 1:
                        changeX = this[id].x + 1;
                        changeY = this[id].y;
                        break;
                    case 2:
                        changeX = this[id].x - 1;
                        changeY = this[id].y;
                        break;
                    case 3:
                        changeX = this[id].x;
                        changeY = this[id].y - 1;
                        break;
                }
            }
            this[id].SetPosition(changeX, changeY);
        }
    }
    
    /// <summary>四角形ブロック位置の変更関数</summary>
    private void ChangeIndex() {
        // Rotates the four references around the same cycle ChangePosition used, holding block 0
        // as the temporary, so every slot again names the block now at that corner.
        if (UserSettings.data.blockControls) {
            Block  changeBlock = this[0];
            this[0] = this[2];
            this[2] = this[3];
            this[3] = this[1];
            this[1] = changeBlock;
        } else {
            Block  changeBlock = this[0];
            this[0] = this[1];
            this[1] = this[3];
            this[3] = this[2];
            this[2] = changeBlock;
        }
    }
    
    /// <summary>ブロックステータスの比較関数</summary>
    /// <param name="status">比較対象ステータス</param>
    /// <returns>全てのブロックが同じステータスならtrue，違うならfalse</returns>
    public bool IsAllSameBlockStatus(Block.Status status) {
        // Scans all four blocks without stopping early; any single mismatch makes the result
        // false.
        bool isAllCheck = true;
        for (int id = 0; id < Count; id++) {
            if (!this[id].EqualBlockStatus(status)) {
                isAllCheck = false;
            }
        }
        return isAllCheck;
    }
    
    /// <summary>四角形の子ブロックのステータスの判定関数</summary>
    /// <returns>ステータスが通常状態ならtrue，そうでなければfalse</returns>
    public bool IsNormalBlockStatus() {
        // Returns true as soon as any one block is Normal, not only when all four are.
        for (int id = 0; id < Count; id++) {
            if (this[id].EqualBlockStatus(Block.Status.Normal)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>四角形かどうかの判定関数</summary>
    /// <returns>ブロックが四角ならtrue，違うならfalse</returns>
    public bool IsSquare() {
        // Rejects the square if any slot is empty, Broken or Normal, or lies more than one cell
        // from block 0 on either axis; for example, block 0 at (3,5) accepts (4,6) but not (5,5).
        for (int id = 0; id < Count; id++) {
            if (this[id] == null) {
                return false;
            }
            if (this[id].EqualBlockStatus(Block.Status.Broken)) {
                return false;
            }
            if (this[id].EqualBlockStatus(Block.Status.Normal)) {
                return false;
            }
            int xDiff = Mathf.Abs(this[0].x - this[id].x);
            int yDiff = Mathf.Abs(this[0].y - this[id].y);
            if (xDiff > 1 || yDiff > 1) {
                return false;
            }
        }
        return true;
    }
    
    /// <summary>同じ四角形かどうかの判定関数</summary>
    /// <param name="square">四角形</param>
    /// <returns>一致している数が同じならtrue，違うならfalse</returns>
    public bool IsSameSquare(SquareBlock square) {
        // Counts reference matches over every pair of slots, so order does not matter: the same
        // four blocks in any arrangement give a count of 4 and pass.
        int sameMatchCount = 0;
        for (int id = 0; id < Count; id++) {
            for (int squareId = 0; squareId < square.Count; squareId++) {
                if (this[id] == square[squareId]) {
                    sameMatchCount++;
                }
            }
        }
        if (sameMatchCount >= Count) {
            return true;
        }
        return false;
    }
    
    /// <summary>スキンデータセット関数</summary>
    public void SetSkinData() {
        // Every block gets the same three sprite lists from the GameSkinManager singleton.
        for (int id = 0; id < Count; id++) {
            this[id].SetBlockSprite(
                GameSkinManager.Instance.BlockASpriteList,
                GameSkinManager.Instance.BlockBSpriteList,
                GameSkinManager.Instance.BlockColorSpriteList);
        }
    }

    /// <summary>ブロックスプライトリセット関数</summary>
    public void ResetBlockSprite() {
        for (int id = 0; id < Count; id++) {
            this[id].ResetBlockSprite();
        }
    }

    /// <summary>ブロックのタイプグスキンデータセット関数</summary>
    /// <param name="type">ブロックのタイプ</param>
    public void SetTypeAndSkinData(Block.Type type) {
        // Each block's type is cleared before the new type is added, then sprites are reapplied so
        // the look follows the new type.
        for (int id = 0; id < Count; id++) {
            this[id].ResetType();
            this[id].AddBlockType(type);
        }
        SetSkinData();
    }
    
    /// <summary>四角形ブロックのタイプグスキンデータ取得関数</summary>
    public Block.Type GetSquareBlockType() {
        // Reads only block 0, relying on all four blocks sharing one type, as SetTypeAndSkinData
        // sets them.
        return this[0].blockType;
    }

    /// <summary>シリアライズ関数</summary>
    /// <returns>シリアライズしたJSONの文字列</returns>
    public string Serialize() {
        // A new ResumeData is built on each call and kept in the field; all four slots must hold
        // blocks.
        resumeData = new ResumeData();
        for (int id = 0; id < 4; id++) {
            resumeData.blocks[id] = blocks[id].Serialize();
        }
        return JsonUtility.ToJson(resumeData);
    }
    
    /// <summary>デシリアライズ関数</summary>
    /// <param name="json">シリアライズJSONの文字列</param>
    public void Deserialize(string json) {
        resumeData = new ResumeData();
        JsonUtility.FromJsonOverwrite(json, resumeData);
        // Both objects are looked up by name in the scene on every call and must exist.
        Transform parent = GameObject.Find("PlayerBlock").transform;
        Grid grid = GameObject.Find("Grid").GetComponent<Grid>();
        for (int id = 0; id < 4; id++) {
            GameObject blockObject = BlockPool.GetBlockObject();
            blocks[id] = blockObject.GetComponent<Block>();
            // Block state is restored before positioning because the grid cell lookup below uses
            // the block's restored x and y.
            blocks[id].Deserialize(resumeData.blocks[id]);
            // Parenting comes first so that the scale, position and size set next are relative to
            // PlayerBlock.
            blockObject.transform.SetParent(parent);
            RectTransform rectTransform
                = blockObject.GetComponent<RectTransform>()
                ?? blockObject.AddComponent<RectTransform>();
            rectTransform.localScale = new Vector3(1f, 1f, 1f);
            // Zeroing the local position leaves z at 0, since anchoredPosition below sets only x
            // and y.
            rectTransform.localPosition = Vector3.zero;
            rectTransform.sizeDelta = new Vector2(grid.unitSize, grid.unitSize);
            rectTransform.anchoredPosition = grid.GetGrid(blocks[id].x, blocks[id].y).anchoredPosition;
            blocks[id].SetBlockSprite(
                GameSkinManager.Instance.BlockASpriteList,
                GameSkinManager.Instance.BlockBSpriteList,
                GameSkinManager.Instance.BlockColorSpriteList);
            blocks[id].StartAnimation();
        }
    }
}
