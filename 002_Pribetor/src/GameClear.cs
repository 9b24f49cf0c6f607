/*
 * On Start, fills the clear screen's main and sub text with localized strings whose ids are picked
 * by the current game level from Inspector fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameClear : MonoBehaviour
{
	[SerializeField] Text mainText;
	[SerializeField] Text subText;
	[SerializeField] string easyMainTextId;
	[SerializeField] string easySubTextId;
	[SerializeField] string normalMainTextId;
	[SerializeField] string normalSubTextId;
	[SerializeField] string hardMainTextId;
	[SerializeField] string hardSubTextId;

	void Start ()
	{
		SetText();
	}

	private void SetText()
	{
		string mainTextId  = string.Empty;
		string subTextId   = string.Empty;

		// Any level other than EASY, NORMAL and HARD falls back to the HARD ids.
		switch (GameInfomationManager.GameLevel)
		{
                case PlayerData.eGameLevel.EASY:
			mainTextId = this.easyMainTextId;
			subTextId = this.easySubTextId;
			break;
                case PlayerData.eGameLevel.NORMAL:
			mainTextId = this.normalMainTextId;
			subTextId  = this.normalSubTextId;
			break;
                case PlayerData.eGameLevel.HARD:
			mainTextId = this.hardMainTextId;
			subTextId  = this.hardSubTextId;
                        break;
                default:
			mainTextId = this.hardMainTextId;
			subTextId  = this.hardSubTextId;
			break;
		}

		SetMainText(mainTextId);
		SetSubText(subTextId);
	}

	private void SetMainText(string text)
	{
		// The argument is an id, not display text; LocalizeManager.Text turns it into the string
		// shown.
		mainText.text = LocalizeManager.Text(text);
	}
	private void SetSubText(string text)
	{
		subText.text = LocalizeManager.Text(text);
	}
}
