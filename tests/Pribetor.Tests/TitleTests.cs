using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
			Title().OnTouch();
			// Registered under the default name, owning the first two avatars, and straight into album 1 on easy.
			Assert.True(PlayerData.IsPlayerRegistered());
			Assert.Equal("LUMI", PlayerData.GetPlayerName());
			Assert.NotNull(PlayerData.GetAvatarStatus(2));
			Assert.Equal(1, GameInfomationManager.PackageId);
			Assert.Equal(PlayerData.eGameMode.ALBUM, GameInfomationManager.GameMode);
			Assert.Equal(PlayerData.eGameLevel.EASY, GameInfomationManager.GameLevel);
			Assert.True(StandIn.StepUntil(() => SceneManager.GetSceneByName("Game").isLoaded, 300));

			GameBoot.ToTitle();
			Title().OnTouch();
			Assert.True(StandIn.StepUntil(() => SceneManager.GetSceneByName("UIHomeScene").isLoaded, 300));
			Assert.False(SceneManager.GetSceneByName("Game").isLoaded);
		}

		[Fact]
		public void DeleteDataClearsTheSavesSoTheNextStartMeetsANewPlayer()
		{
			GameBoot.ToTitle(true, true);
			PlayerData.RegisterPlayer("Ann");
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
			Title().OnTouch();
			Assert.True(StandIn.StepUntil(() => SceneManager.GetSceneByName("Game").isLoaded, 300));
			SceneChanger.BackFromGame();
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<UIWelcomeScene>() != null, 300));
			StandIn.Step();
			// The dialog prefab holds a Text of its own for each text, its title too.
			GameBoot.Parts(Resources.Load<GameObject>("Popup/DialogPopup").GetComponent<DialogPopup>());
			var welcome = Object.FindObjectOfType<UIWelcomeScene>();
			GameBoot.Set(welcome, "avatarTransformList", new List<RectTransform> { new GameObject("1").AddComponent<RectTransform>(), new GameObject("2").AddComponent<RectTransform>() });
			welcome.OnAvatar(2);
			welcome.OnNextButton();

			welcome.InputName("");
			Assert.False(GameBoot.Get<GameObject>(welcome, "nameButton").activeSelf);	// no next button to tap
			welcome.OnNextButton();
			Assert.Equal(LocalizeManager.Text("ERROR_NO_NAME_TITLE"), DialogTitle());
			Object.FindObjectOfType<DialogPopup>().OnCancelClick();
			StandIn.Step();
			welcome.InputName("Mr ngword");
			welcome.OnNextButton();
			Assert.Equal(LocalizeManager.Text("ERROR_CONTAIN_BLOCK_WORD_NAME_TITLE"), DialogTitle());
			Object.FindObjectOfType<DialogPopup>().OnCancelClick();
			StandIn.Step();
			Assert.Equal(UIWelcomeScene.ePageId.InputName, welcome.currentPageId);

			welcome.InputName("Ann");
			welcome.OnNextButton();
			Assert.Null(Object.FindObjectOfType<DialogPopup>());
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
			PlayerData.RegisterPlayer("Ann");
			Title().OnTouch();
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<CommonMenuScene>() != null, 300));
			// What the screen's scene file and the package hold: a page of three icons, and the avatars' models.
			GameObject page = StandIn.RegisterPrefab("Test/AvatarPage", typeof(UISetAvatarIconContents));
			var icons = new List<UISetAvatarIcon>();
			for (int i = 0; i < 3; i++) {
				GameObject icon = StandIn.RegisterPrefab("Test/AvatarIcon", typeof(UISetAvatarIcon));
				icon.transform.SetParent(page.transform);
				icons.Add(icon.GetComponent<UISetAvatarIcon>());
			}
			GameBoot.Set(page.GetComponent<UISetAvatarIconContents>(), "avatarIcons", icons);
			foreach (string model in new[] { "GameAvatar_Alpha_2", "GameAvatar_Beta_2" }) { StandIn.RegisterPrefab(model, typeof(Animator), typeof(AvatarAnimator)); }
			((IDictionary)typeof(AssetBundleAvatar).GetField("gameAvatarPrefabObjectDic", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			GameBoot.Hold<UISetAvatarScene>(s => GameBoot.Set(s, "avatarIconContents", page.GetComponent<UISetAvatarIconContents>()));

			Object.FindObjectOfType<CommonMenuScene>().OnSelectAvterButton();
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<UISetAvatarScene>() != null, 300));
			StandIn.Step();
			var avatars = Object.FindObjectOfType<UISetAvatarScene>();
			var shown = GameBoot.Get<List<UISetAvatarIconContents>>(avatars, "contentList")[0];
			GameBoot.Get<Button>(shown.GetAvatarIcon(2), "button").onClick.Invoke();	// avatar 3: in package 1, not owned
			avatars.OnClickAvatarSet();
			Assert.Equal(1, PlayerData.GetSelectAvatarId());
			GameBoot.Get<Button>(shown.GetAvatarIcon(1), "button").onClick.Invoke();
			avatars.OnClickAvatarSet();
			Assert.Equal(2, PlayerData.GetSelectAvatarId());
			Assert.Equal(SceneChanger.eScene.HOME, SceneChanger.CurrentScene);
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<UISetAvatarScene>() == null, 100));
		}

		static UITitleScene Title() { return Object.FindObjectOfType<UITitleScene>(); }

		static string DialogTitle() { return GameBoot.Get<Text>(Object.FindObjectOfType<DialogPopup>(), "titleText").text; }
	}
}
