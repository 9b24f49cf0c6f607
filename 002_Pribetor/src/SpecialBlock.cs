using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The marks drawn over a block: the sprite of its special type, and the shuffle frames played over it when the
/// field is shuffled.
/// </summary>
public class SpecialBlock : MonoBehaviour
{
	[SerializeField] private Image specialImg;
	[SerializeField] private Sprite chainSprite;
	[SerializeField] private Sprite chainCombineSprite;
	[SerializeField] private Sprite hideranceSprite;
	[SerializeField] private Sprite shuffleSprite;
	[SerializeField] private Image shuffleImg;
	[SerializeField] private List<Sprite> shuffleSprites;
	[SerializeField] private float shuffleTime = 0.4f;

	// Raised by StopAnimation; a running ShuffleImage ends when it changes.
	private int animationCount;

	public void ResetSpecialImg()
	{
		specialImg.sprite = null;
		specialImg.enabled = false;
	}

	public void SetSpecialSprite(Block.SpecialType specialType)
	{
		switch (specialType)
		{
			case Block.SpecialType.Chain:
				specialImg.sprite = chainSprite;
				break;
			case Block.SpecialType.ChainCombine:
				specialImg.sprite = chainCombineSprite;
				break;
			case Block.SpecialType.Hiderance:
				specialImg.sprite = hideranceSprite;
				break;
			case Block.SpecialType.Shuffle:
				specialImg.sprite = shuffleSprite;
				break;
			default:
				ResetSpecialImg();
				return;
		}
		specialImg.enabled = true;
	}

	public void StopAnimation()
	{
		animationCount++;
		shuffleImg.enabled = false;
	}

	/// <summary>
	/// Shows the shuffle frames over the block, once through or, with isLoop, until StopAnimation.
	/// </summary>
	public IEnumerator ShuffleImage(bool isLoop)
	{
		int count = animationCount;
		shuffleImg.enabled = true;
		// Each frame is held for 0.04 s, like the block's own animation.
		for (int i = 0; count == animationCount && (isLoop || i < shuffleSprites.Count); i++)
		{
			shuffleImg.sprite = shuffleSprites[i % shuffleSprites.Count];
			yield return new WaitForSeconds(0.04f);
		}
	}

	/// <summary>
	/// Hides the shuffle frames after shuffleTime.
	/// </summary>
	public IEnumerator HideShuffleImage()
	{
		int count = animationCount;
		yield return new WaitForSeconds(shuffleTime);
		if (count == animationCount)
		{
			StopAnimation();
		}
	}
}
