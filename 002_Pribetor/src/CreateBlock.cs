/*
 * Builds the four-block squares fed into the wait queue and decides which blocks carry special
 * types. Create takes an object from BlockPool, sizes it to the grid unit, and sets its type,
 * status, sprites and animation; the square builders call it four times. Initialize loads skin
 * data, queues a fixed starting pattern first and random squares after, then lets the queue move.
 * Skill requests set flags that the next random square consumes, and the flags are saved with the
 * queue as JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CreateBlock : MonoBehaviour {

	/// <summary>
	/// JSON shape for Serialize and Deserialize: the queue's own serialized string plus the two
	/// pending skill flags.
	/// </summary>
	[Serializable]
	public class ResumeData
	{
		public string waitBlock;
		public bool isChainFlag;
		public bool isShuffleFlag;
	}

	[SerializeField]
	private SquareBlock squareBlock;

	[SerializeField]
	private SkinMaster.Skin skinData;
	
	[SerializeField]
	private SkinDetailMaster.SkinDetail skinDetailData;

	[SerializeField]
	private Transform blockParent;

	[SerializeField]
	public WaitBlock waitBlock;

	[SerializeField]
	private Grid grid;

	private bool isChainFlag;
	private bool isShuffleFlag;

	[SerializeField]
	private ResumeData resumeData;

	[SerializeField]
	private int normalBlockTypeNum = 3;

	/// <summary>
	/// Starting patterns for the first square; only types 1 and 2 appear, and one pattern is picked
	/// and turned a random number of times.
	/// </summary>
	private List<int[]> firstBlockType = new List<int[]>()
	{
		new int[] { 2, 1, 1, 2 },
		new int[] { 1, 2, 2, 1 },
		new int[] { 1, 2, 2, 2 },
		new int[] { 1, 1, 2, 1 }
	};

	public void Initialize(int skinId)
	{
		SetSkin(skinId);
		StartCreateBlock();
		waitBlock.OnMoveFlag();
	}

	public Block Create(Block.Type blockType)
	{
		GameObject blockObject = BlockPool.GetBlockObject();
		blockObject.transform.SetParent(blockParent);
		RectTransform blockRt = blockObject.GetComponent<RectTransform>() ?? blockObject.AddComponent<RectTransform>();
		blockRt.localScale = new Vector3(1f, 1f, 1f);
		blockRt.localPosition = Vector3.zero;
		blockRt.sizeDelta = new Vector2(grid.unitSize, grid.unitSize);
		
		Block block = blockObject.GetComponent<Block>();

		block.AddBlockType(blockType);
		block.ChangeBlockStatus(Block.Status.Normal);
		block.SetBlockSprite(SingletonMonoBehaviour<GameSkinManager>.Instance.BlockASpriteList,
							 SingletonMonoBehaviour<GameSkinManager>.Instance.BlockBSpriteList,
							 SingletonMonoBehaviour<GameSkinManager>.Instance.BlockColorSpriteList);
		block.StartAnimation();

		return block;
	}

	public void CreateSpecial(Block block, Block.SpecialType special)
	{
		block.ChangeSpecialBlockType(special);
	}

	public void CreateWaitBlock(bool isStart = false)
	{
		// A full queue gets no new square, so StartCreateBlock may add fewer than four.
		if (waitBlock.isFull) { return; }
		if (isStart)
		{
			squareBlock = CreateFirstSquareBlock();
		}
		else
		{
			squareBlock = CreateSquareBlock();
		}
		
		waitBlock.SetWaitBlock(squareBlock);
		
		// The starting square skips OnMoveFlag here; Initialize calls it once after all starting
		// squares are queued.
		if(!isStart)
		{
			waitBlock.OnMoveFlag();
		}
	}

	private SquareBlock CreateFirstSquareBlock()
	{
		squareBlock = new SquareBlock();
		int[] blockTypes = RotateArray(firstBlockType[UnityEngine.Random.Range(0, firstBlockType.Count)], UnityEngine.Random.Range(0, 4));
		for (int i = 0; i < 4; i++)
		{
			Block.Type blockType = (Block.Type)blockTypes[i];
			squareBlock[i] = Create(blockType);
		}
		return squareBlock;
	}

	private int[] RotateArray(int[] arry , int count)
	{
		// A count of 0 returns the given array itself; four single turns bring the order back to
		// the start, so counts 0 to 3 cover every orientation.
		int[] temp = arry;
		for(int i = 0; i < count; i++)
		{
			temp = RotateArray(temp);
		}

		return temp;
	}

	private int[] RotateArray(int[] arry)
	{
		// New index 0 takes old 1, 1 takes 3, 2 takes 0 and 3 takes 2; for example {2,1,1,2}
		// becomes {1,2,2,1}.
		int[] temp = new int[4];
		temp[0] = arry[1];
		temp[1] = arry[3];
		temp[2] = arry[0];
		temp[3] = arry[2];
		return temp;
	}

	private SquareBlock CreateSquareBlock()
	{
		squareBlock = new SquareBlock();
		for (int i = 0; i < 4; i++)
		{
			// The integer Random.Range excludes its upper bound, so with the default of 3 only
			// types 1 and 2 are drawn.
			Block.Type blockType = (Block.Type)UnityEngine.Random.Range(1, normalBlockTypeNum);
			squareBlock[i] = Create(blockType);
		}

		// Once enough squares have fallen, one random block becomes special. Because rand runs
		// from 0 to 99, a ChainRate of 30 gives Chain 30 percent of the time and Shuffle
		// otherwise, and then the fall counter is reset.
		if(skinDetailData.SpecialTiming <= SingletonMonoBehaviour<OneGameInfo>.Instance.FallSquareNum)
		{
			int rand = UnityEngine.Random.Range(0, 100);
			int randIndex = UnityEngine.Random.Range(0, squareBlock.Count);
			if(skinDetailData.ChainRate > rand)
			{
				CreateSpecial(squareBlock[randIndex], Block.SpecialType.Chain);
			}
			else
			{
				CreateSpecial(squareBlock[randIndex], Block.SpecialType.Shuffle);
			}
			squareBlock[randIndex].ChangeBlockSprite();
			SingletonMonoBehaviour<OneGameInfo>.Instance.ResetFallSquareNum();
		}

		// A skill request is applied on top of the timed special and may land on the same block.
		// Chain comes first, so a pending Shuffle flag waits for a later square.
		if (isChainFlag)
		{
			int randIndex = UnityEngine.Random.Range(0, squareBlock.Count);
			CreateSpecial(squareBlock[randIndex], Block.SpecialType.Chain);
			squareBlock[randIndex].ChangeBlockSprite();
            isChainFlag = false;
        }
		else if(isShuffleFlag)
		{
			int randIndex = UnityEngine.Random.Range(0, squareBlock.Count);
			CreateSpecial(squareBlock[randIndex], Block.SpecialType.Shuffle);
			squareBlock[randIndex].ChangeBlockSprite();
            isShuffleFlag = false;
        }
		return squareBlock;
	}

	public void SkillCreateSpecial(Block.SpecialType sType)
	{
		switch (sType)
		{
			case Block.SpecialType.Chain:
				isChainFlag = true;
				break;
			case Block.SpecialType.Shuffle:
				isShuffleFlag = true;
				break;
		}
	}

	public void SkillSingleColor()
	{
		//通常ブロックは下がない
		Block.Type blockType = (Block.Type)UnityEngine.Random.Range(1, normalBlockTypeNum);
		waitBlock.SingleColor(blockType);
	}

	public void StartCreateBlock()
	{
        CreateWaitBlock(true);
        CreateWaitBlock();
		CreateWaitBlock();
		CreateWaitBlock();
	}

	public void SetSkin(int id)
	{
		skinData = SkinManager.GetSkin(id);
		skinDetailData = SkinManager.GetSkinDetailBySkinId(id);
		waitBlock.SetSkinData();
	}

	public string Serialize()
	{
		resumeData = new ResumeData();
		resumeData.waitBlock = waitBlock.Serialize();
		resumeData.isChainFlag = isChainFlag;
		resumeData.isShuffleFlag = isShuffleFlag;
		return JsonUtility.ToJson(resumeData);
	}

	public void Deserialize(string json)
	{
		resumeData = new ResumeData();
		JsonUtility.FromJsonOverwrite(json, resumeData);
		waitBlock.Deserialize(resumeData.waitBlock);
		isChainFlag = resumeData.isChainFlag;
		isShuffleFlag = resumeData.isShuffleFlag;
		// Reapplying the skin after the queue is restored refreshes the queue's skin data.
		SetSkin(SingletonMonoBehaviour<GameSkinManager>.Instance.CurrentSkinId);
	}

}
