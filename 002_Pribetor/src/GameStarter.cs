/*
 * Launches a play session from the out-of-game screens. Each StartGame overload stores the mode
 * (and, in one overload, the level) in GameInfomationManager, shows a barrier and plays the start
 * sound. It then stops music, resets sound events, clears atlases and removes the Android back
 * action before running a loading coroutine on the singleton instance. Each coroutine shows a
 * loading popup and waits for the asset bundle package to finish instantiating. It then switches
 * to the game scene and waits until BGM has stopped. Finally it removes the barrier and popup and
 * moves the game state to BeforeStart.
 */
using System.Collections;
using UnityEngine;

public class GameStarter : SingletonMonoBehaviour<GameStarter>
{
	/// <summary>
	/// Loads the package chosen by PackageId together with the given level.
	/// </summary>
	public static void StartGame(PlayerData.eGameMode mode, PlayerData.eGameLevel level)
	{
		GameInfomationManager.GameLevel = level;

		GameInfomationManager.GameMode = mode;

		OutGameScene.ShowBarrier();
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.PlayStart);
		PlaySoundManager.StopBgm();
		PlaySoundManager.ResetEvent();
		AtlasCache.DeleteAtlasInGameOrOutGame(true);
		AndroidBackButton.SetBackButtonAction(null);
		// The method is static, so the coroutine must be started on the singleton instance.
		SingletonMonoBehaviour<GameStarter>.Instance.StartCoroutine(SingletonMonoBehaviour<GameStarter>.Instance.IELoadSoloChallengeData());
	}
	private IEnumerator IELoadSoloChallengeData()
	{
		PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.Load);
		// Yielding on the nested coroutine holds the scene change until the package has finished
		// instantiating.
		yield return SingletonMonoBehaviour<GameStarter>.Instance.StartCoroutine(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.IEInstantiatePackageASync(GameInfomationManager.PackageId,GameInfomationManager.GameLevel));
		SceneChanger.ChangeScene(SceneChanger.eScene.Game);
		// Waits one frame after requesting the scene change before polling the BGM status.
		yield return null;
		// The barrier and loading popup stay up until the BGM player reports Stop.
		yield return new WaitUntil(() => PlaySoundManager.GetBgmStatus() == CriAtomExPlayer.Status.Stop);
		OutGameScene.HideBarrier();
		PopupMenuLoader.CloseTopMenu();
		GameStateManager.ChangeGameState(GameStateManager.eState.BeforeStart);
	}

	/// <summary>
	/// Loads the package by SkinId and leaves GameLevel unchanged.
	/// </summary>
	public static void StartGame(PlayerData.eGameMode mode)
	{
		GameInfomationManager.GameMode = mode;
		OutGameScene.ShowBarrier();
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.PlayStart);
		PlaySoundManager.StopBgm();
		PlaySoundManager.ResetEvent();
		AtlasCache.DeleteAtlasInGameOrOutGame(true);
		AndroidBackButton.SetBackButtonAction(null);
		SingletonMonoBehaviour<GameStarter>.Instance.StartCoroutine(SingletonMonoBehaviour<GameStarter>.Instance.IELoadSingleModeData());
	}
	private IEnumerator IELoadSingleModeData()
	{
		PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.Load);
		yield return SingletonMonoBehaviour<GameStarter>.Instance.StartCoroutine(SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.IEInstantiatePackageASync(GameInfomationManager.SkinId));
		SceneChanger.ChangeScene(SceneChanger.eScene.Game);
		yield return null;
		yield return new WaitUntil(() => PlaySoundManager.GetBgmStatus() == CriAtomExPlayer.Status.Stop);
		OutGameScene.HideBarrier();
		PopupMenuLoader.CloseTopMenu();

		GameStateManager.ChangeGameState(GameStateManager.eState.BeforeStart);
	}			
}
