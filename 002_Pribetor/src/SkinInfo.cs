/*
 * Shows the skin name and its BGM description in two labels and sizes each label to fit its text.
 * It then sets the animator's Stage and Sound flags for whichever label is at least as wide as the
 * mask.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinInfo : MonoBehaviour
{
	[Header("Skin")]
	[SerializeField]
	Text skinText;
	[SerializeField]
	RectTransform skinRect;

	[SpaceAttribute(5)]
	[Header("Sound")]
	[SerializeField]
	Text soundText;
	[SerializeField]
	RectTransform soundRect;
	[SpaceAttribute(5)]
	[SerializeField]
	Animator animator;

	[SerializeField]
	RectTransform maskRect;
	readonly string baseSkinText = "Skin : ";
	readonly float noteSize = 23f;

	/// <summary>
	/// Sets the text by skin identifier.
	/// </summary>
	/// <param name="skinId">Skin identifier.</param>
	public void SetTextBySkinId(int skinId)
	{
		// Restarts the SkinInfo state from time 0 and clears both flags, so settings from an
		// earlier skin do not remain.
		animator.Play("SkinInfo", 0, 0f);
		animator.SetBool("Stage", false);
		animator.SetBool("Sound", false);

		var skin = SkinManager.GetSkin(skinId);

		// set view text and size
		skinText.text = baseSkinText + skin.DisplayName;
		skinRect.sizeDelta = new Vector2(skinText.preferredWidth, skinRect.sizeDelta.y);
		if (maskRect.sizeDelta.x <= skinRect.sizeDelta.x) {
			animator.SetBool("Stage", true);
		}

		var sound = SoundManager.GetSound(skin.BgmId);
		soundText.text = sound.Detail;
		// The sound label gets noteSize (23) extra width. For example, a text width of 200 gives
		// 223, which sets Sound when the mask is 223 wide or less.
		soundRect.sizeDelta = new Vector2(soundText.preferredWidth + noteSize, soundRect.sizeDelta.y);

		if (maskRect.sizeDelta.x <= soundRect.sizeDelta.x) {
			animator.SetBool("Sound", true);
		}
	}
}
