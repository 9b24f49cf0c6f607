/*
 * Pause options panel, shown and hidden by scaling its transform. Initialize pauses Everyplay
 * recording when recording is enabled. It also hides the quit button until the first welcome
 * tutorial flag is set. Closing hides the panel, returns the game state to InGame and resumes
 * recording.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionWindow : MonoBehaviour
{
	[SerializeField]
	private QuitWindow quitWindow;
	[SerializeField]
	private GameObject quitButtonObj;

	public void Initialize()
	{
		if (PlayerData.GetRecordingType() != PlayerData.eRecordingType.Off)
		{
			Everyplay.PauseRecording();
		}
		if (!PlayerData.GetTutorialWelcome1())
		{
			this.quitButtonObj.SetActive(false);
		}
	}

	public void OnCloseButton()
	{
		GameStateManager.ChangeGameState(GameStateManager.eState.InGame);
		// A zero scale hides the panel while leaving its GameObject active.
		base.transform.localScale = Vector3.zero;
		if (PlayerData.GetRecordingType() != PlayerData.eRecordingType.Off)
		{
			Everyplay.ResumeRecording();
		}
	}

	public void OnQuitButton()
	{
		this.quitWindow.transform.localScale = new Vector3(1f, 1f, 1f);
		this.quitWindow.Initialize();
	}
}
