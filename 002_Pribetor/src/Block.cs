/*
 * A Unity UI game piece that keeps its color type flags, special flags, status and check status,
 * along with its grid coordinates, and chooses what its Image shows from them. Type and
 * SpecialType are bit flags tested with masks, while Status and CheckStatus are single values set
 * by callers. Callers supply frame lists through SetBlockSprite, then change status and call
 * ChangeBlockSprite to refresh the image and special overlay. Update moves the block down each
 * frame once SetFallInfo has given it a target Y. Serialize and Deserialize round-trip the logical
 * state through JSON by way of ResumeData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Block : MonoBehaviour
{
    /// <summary>
    /// Plain snapshot used only as the JSON payload; because Deserialize overwrites a fresh
    /// instance, any key missing from the JSON keeps the default shown here.
    /// </summary>
    [System.Serializable]
    public class ResumeData
    {
        public bool isFall = false;
        public float nextYPosition = 0.0f;
        public Type blockType = Type.None;
        public SpecialType blockSpecialType = SpecialType.None;
        public Status blockStatus = Status.Normal;
        public CheckStatus checkStatus = CheckStatus.None;
        public int x = 0;
        public int y = 0;
        public float fallSpeed = 4000.0f;
    }

    /// <summary>
    /// ResetBlockSprite indexes blockColorsSprites by the numeric value minus one, so NormalA (1)
    /// uses index 0 and NormalB (2) uses index 1.
    /// </summary>
    [System.Flags]
    public enum Type
    {
        None        = 0,
        NormalA     = 1 << 0,
        NormalB     = 1 << 1
    }

    [System.Flags]
    public enum SpecialType
    {
        None        = 0,
        Chain       = 1 << 0,
        ChainCombine = 1 << 1,
        Hiderance   = 1 << 2,
        Shuffle     = 1 << 3
    }

    public enum Status
    {
        Normal,
        Move,
        Fall,
        Selected,
        Break,
        Broken
    }

    public enum CheckStatus
    {
        None,
        Checked,
        ConnectChecked
    }

    [SerializeField] private Image blockImg;
    [SerializeField] private Sprite blockSprite;
    [SerializeField] private Sprite blockColorSprite;
    [SerializeField] private Sprite breakSprite;
    [SerializeField] private SpecialBlock specialBlock;
    [SerializeField] private List<Sprite> blockSpriteA;
    [SerializeField] private List<Sprite> blockSpriteB;
    [SerializeField] private List<Sprite> blockColorsSprites;
    [SerializeField] private bool isFall;
    /// <summary>
    /// Anchored units per second; at 4000 and 60 frames per second a block drops about 66.7 units
    /// per frame.
    /// </summary>
    [SerializeField] private float fallSpeed = 4000.0f;

    public Type blockType = Type.None;
    public SpecialType blockSpecialType = SpecialType.None;
    public Status blockStatus = Status.Normal;
    public CheckStatus checkStatus = CheckStatus.None;
    public int x, y;

    public Sprite BlockColorSprite
    {
        get { return blockColorSprite; }
    }

    public float nextYPosition { get; private set; }
    public bool IsNormalAType
    {
        get
        {
            return 0 != (blockType & Type.NormalA);
        }
    }
    public bool IsNormalBType
    {
        get
        {
            return 0 != (blockType & Type.NormalB);
        }
    }

    public bool IsChain
    {
        get
        {
            return 0 != (blockSpecialType & SpecialType.Chain);
        }
    }

    public bool IsChainCombine
    {
        get
        {
            return 0 != (blockSpecialType & SpecialType.ChainCombine);
        }
    }

    public bool IsHiderance
    {
        get
        {
            return 0 != (blockSpecialType & SpecialType.Hiderance);
        }
    }

    public bool IsShuffle
    {
        get
        {
            return 0 != (blockSpecialType & SpecialType.Shuffle);
        }
    }

    /// <summary>
    /// Replaced by a new instance on every Serialize or Deserialize call.
    /// </summary>
    [SerializeField] private ResumeData resumeData = null;

    public void AddBlockType(Type type)
    {
        blockType |= type;
    }

    public void ResetType()
    {
        blockType = Type.None;
    }


    public void SetBlockSprite(List<Sprite> blockSpriteA, List<Sprite> blockSpriteB, List<Sprite> blockColorsSprites)
    {
        this.blockSpriteA = blockSpriteA;
        this.blockSpriteB = blockSpriteB;
        this.blockColorsSprites = blockColorsSprites;
        ResetBlockSprite();
    }

    public void StartAnimation()
    {
        // Sd quality skips frame animation entirely, leaving the current sprite in place.
        if(UserSettings.data.quality == UserSettings.eQuality.Sd)
        {
            return;
        }
        // Any block without the NormalA bit, including Type.None, animates with the B frames.
        if(HasBlockType(Type.NormalA))
        {
            StartCoroutine(IEStartAnimation(blockSpriteA));
        }
        else
        {
            StartCoroutine(IEStartAnimation(blockSpriteB));
        }
    }

    /// <summary>
    /// Passing true leaves NormalB blocks still and passing false leaves NormalA blocks still, so
    /// alternating calls can animate the two groups in turn.
    /// </summary>
    public void StartAnimation(bool isEven)
    {
        if(isEven && HasBlockType(Type.NormalB) ||
           !isEven && HasBlockType(Type.NormalA))
        {
            return;
        }
        StartAnimation();
    }

    /// <summary>
    /// Shows each frame for 0.04 seconds and quits as soon as the block is Selected or Break, so
    /// the sprite set by ChangeBlockSprite is not overwritten; a completed run ends back on the
    /// first frame.
    /// </summary>
    private IEnumerator IEStartAnimation(List<Sprite> sprites)
    {
        if (true == EqualBlockStatus(Status.Selected) ||
            true == EqualBlockStatus(Status.Break))
        { 
            yield break; 
        }
	    foreach (Sprite s in sprites) 
	    {
		    blockImg.sprite = s;
		    yield return new WaitForSeconds(0.04f);
            if (true == EqualBlockStatus(Status.Selected) ||
                true == EqualBlockStatus(Status.Break))
            {
                yield break;
            }
        } 

        blockImg.sprite = sprites[0];
    }

    public void StopAnimation()
    {
        StopCoroutine(IEStartAnimation(!IsNormalAType ? blockSpriteB : blockSpriteA));
    }

    /// <summary>
    /// Hands the object back to BlockPool, clears status, type, special flags and overlay, then
    /// parks it off-screen at (1000, 1000).
    /// </summary>
    public void DestroyBlock()
    {
        BlockPool.SetBlockPool(this.gameObject);
        ChangeBlockStatus(Status.Broken);
        ResetType();
        ChangeSpecialBlockType(SpecialType.None);
        ResetSpecialImg();
        RectTransform rt = GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(1000.0f, 1000.0f);
    }

    /// <summary>
    /// Update starts moving the block on the next frame and keeps going until its anchored Y
    /// reaches position.
    /// </summary>
    public void SetFallInfo(float position)
    {
        isFall = true;
        nextYPosition = position;
    }

    public void SetPosition(int xx, int yy)
    {
        x = xx;
        y = yy;
    }

    public void ResetBlockSprite()
    {
        // The base sprite is chosen only when both lists have frames; otherwise the previous
        // blockSprite stays.
        if (blockSpriteA.Count > 0 && blockSpriteB.Count > 0)
        {
            blockSprite = !IsNormalAType ? blockSpriteB[0] : blockSpriteA[0];
        }

        // Type.None is excluded so index -1 is never used, and the count check keeps the index in
        // range; for example NormalB (2) needs at least two entries and picks entry 1.
        if (Type.None != blockType &&
            blockColorsSprites.Count > (int)blockType - 1)
        {
            blockColorSprite = blockColorsSprites[(int)blockType - 1];
        }

        if(null != blockSprite)
        {
            blockImg.sprite = blockSprite;
        }
    }

    public void AddSpecialBlockType(SpecialType sType)
    {
        blockSpecialType |= sType;
    }

    public void RemoveSpecialBlockType(SpecialType sType)
    {
        // AND with the complement clears only the given bits and keeps the others.
        blockSpecialType = blockSpecialType & ~sType;
    }

    public void ChangeBlockStatus(Status changeStatus)
    {
        blockStatus = changeStatus;
    }

    public void ChangeSpecialBlockType(SpecialType sType)
    {
        blockSpecialType = sType;
    }

    public void ChangeCheckStatus(CheckStatus check)
    {
        checkStatus = check;
    }

    public bool HasBlockType(Type type)
    {
        return 0 != (blockType & type);
    }

    public bool EqualBlockStatus(Status status)
    {
        if(status == blockStatus)
        {
            return true;
        }
        return false;
    }

    public bool HasBlockSpecialType(SpecialType sType)
    {
        return 0 != (blockSpecialType & sType);
    }

    public bool EqualCheckStatus(CheckStatus check)
    {
        if(check == checkStatus)
        {
            return true;
        }
        return false;
    }

    public void ResetSpecialImg()
    {
        specialBlock.ResetSpecialImg();
    }

    /// <summary>
    /// Break moves the block to the last sibling so it draws above its UI neighbors; the special
    /// overlay is touched only when some special flag is set.
    /// </summary>
    public void ChangeBlockSprite()
    {
        switch (blockStatus)
        {
            case Status.Selected:
                StopAnimation();
                blockImg.sprite = blockColorSprite;
                break;
            case Status.Break:
                StopAnimation();
                blockImg.sprite = breakSprite;
                transform.SetAsLastSibling();
                break;
            default:
                blockImg.sprite = blockSprite;
                break;
        }

        if (SpecialType.None != blockSpecialType)
        {
            ChangeSpecialSprite();
        }
    }

    /// <summary>
    /// Break clears the overlay; every other status shows the current flags.
    /// </summary>
    private void ChangeSpecialSprite()
    {
        switch (blockStatus)
        {
            case Status.Selected:
                specialBlock.SetSpecialSprite(blockSpecialType);
                break;
            case Status.Break:
                ResetSpecialImg();
                break;
            default:
                specialBlock.SetSpecialSprite(blockSpecialType);
                break;
        }
    }

    /// <summary>
    /// Halts the overlay's running animation before starting the shuffle image and its hide routine
    /// in parallel on this block.
    /// </summary>
    public void SetShuffleSprite()
    {
        specialBlock.StopAnimation();
        StartCoroutine(specialBlock.ShuffleImage(false));
        StartCoroutine(specialBlock.HideShuffleImage());
    }

    private void Update()
    {
        if(isFall)
        {
            FallBlock();
        }
    }

    /// <summary>
    /// Moves down by deltaTime times fallSpeed, then snaps exactly onto nextYPosition once reached
    /// or passed; for example from y 100 to target 0 at 4000 with deltaTime 0.02, the step lands at
    /// 20 and the next frame would reach -60, so it is snapped to 0 and falling stops.
    /// </summary>
    private void FallBlock()
    {
        float deltaTime = Time.deltaTime;
        RectTransform blockTransform = GetComponent<RectTransform>();
        blockTransform.anchoredPosition = new Vector2(blockTransform.anchoredPosition.x,
                                                      blockTransform.anchoredPosition.y - deltaTime * fallSpeed);
        if(blockTransform.anchoredPosition.y <= nextYPosition)
        {
            blockTransform.anchoredPosition = new Vector2(blockTransform.anchoredPosition.x, nextYPosition);
            isFall = false;
            nextYPosition = 0.0f;
        }
    }

    /// <summary>
    /// Only logical state and fall progress are saved; sprite lists and the Image are not part of
    /// the JSON.
    /// </summary>
    public string Serialize()
    {
        resumeData = new ResumeData();
        resumeData.fallSpeed = fallSpeed;
        resumeData.isFall = isFall;
        resumeData.nextYPosition = nextYPosition;
        resumeData.blockType = blockType;
        resumeData.blockSpecialType = blockSpecialType;
        resumeData.blockStatus = blockStatus;
        resumeData.checkStatus = checkStatus;
        resumeData.x = x;
        resumeData.y = y;
        return JsonUtility.ToJson(resumeData);
    }

    /// <summary>
    /// Restores fields from a fresh ResumeData, then refreshes visuals; the sprites shown come from
    /// blockSprite and blockColorSprite as already held by this object.
    /// </summary>
    public void Deserialize(string json)
    {
        resumeData = new ResumeData();
        JsonUtility.FromJsonOverwrite(json, resumeData);
        fallSpeed = resumeData.fallSpeed;
        isFall = resumeData.isFall;
        nextYPosition = resumeData.nextYPosition;
        blockType = resumeData.blockType;
        blockSpecialType = resumeData.blockSpecialType;
        blockStatus = resumeData.blockStatus;
        checkStatus = resumeData.checkStatus;
        x = resumeData.x;
        y = resumeData.y;
        ChangeBlockSprite();
    }
}
