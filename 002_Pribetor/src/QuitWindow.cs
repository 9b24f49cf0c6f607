/*
 * Confirmation panel for leaving a game. Quitting deletes the saved resume file and stops
 * Everyplay recording if it is on, ending the face cam session and waiting a frame first in FullOn
 * mode. It then changes scene: WELCOME before the first welcome tutorial, PICKUP for TRIAL,
 * SELECTMODE for ALBUM and SINGLESKIN otherwise.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class QuitWindow : MonoBehaviour
{
	public void Initialize()
	{
	}

	public void OnQuitButton()
	{
		// File.Delete raises no error when the file does not exist.
		File.Delete(Global.GameResumePath);
		if (PlayerData.GetRecordingType() == PlayerData.eRecordingType.Off)
		{
			this.BackFromGame();
		}
		else
		{
			base.StartCoroutine(this.IEStopRecording());
		}
	}

	private IEnumerator IEStopRecording()
	{
		if (PlayerData.GetRecordingType() == PlayerData.eRecordingType.FullOn)
		{
			Everyplay.FaceCamStopSession();
			// Waits one frame between ending the face cam session and stopping the recording.
			yield return null;
		}
		Everyplay.StopRecording();
		this.BackFromGame();
		yield break;
	}

	public void BackFromGame()
	{
		if (!PlayerData.GetTutorialWelcome1())
		{
			SingletonMonoBehaviour<GameManager>.Instance.ChangeScene(SceneChanger.eScene.WELCOME, 0f);
		}
		else if (GameInfomationManager.GameMode == PlayerData.eGameMode.TRIAL)
		{
			SingletonMonoBehaviour<GameManager>.Instance.ChangeScene(SceneChanger.eScene.PICKUP, 0f);
		}
		else if (GameInfomationManager.GameMode == PlayerData.eGameMode.ALBUM)
		{
			SingletonMonoBehaviour<GameManager>.Instance.ChangeScene(SceneChanger.eScene.SELECTMODE, 0f);
		}
		else
		{
			SingletonMonoBehaviour<GameManager>.Instance.ChangeScene(SceneChanger.eScene.SINGLESKIN, 0f);
		}
	}

	public void OnCancelButton()
	{
		// Hides the confirmation by zero scale and leaves the window behind it as it was.
		base.transform.localScale = Vector3.zero;
	}
}
