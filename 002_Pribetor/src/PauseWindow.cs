/*
 * Fills and drives the pause panel, which is shown and hidden by scaling its transform. Initialize
 * writes the clear rate, clear bars and level name only in ALBUM mode, and writes the high score
 * in every mode. The clear bars show one row per skin of the current package and level. Rows below
 * GameSkinManager.ClearNum are cleared, the row equal to it is next, later rows are uncleared and
 * rows past the skin count are hidden. The close, quit and option buttons hand control to the game
 * state, QuitWindow or OptionWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PauseWindow : MonoBehaviour
{
	[SerializeField]
	private Text modeText;
	[SerializeField]
	private Text pauseClearBarText;
	[SerializeField]
	private Text hightScoreNumText;
	[SerializeField]
	private OptionWindow optionWindow;
	[SerializeField]
	private QuitWindow quitWindow;


	[SerializeField]
	private List<PauseClearBar> pauseClearBarList = new List<PauseClearBar>();

	public void Initialize()
	{
		// トライアルだったらモード切り替え、クリアバーを変更しない
		if (GameInfomationManager.GameMode == PlayerData.eGameMode.ALBUM)
		{
			SetPauseClearBarList(GameInfomationManager.CurrentClearRate());
			// Levels not listed here leave modeText unchanged.
			switch (GameInfomationManager.GameLevel)
			{
			case PlayerData.eGameLevel.EASY:
				modeText.text = ("EASY");
				break;
			case PlayerData.eGameLevel.NORMAL:
				modeText.text = ("NORMAL");
				break;
			case PlayerData.eGameLevel.HARD:
				modeText.text = ("HARD");
				break;
			case PlayerData.eGameLevel.ENDLESS:
				modeText.text = ("ENDLESS");
				break;
			}
		}

		hightScoreNumText.text = string.Format("{0:000,000,000}", GameInfomationManager.GetStatisticsDataAccess().GetCurrentHiscore());
	}

	private void SetPauseClearBarList(int rate)
	{
		pauseClearBarText.text = rate.ToString();
		int skinCount = GameInfomationManager.GetSkinCount(GameInfomationManager.PackageId, GameInfomationManager.GameLevel);
		// For example, with 5 rows, a skin count of 3 and ClearNum 1, row 0 is Clear, row 1 is
		// NextClear, row 2 is NotClear and rows 3 to 4 are hidden.
		for (int i = 0; i < pauseClearBarList.Count; i++)
		{
			if(i < skinCount)
			{
				pauseClearBarList[i].gameObject.SetActive(true);
				
				if(SingletonMonoBehaviour<GameSkinManager>.Instance.ClearNum > i)
				{
					pauseClearBarList[i].Clear();
				}
				else if(SingletonMonoBehaviour<GameSkinManager>.Instance.ClearNum == i)
				{
					pauseClearBarList[i].NextClear();
				}
				else
				{
					pauseClearBarList[i].NotClear();
				}
			}
			else
			{
				pauseClearBarList[i].gameObject.SetActive(false);
			}

		}

	}

	public void OnCloseButton()
	{
		GameStateManager.ChangeGameState(GameStateManager.eState.InGame);
		base.transform.localScale = Vector3.zero;
	}

	public void OnQuitButton()
	{
		this.quitWindow.transform.localScale = new Vector3(1f, 1f, 1f);
		this.quitWindow.Initialize();
	}

	public void OnOptionButton()
	{
		// The pause panel is hidden before options open, and closing options returns straight to
		// InGame rather than back to this panel.
		base.transform.localScale = Vector3.zero;
		this.optionWindow.transform.localScale = new Vector3(1f, 1f, 1f);
		this.optionWindow.Initialize();
	}
}
