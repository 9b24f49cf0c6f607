using System;
using System.IO;
using UnityEngine;
using Xunit;
using Cloud = Pribetor.CloudOnce.Cloud;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>
	/// Cloud save, platform achievements and leaderboards through AlletraCloud, from a first start, which signs the player
	/// in: a registered player's single-skin games of skin 1 (package 1's achievement 30, which the platform knows: a score of 5,000 or more there).
	/// </summary>
	[Collection("Game")]
	public class CloudTests : IDisposable
	{
		public void Dispose() { StandIn.DestroyAll(); }

		static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

		/// <summary>A first start of a registered player with skin 1 unlocked, signed in, stepped on to home.</summary>
		static void Home()
		{
			GameBoot.ToTitle(fresh: true);
			PlayerData.RegisterPlayer("Alice");
			PlayerData.ChangeSelectAvatarId(1);
			SkinManager.SetUnlocked(1);	// as an achievement's reward does, so its single-skin game can start
			GameBoot.Tap(Find<UITitleScene>(), "OnTouch");
			Assert.True(StandIn.StepUntil(() => Find<UIHomeScene>() != null && CommonMenuScene.Instance != null && Cloud.IsSignedIn, 300));
			StandIn.Step();
		}

		/// <summary>A single-skin game from home, scored in sweeps of 2 squares (80 points each) and played to its end.</summary>
		static int SingleSkinGame(int sweeps)
		{
			GameBoot.Tap(Find<UIHomeScene>(), "OnSingleSkin");
			Assert.True(StandIn.StepUntil(() => Find<UISingleSkinScene>() != null, 300));
			StandIn.Step();
			GameBoot.Tap(Find<UISingleSkinScene>(), "OnPlayButton");
			// Alice's first game: its in-game tutorial is passed over and its screen tapped.
			Assert.True(StandIn.StepUntil(() => Find<TutorialPopup>() != null, 300));
			Find<TutorialPopup>().OnSkinpButton();
			Find<TouchAction>().OnTouch();
			Assert.True(GameStateManager.IsInGame());
			ResultTests.Play(sweeps, false);
			return GameInfomationManager.GetScore();
		}

		static DialogPopup Dialog() { return Find<DialogPopup>(); }

		[Fact]
		public void AFinishedSingleSkinGameSendsItsAchievementAndBothLeaderboardScores()
		{
			Home();
			int score = SingleSkinGame(63);

			Assert.Equal(5040, score);
			Assert.Contains("ACHIEVEMENT_ID_30", Cloud.Achievements.Unlocked);
			Assert.True(Cloud.Leaderboards.Scores["LEADERBOARD_ID_SINGLE_HIGH_SCORE_1"] >= score);
			Assert.True(Cloud.Leaderboards.Scores["LEADERBOARD_ID_SINGLE_SKIN_HIGH_SCORE"] >= score);
		}

		[Fact]
		public void DataSavedWhileSignedInIsRestoredFromTheCloudAfterTheLocalFilesAreLost()
		{
			Home();
			CommonMenuScene.Instance.OnSettingButton();
			StandIn.Step();
			Find<OptionMenuTopPopup>().OnGamedataButton();
			StandIn.Step();
			Find<OptionMenuGamedataPopup>().OnActiveCloudSaveButton(1);
			Assert.True(StandIn.StepUntil(() => Dialog() != null, 100));
			Assert.Equal(LocalizeManager.Text("OPTION_GAMEDATA_SAVE_DONE"), GameBoot.Get<UnityEngine.UI.Text>(Dialog(), "messageText").text);
			PopupMenuLoader.CloseMenuesAll();
			StandIn.Step();
			int hiScore = SingleSkinGame(63);

			// A new install: the local files are gone, so the next start meets a new player, who restores from the title.
			foreach (string f in Directory.GetFiles(Application.persistentDataPath, "*.dat")) { File.Delete(f); }
			GameBoot.ToTitle();
			Assert.False(PlayerData.IsPlayerRegistered());
			Find<UITitleScene>().OnRestoreUserDataButton();
			StandIn.Step();
			Find<TitleGameDataRestorePopup>().OnTapDownloadButton();
			Assert.True(StandIn.StepUntil(() => Dialog() != null, 100));
			Dialog().OnSuccessClick();	// restore the data of that date
			StandIn.Step();
			Assert.True(StandIn.StepUntil(() => Dialog() != null, 100));	// the restart asked for

			GameBoot.ToTitle();
			Assert.Equal("Alice", PlayerData.GetPlayerName());
			Assert.Equal(hiScore, GameInfomationManager.GetStatisticsDataAccess().GetHiscore(1, PlayerData.eGameMode.SINGLE_SKIN, PlayerData.eGameLevel.ENDLESS, 1));
			Assert.True(AchievementManager.IsAchieved(30));
		}

		[Fact]
		public void AnUnlockWhileSignedOutIsSentAfterSignIn()
		{
			Home();
			PlayerData.ChangeIsActiveCloudSave(true);
			Cloud.SignOut();	// the platform signs the player out
			SingleSkinGame(63);
			Assert.True(AchievementManager.IsAchieved(30));
			Assert.Equal("ACHIEVEMENT_ID_30", PlayerPrefs.GetString("AchievementQueue", ""));	// kept back for the next sign-in

			// Signing in again with the game data popup's sign-in button sends the unlock kept back.
			PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.OptionTop);
			StandIn.Step();
			Find<OptionMenuTopPopup>().OnGamedataButton();
			StandIn.Step();
			GameBoot.Tap(Find<AlletraGoogleSignInOut>(), "OnClickGPGSButton");
			Assert.Contains("ACHIEVEMENT_ID_30", Cloud.Achievements.Unlocked);
			Assert.Equal("", PlayerPrefs.GetString("AchievementQueue", ""));
		}
	}
}
