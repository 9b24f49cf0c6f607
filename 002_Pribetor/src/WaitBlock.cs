/*
 * Holds up to four upcoming SquareBlocks at half size in fixed slots, with new blocks entering at
 * the last slot. When OnMoveFlag is set, Update slides the first three blocks down into slots 0 to
 * 2, one block per frame. It then restores the front block to full size, hands it to PlayerBlock
 * as the falling block and drops it from the list. Serialize and Deserialize save and rebuild the
 * queue and move flag as JSON.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class WaitBlock : MonoBehaviour
{
    private const int WAIT_BLOCK_NUM = 4;

    [SerializeField] private List<SquareBlock> waitBlockList = new List<SquareBlock>();
    [SerializeField] private Vector3[] waitBlockPosition = new Vector3[WAIT_BLOCK_NUM];

    [SerializeField] private PlayerBlock playerBlock;
    [SerializeField] private bool moveFlag;

    private readonly float moveSpeed = 1000;

    public bool isFull
    {
        // Full means at least four blocks are waiting.
        get { return WAIT_BLOCK_NUM <= waitBlockList.Count; }
    }

    public IEnumerable<Block> enumerable
    {
        // Flattens every Block of every waiting SquareBlock into one sequence.
        get { return waitBlockList.SelectMany(x => x.enumerable); }
    }

    [System.Serializable]
    public class ResumeData
    {
        public List<string> waitBlockList = new List<string>();
        public bool moveFlag;
    }

    [SerializeField] private ResumeData resumeData = null;

    public void SetWaitBlock(SquareBlock squareBlock)
    {
        waitBlockList.Add(squareBlock);
        SetWaitBlockSize(squareBlock);
        // New blocks are appended and placed at the last slot. They reach lower slots only through
        // the next move.
        squareBlock.SetSquarePosition(waitBlockPosition[WAIT_BLOCK_NUM - 1]);
    }

    private void SetWaitBlockSize(SquareBlock squareBlock)
    {
        for (int i = 0; i < squareBlock.Count; i++)
        {
            var rect = squareBlock[i].GetComponent<RectTransform>();
            // Halving here and doubling in SetFallBlockSize cancel out. For example, 100x100
            // becomes 50x50 while waiting and 100x100 again when falling.
            rect.sizeDelta = new Vector2(rect.sizeDelta.x / 2, rect.sizeDelta.y / 2);
        }
    }

    public void OnMoveFlag()
    {
        moveFlag = true;
    }

    private void RemoveWaitBlock(int id)
    {
        waitBlockList.RemoveAt(id);
    }

    public void ChangeWaitBlock(int fromId, int toId)
    {
        // Swaps list entries only. Positions change on the next move, which realigns each block
        // with its index's slot.
        var swap = waitBlockList[toId];
        waitBlockList[toId] = waitBlockList[fromId];
        waitBlockList[fromId] = swap;
    }

    private void Update()
    {
        if (moveFlag)
        {
            // Called every frame while the flag is set. Sprites are reset each frame during the
            // move.
            MoveWaitBlock();
            ResetBlockSprite();
        }
    }

    private void MoveWaitBlock()
    {
        // Slots are checked in order, so a lower-index block finishes moving before the next one
        // starts. At least three blocks must be waiting, or the index checks throw.
        if (IsMoveToZero())
        {
            Move(0);
        }
        else if (IsMoveToOne())
        {
            Move(1);
        }
        else if(IsMoveToTwo())
        {
            Move(2);
        }
        else
        {
            // All three slots are filled, so the front block is handed off. The remaining blocks
            // shift down one index and will travel to their new slots on the next move.
            moveFlag = false;
            SetFallBlock();
            RemoveWaitBlock(0);
        }
    }

    private bool IsMoveToZero()
    {
        // Vector3 == compares approximately in Unity. The exact snap in Move makes this equality
        // hold once a block arrives.
        if (waitBlockList[0].GetWaitCenterPosition() == waitBlockPosition[0])
        {
            return false;
        }
        return true;
    }

    private bool IsMoveToOne()
    {
        if (waitBlockList[1].GetWaitCenterPosition() == waitBlockPosition[1])
        {
            return false;
        }
        return true;
    }

    private bool IsMoveToTwo()
    {
        if (waitBlockList[2].GetWaitCenterPosition() == waitBlockPosition[2])
        {
            return false;
        }
        return true;
    }

    private void Move(int waitNum)
    {
        var position = waitBlockList[waitNum].GetWaitCenterPosition();
        // x and z jump straight to the slot, and y falls by deltaTime times 1000. At 0.016 seconds
        // per frame, that is 16 units per frame.
        waitBlockList[waitNum]
            .SetSquarePosition(new Vector3(waitBlockPosition[waitNum].x, position.y - Time.deltaTime * moveSpeed, waitBlockPosition[waitNum].z));

        // Once the block reaches or passes the slot's height, it is snapped exactly onto the slot,
        // so it never overshoots.
        if (waitBlockList[waitNum].GetWaitCenterPosition().y <= waitBlockPosition[waitNum].y)
        {
            waitBlockList[waitNum].SetSquarePosition(waitBlockPosition[waitNum]);
        }
    }

    private void SetFallBlock()
    {
        SetFallBlockSize(waitBlockList[0]);
        // The front block is resized before the hand-off, so PlayerBlock receives it at full size.
        playerBlock.SetFallBlock(waitBlockList[0]);
    }

    private void SetFallBlockSize(SquareBlock squareBlock)
    {
        for (int i = 0; i < squareBlock.Count; i++)
        {
            var rect = squareBlock[i].GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.sizeDelta.x * 2, rect.sizeDelta.y * 2);
        }
    }

    public void SetSkinData()
    {
        for (int i = 0; i < waitBlockList.Count; i++)
        {
            waitBlockList[i].SetSkinData();
        }
    }

    private void ResetBlockSprite()
    {
        for (int i = 0; i < waitBlockList.Count; i++)
        {
            waitBlockList[i].ResetBlockSprite();
        }
    }

    public void SingleColor(Block.Type type)
    {
        for (int i = 0; i < waitBlockList.Count; i++)
        {
            waitBlockList[i].SetTypeAndSkinData(type);
        }
    }

    public string Serialize()
    {
        resumeData = new ResumeData();

        foreach(var squareBlock in waitBlockList)
        {
            resumeData.waitBlockList.Add(squareBlock.Serialize());
        }
        resumeData.moveFlag = moveFlag;

        return JsonUtility.ToJson(resumeData);
    }

    public void Deserialize(string json)
    {
        resumeData = new ResumeData();
        JsonUtility.FromJsonOverwrite(json, resumeData);

        // Three saved blocks fill slots 1 to 3, matching the layout right after a hand-off.
        // Otherwise filling starts at slot 0. Restored blocks are appended to whatever is already
        // in the list.
        int id = (resumeData.waitBlockList.Count == 3 ? 1 : 0);
        foreach(var squareString in resumeData.waitBlockList)
        {
            var squareBlock = new SquareBlock();
            squareBlock.Deserialize(squareString);
            waitBlockList.Add(squareBlock);
            SetWaitBlockSize(squareBlock);
            squareBlock.SetSquarePosition(waitBlockPosition[id]);
            id++;

            // Stops after slot 3, so saved entries beyond the last slot are skipped.
            if (WAIT_BLOCK_NUM <= id)
            {
                break;
            }
        }

        moveFlag = resumeData.moveFlag;
    }
}
