/*
 * Covers the title screen's tap, delete and package-removal buttons and the welcome and avatar
 * screens that follow, each test starting from GameBoot.ToTitle or Launch and advancing frames
 * with StandIn.StepUntil within a frame budget. Dispose destroys every scene object so the next
 * test boots afresh. Title and DialogTitle look the screen and the dialog's titleText up by type
 * on each call, because scenes change under the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>The title, welcome and avatar select screens, launched as the host launches the game.</summary>
	[Collection("Game")]
	public class TitleTests : IDisposable
	{
		public void Dispose()
		{
			StandIn.DestroyAll();
		}

		[Fact]
		public void TapToStartShowsOnlyOnceTheStartUpIsDone()
		{
			GameBoot.Launch(true, true);
			int hiddenFrames = 0;
			// While initialization is unfinished and the title exists, every frame must hide
			// tap-to-start; more than ten such frames show the check really ran during loading.
			Assert.True(StandIn.StepUntil(() => {
				if (!GlobalInitializer.IsInited && Title() != null) {
					Assert.False(GameBoot.TapToStartShown());
					hiddenFrames++;
				}
				return GameBoot.TapToStartShown();
			}, 5000));
			Assert.True(hiddenFrames > 10);
		}

		[Fact]
		public void ATapStartsTheTutorialGameForANewPlayerAndGoesHomeForARegisteredOne()
		{
			GameBoot.ToTitle(true, true);
			Assert.False(PlayerData.IsPlayerRegistered());
			GameBoot.Tap(Title(), "OnTouch");
			// Registered under the default name, owning the first two avatars, and straight into album 1 on easy.
			Assert.True(PlayerData.IsPlayerRegistered());
			Assert.Equal("LUMI", PlayerData.GetPlayerName());
			Assert.NotNull(PlayerData.GetAvatarStatus(2));
			Assert.Equal(1, GameInfomationManager.PackageId);
			Assert.Equal(PlayerData.eGameMode.ALBUM, GameInfomationManager.GameMode);
			Assert.Equal(PlayerData.eGameLevel.EASY, GameInfomationManager.GameLevel);
			Assert.True(StandIn.StepUntil(() => SceneManager.GetSceneByName("Game").isLoaded, 300));

			// ToTitle with no arguments keeps the registration, so this tap goes to UIHomeScene
			// and the Game scene stays unloaded.
			GameBoot.ToTitle();
			GameBoot.Tap(Title(), "OnTouch");
			Assert.True(StandIn.StepUntil(() => SceneManager.GetSceneByName("UIHomeScene").isLoaded, 300));
			Assert.False(SceneManager.GetSceneByName("Game").isLoaded);
		}

		[Fact]
		public void DeleteDataClearsTheSavesSoTheNextStartMeetsANewPlayer()
		{
			GameBoot.ToTitle(true, true);
			PlayerData.RegisterPlayer("Ann");
			// Removes the player save and the isFirst preference, so the next title start meets an
			// unregistered player.
			Title().OnDeleteUserDataButton();
			Assert.False(File.Exists(Global.playerDataPath));
			Assert.False(PlayerPrefs.HasKey("isFirst"));
			GameBoot.ToTitle();
			Assert.False(PlayerData.IsPlayerRegistered());
		}

		[Fact]
		public void RemovingThePackagesAsksFirstAndTheRestartFetchesThemAgain()
		{
			GameBoot.ToTitle(true, true);
			// The first request only asks with DATA_DELETE_ASK_TITLE and cancelling keeps package
			// 1; confirming with OnTitle deletes it at once, and the restart downloads it again
			// before tap-to-start shows.
			Title().OnRemoveExtraPackages();
			var ask = Object.FindObjectOfType<QuitPopupMenu>();
			Assert.Equal(LocalizeManager.Text("DATA_DELETE_ASK_TITLE"), GameBoot.Get<Text>(ask, "titleText").text);
			ask.OnCancel();
			StandIn.Step();
			Assert.True(File.Exists(Global.PackageAssetBundlePath(1)));

			Title().OnRemoveExtraPackages();
			Object.FindObjectOfType<QuitPopupMenu>().OnTitle();
			Assert.False(File.Exists(Global.PackageAssetBundlePath(1)));
			Assert.True(StandIn.StepUntil(() => GlobalInitializer.IsInited && GameBoot.TapToStartShown(), 5000));
			Assert.True(File.Exists(Global.PackageAssetBundlePath(1)));
		}

		[Fact]
		public void TheWelcomeScreenRefusesAnEmptyOrBlockedNameAndKeepsAGoodOne()
		{
			// A new player's first tap plays the tutorial game; after it the result screen sends them here.
			GameBoot.ToTitle(true, true);
			GameBoot.Tap(Title(), "OnTouch");
			Assert.True(StandIn.StepUntil(() => SceneManager.GetSceneByName("Game").isLoaded, 300));
			SceneChanger.BackFromGame();
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<UIWelcomeScene>() != null, 300));
			// One extra frame after the welcome scene appears lets it finish setting up before its
			// buttons are used.
			StandIn.Step();
			var welcome = Object.FindObjectOfType<UIWelcomeScene>();
			// Avatar 2 is chosen on the first page before moving on to the name page.
			welcome.OnAvatar(2);
			GameBoot.Tap(welcome, "OnNextButton");

			welcome.InputName("");
			Assert.NotNull(Taps.Tap(welcome, "OnNextButton"));	// no next button to tap
			// A name containing ngword raises the blocked-name dialog; after closing it and one
			// frame, the welcome stays on the InputName page.
			welcome.InputName("Mr ngword");
			GameBoot.Tap(welcome, "OnNextButton");
			Assert.Equal(LocalizeManager.Text("ERROR_CONTAIN_BLOCK_WORD_NAME_TITLE"), DialogTitle());
			Object.FindObjectOfType<DialogPopup>().OnCancelClick();
			StandIn.Step();
			Assert.Equal(UIWelcomeScene.ePageId.InputName, welcome.currentPageId);

			welcome.InputName("Ann");
			GameBoot.Tap(welcome, "OnNextButton");
			Assert.Null(Object.FindObjectOfType<DialogPopup>());
			// Start saves the name and the chosen avatar; the new player owns avatars 1 and 2 but
			// not 3.
			welcome.OnStartButton();
			Assert.Equal("Ann", PlayerData.GetPlayerName());
			Assert.Equal(2, PlayerData.GetSelectAvatarId());
			Assert.NotNull(PlayerData.GetAvatarStatus(1));
			Assert.NotNull(PlayerData.GetAvatarStatus(2));
			Assert.Null(PlayerData.GetAvatarStatus(3));
			Assert.True(StandIn.StepUntil(() => SceneManager.GetSceneByName("UIHomeScene").isLoaded, 300));
		}

		[Fact]
		public void ChoosingAnOwnedAvatarSetsItAndALockedOneIsRefused()
		{
			GameBoot.ToTitle(true, true);
			// Registering first makes the tap go home, where CommonMenuScene offers avatar
			// selection.
			PlayerData.RegisterPlayer("Ann");
			GameBoot.Tap(Title(), "OnTouch");
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<CommonMenuScene>() != null, 300));
			Object.FindObjectOfType<CommonMenuScene>().OnSelectAvterButton();
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<UISetAvatarScene>() != null, 300));
			StandIn.Step();
			var avatars = Object.FindObjectOfType<UISetAvatarScene>();
			var shown = GameBoot.Get<List<UISetAvatarIconContents>>(avatars, "contentList")[0];
			GameBoot.Get<Button>(shown.GetAvatarIcon(2), "button").onClick.Invoke();	// avatar 3: in package 1, not owned
			// Setting the locked avatar leaves the selection at 1; icon index 1 then sets the
			// owned avatar 2 and sends the game back home.
			avatars.OnClickAvatarSet();
			Assert.Equal(1, PlayerData.GetSelectAvatarId());
			GameBoot.Get<Button>(shown.GetAvatarIcon(1), "button").onClick.Invoke();
			avatars.OnClickAvatarSet();
			Assert.Equal(2, PlayerData.GetSelectAvatarId());
			Assert.Equal(SceneChanger.eScene.HOME, SceneChanger.CurrentScene);
			// The avatar scene must then unload within 100 frames.
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<UISetAvatarScene>() == null, 100));
		}

		static UITitleScene Title() { return Object.FindObjectOfType<UITitleScene>(); }

		static string DialogTitle() { return GameBoot.Get<Text>(Object.FindObjectOfType<DialogPopup>(), "titleText").text; }
	}
}
