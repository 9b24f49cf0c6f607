/*
 * Opens the option window, either from the pause button or when the app is backgrounded. It acts
 * only while in game and sets the game state to Wait first.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
	[SerializeField]
	private OptionWindow optionWindow;

	public void OnOptionButton()
	{
		// The state check also stops a second pause from reinitializing the window once the state
		// is already Wait.
		if (!GameStateManager.IsInGame())
		{
			return;
		}
		GameStateManager.ChangeGameState(GameStateManager.eState.Wait);
		this.optionWindow.transform.localScale = new Vector3(1f, 1f, 1f);
		this.optionWindow.Initialize();
	}

	/// <summary>
	/// Unity calls this with true when the app goes to the background.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			OnOptionButton();
		}
	}
}
