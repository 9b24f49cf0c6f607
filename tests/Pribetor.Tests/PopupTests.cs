/*
 * Drives the game's popups as a player would and reads back what they show. Each test first
 * reaches home through Menu(), which registers a player and taps the title. It then opens popups
 * with Open, which taps and steps one frame, and reads their fields with Get. Settings and
 * language tests relaunch with ToTitle() and check that their changes come back from what was
 * saved. Dispose tears everything down and restores English, because every text assertion here
 * expects English.
 */
using System;
using System.Linq;
using System.Reflection;
using Mobcast.Coffee.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>
	/// The popups PopupMenuLoader opens, from the prefabs the scene table registers, opened as the game opens them (the
	/// loader's Load* methods, the common menu's and the option top popup's buttons) after a fresh launch to the title.
	/// </summary>
	[Collection("Game")]
	public class PopupTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so every test begins from its own fresh
		/// launch to the title.
		/// </summary>
		public PopupTests()
		{
			GameBoot.ToTitle(fresh: true);
		}

		/// <summary>
		/// Runs after each test. Reloading the English dictionary undoes the Japanese choice the
		/// language test applies, since the other tests compare English texts.
		/// </summary>
		public void Dispose()
		{
			StandIn.DestroyAll();
			LocalizeManager.LoadDictionary(SystemLanguage.English);
		}

		[Fact]
		public void BlockSpeedQualityNotificationAndCloudSaveAreReadBackAfterARestart()
		{
			var top = Open<OptionMenuTopPopup>(Menu().OnSettingButton);
			Get<CompositeToggle>(top, "notificationToggle").booleanValue = false;
			Get<CompositeToggle>(Open<OptionMenuGamedataPopup>(top.OnGamedataButton), "activeCloudSaveToggle").booleanValue = true;
			PopupMenuLoader.CloseTopMenu();
			var others = Open<OptionMenuOthersSettingPopup>(Open<OptionMenuSettingsPopup>(top.OnSettingsButton).OnOtherSetting);
			others.ChangeBlockMovingSpeed((int)UserSettings.eBlockMovingSpeed.Fastest);
			others.ChangeQuality((int)UserSettings.eQuality.Sd);
			others.OnClose();

			// ToTitle without fresh: true relaunches while keeping the saved data, so the values
			// checked below can only come from what was stored; the popups that set them no longer
			// exist.
			GameBoot.ToTitle();
			top = Open<OptionMenuTopPopup>(() => PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.OptionTop));
			Assert.False(Get<CompositeToggle>(top, "notificationToggle").booleanValue);
			Assert.True(Get<CompositeToggle>(Open<OptionMenuGamedataPopup>(top.OnGamedataButton), "activeCloudSaveToggle").booleanValue);
			PopupMenuLoader.CloseTopMenu();
			others = Open<OptionMenuOthersSettingPopup>(Open<OptionMenuSettingsPopup>(top.OnSettingsButton).OnOtherSetting);
			Assert.Equal((int)UserSettings.eBlockMovingSpeed.Fastest, Get<CompositeToggle>(others, "blockMovingSpeed").indexValue);
			Assert.Equal((int)UserSettings.eQuality.Sd, Get<CompositeToggle>(others, "qualitySelect").indexValue);
		}

		[Fact]
		public void AnAppliedLanguageReturnsToTheTitleAndIsReadBackAtTheNextLaunch()
		{
			var language = Open<OptionMenuLanguagePopup>(Open<OptionMenuTopPopup>(Menu().OnSettingButton).OnLanguageButton);
			language.OnSelectJ();
			var quit = Open<QuitPopupMenu>(language.OnApplyButton);
			Assert.Equal("The game restarts to change the language.", Get<Text>(quit, "text").text);
			quit.OnTitle();
			StandIn.Step();
			// A single step after OnTitle already shows the splash scene, so the language change
			// goes through a full launch rather than straight back to the title.
			Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
			Assert.True(StandIn.StepUntil(() => GlobalInitializer.IsInited && GameBoot.TapToStartShown(), 5000));
			Assert.Null(Object.FindObjectOfType<QuitPopupMenu>());

			GameBoot.ToTitle();
			language = Open<OptionMenuLanguagePopup>(() => PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.Language));
			// The Japanese choice made by OnSelectJ before the restart must be what the popup
			// holds as selectLang at the next launch.
			Assert.Equal(SystemLanguage.Japanese, Get<SystemLanguage>(language, "selectLang"));
		}

		[Fact]
		public void SupportOpensTheShippedPagesInTheWebViewAndTheBrowser()
		{
			var support = Open<OptionMenuSupportPopup>(Open<OptionMenuTopPopup>(Menu().OnSettingButton).OnSupportButton);
			support.OnContactUS();
			StandIn.Step();
			Assert.Equal("https://www.example.com/contact", WebView.Instance.GetComponent<UniWebView>().url);
			support.OnLuminesWebSite();
			Assert.Equal("https://www.example.com/", StandIn.LastOpenedUrl);
		}

		[Fact]
		public void AchievementsListTheShippedAvatarAchievementsAndDescribeTheFirst()
		{
			var popup = Open<Achievements>(Menu().OnAchievementButton);
			// The detail texts fill in over later frames, so the test steps until the title is no
			// longer empty, giving up after 100 frames.
			Assert.True(StandIn.StepUntil(() => Get<Text>(popup, "title").text != "", 100));
			// Passing true counts inactive rows too, so both achievements are found whatever their
			// state.
			Assert.Equal(2, popup.GetComponentsInChildren<AchievementDetail>(true).Length);
			Assert.Equal("Alpha level 2", Get<Text>(popup, "title").text);
			Assert.Equal("Raise Alpha to level 2.", Get<Text>(popup, "description").text);
		}

		[Fact]
		public void AnAchievementOfTheCommonTabsTappedShowsItsDetail()
		{
			var popup = Open<Achievements>(Menu().OnAchievementButton);
			Assert.True(StandIn.StepUntil(() => Get<Text>(popup, "title").text != "", 100));
			// Row 1 is the second achievement of the first tab. After SelectTab, one step passes
			// before GetComponentInChildren, which without true finds only active rows, picks the
			// Other tab's first row.
			popup.GetComponentsInChildren<AchievementDetail>(true)[1].OnClick();
			Assert.Equal("Three avatars", Get<Text>(popup, "title").text);
			popup.SelectTab((int)AchievementMaster.eGroup.Other);
			StandIn.Step();
			popup.GetComponentInChildren<AchievementDetail>().OnClick();
			Assert.Equal("First album play", Get<Text>(popup, "title").text);
		}

		[Fact]
		public void TheRankingOfASkinShowsItsShippedDefaultScores()
		{
			PopupMenuLoader.LoadRankingPopup(PlayerData.eGameMode.SINGLE_SKIN, 1, PlayerData.eGameLevel.EASY);
			StandIn.Step();
			// Inactive rows are included so all five are listed. Only the first is active, holding
			// the single shipped default score, formatted with a thousands separator.
			var rows = Object.FindObjectOfType<RankingPopoup>().GetComponentsInChildren<RankingPopupParts>(true).ToList();
			Assert.Equal("Gus", Get<Text>(rows[0], "playerName").text);
			Assert.Equal("6,000", Get<Text>(rows[0], "score").text);
			Assert.Equal(new[] { true, false, false, false, false }, rows.Select(r => r.gameObject.activeSelf));
		}

		[Fact]
		public void ThePlayHistoryListsEveryRecordWithItsShippedTitle()
		{
			var lines = Open<UserInfoPopup>(Menu().OnPlayerInfoButton).GetComponentsInChildren<UserInfoLine>(true);
			// There are 17 history lines, from total play time at index 0 to skills used at index
			// 16; a new player's play time shows as 0:00.
			Assert.Equal(17, lines.Length);
			Assert.Equal("Total play time", Get<Text>(lines[0], "titleText").text);
			Assert.Equal("0:00", Get<Text>(lines[0], "valueText").text);
			Assert.Equal("Skills used", Get<Text>(lines[16], "titleText").text);
		}

		[Fact]
		public void ThePlayHistoryRenamesThePlayerButRefusesAnEmptyOrBlockedName()
		{
			var rename = Open<UserInfoPopup>(Menu().OnPlayerInfoButton).GetComponent<ChangeUserNameWithUserInfo>();
			rename.OnStartNameInputButton();
			var input = Get<InputField>(rename, "nameInputArea");
			// Each pair is a refused name and the localize key of the dialog title it must raise.
			// After each cancel, the player's name must still be Player.
			foreach (var refused in new[] { new[] { "", "ERROR_NO_NAME_TITLE" }, new[] { "Mr ngword", "ERROR_CONTAIN_BLOCK_WORD_NAME_TITLE" } }) {
				input.text = refused[0];
				var dialog = Open<DialogPopup>(rename.OnSaveNameButton);
				Assert.Equal(LocalizeManager.Text(refused[1]), Get<Text>(dialog, "titleText").text);
				dialog.OnCancelClick();
				Assert.Equal("Player", PlayerData.GetPlayerName());
			}

			// An accepted name is saved without a dialog and shows in the name text at once, with
			// no frame stepped.
			input.text = "Ann";
			rename.OnSaveNameButton();
			Assert.Equal("Ann", PlayerData.GetPlayerName());
			Assert.Equal("Ann", Get<Text>(rename, "nameText").text);
		}

		[Fact]
		public void HelpListsTheShippedEntriesAndATapShowsItsDescription()
		{
			var entries = Open<HelpListPopup>(Menu().OnHelpButton).GetComponentsInChildren<HelpParts>(true);
			Assert.Equal(14, entries.Length);
			Assert.Equal("Basics", Get<Text>(entries[0], "titleText").text);
			// The tap goes through the entry's button onClick, as a player's tap would, so the
			// wiring from button to description is tested too.
			var description = Open<HelpDescriptionPopup>(Get<Button>(entries[2], "button").onClick.Invoke);
			Assert.Equal("Time line", Get<Text>(description, "titleText").text);
			Assert.Equal("The time line sweeps with the music.", Get<Text>(description, "descriptionText").text);
		}

		[Fact]
		public void HowToPlayListsTheShippedEntriesAndATapShowsItsDescription()
		{
			var entries = Open<HowToPlayListPopup>(Open<OptionMenuTopPopup>(Menu().OnSettingButton).OnHowtoplayButton).GetComponentsInChildren<HowToPlayParts>(true);
			Assert.Equal(new[] { "Move", "Clear", "Chain" }, entries.Select(e => Get<Text>(e, "titleText").text));
			var description = Open<HowToPlayDescriptionPopup>(Get<Button>(entries[1], "button").onClick.Invoke);
			Assert.Equal("Make squares of one colour.", Get<Text>(description, "descriptionText").text);
		}

		[Fact]
		public void TheTutorialShowsItsShippedPagesAndClosesAfterTheLast()
		{
			var list = Open<HowToPlayListPopup>(() => PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.HowToPlay));
			var tutorial = Open<TutorialPopup>(list.OnTutorial);
			Assert.Equal("Move", Get<Text>(tutorial, "title1").text);
			Assert.Equal("Clear every skin to clear the album.", Get<Text>(tutorial, "guide5_2").text);
			// Five Next taps go past the last page. One step later the tutorial must be gone,
			// while the list it was opened from stays.
			for (int i = 0; i < 5; i++) { tutorial.OnNextButton(); }
			StandIn.Step();
			Assert.Null(Object.FindObjectOfType<TutorialPopup>());
			Assert.NotNull(Object.FindObjectOfType<HowToPlayListPopup>());
		}

		[Fact]
		public void DebugModeShowsTheQualityAndUnlocksEveryShippedAvatar()
		{
			var manager = new GameObject("DebugModeButton").AddComponent<DebugModeManager>();
			// The debug button's handler is private: the button object's event calls it.
			var popup = Open<DebugModePopup>(() => typeof(DebugModeManager).GetMethod("TogglePopUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null));
			// The debug popup must sit directly under the loader's popup canvas, the same parent
			// the loader gives its own popups.
			Assert.Same(PopupMenuLoader.Instance.GetPopupCanvas().transform, popup.transform.parent);
			Assert.Equal("負荷モード : Hd", Get<Text>(popup, "ModeText").text);
			popup.OnClickAllAvatarUnLockButton();
			// After the unlock, the player owns all three shipped avatars.
			Assert.Equal(3, AvatarManager.HasAvatarNum());
		}

		// ---- the rules these rest on

		[Fact]
		public void ASecondTapWhileAPopupIsOpenDoesNotOpenItAgain()
		{
			// Two taps come in the same frame before a single step, so the second tap arrives
			// while the first popup is still opening; only one top popup may result.
			CommonMenuScene menu = Menu();
			menu.OnSettingButton();
			menu.OnSettingButton();
			StandIn.Step();
			Assert.Single(Object.FindObjectsOfType<OptionMenuTopPopup>());
		}

		[Fact]
		public void HelpOpenedFromAPopupClosesBackToItAndHelpFromTheMenuClosesAll()
		{
			var achievements = Open<Achievements>(Menu().OnAchievementButton);
			var description = Open<HelpDescriptionPopup>(() => achievements.OnHelp(10));
			Assert.Equal("Achievements", Get<Text>(description, "titleText").text);
			// Help opened from a popup still builds the help list under the description. Closing
			// the description must also remove that list and leave the achievements popup behind
			// it.
			Assert.NotNull(Object.FindObjectOfType<HelpListPopup>());
			description.OnClose();
			StandIn.Step();
			Assert.Null(Object.FindObjectOfType<HelpListPopup>());
			Assert.NotNull(Object.FindObjectOfType<Achievements>());

			achievements.OnBack();
			HelpParts entry = Open<HelpListPopup>(CommonMenuScene.Instance.OnHelpButton).GetComponentInChildren<HelpParts>();
			// Opened from the common menu, closing the description must take the help list down
			// with it.
			Open<HelpDescriptionPopup>(Get<Button>(entry, "button").onClick.Invoke).OnClose();
			StandIn.Step();
			Assert.Null(Object.FindObjectOfType<HelpListPopup>());
		}

		/// <summary>A registered player taps the title and reaches home, under the common menu.</summary>
		static CommonMenuScene Menu()
		{
			// Registration and avatar selection come before the title tap. After home is reached,
			// one more step lets anything started in that frame run before the menu is used.
			PlayerData.RegisterPlayer("Player");
			PlayerData.ChangeSelectAvatarId(1);
			GameBoot.Tap(Object.FindObjectOfType<UITitleScene>(), "OnTouch");
			// StepUntil gives up after 1000 frames and returns false, which fails the assert.
			Assert.True(StandIn.StepUntil(() => SceneChanger.CurrentScene == SceneChanger.eScene.HOME && CommonMenuScene.Instance != null, 1000));
			StandIn.Step();
			return CommonMenuScene.Instance;
		}

		/// <summary>A tap, then the popup it opened.</summary>
		static T Open<T>(Action tap) where T : Object
		{
			// Only one frame is stepped after the tap, so the popup must exist by then to be
			// found.
			tap();
			StandIn.Step();
			return Object.FindObjectOfType<T>();
		}

		/// <summary>
		/// Reads the named field through GameBoot.Get, so tests can check what a popup holds
		/// without going through its methods.
		/// </summary>
		static T Get<T>(object target, string field) { return GameBoot.Get<T>(target, field); }
	}
}
