using System;
using System.Linq;
using Mobcast.Coffee.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>
	/// Home, mode select, single skin and pick-up: the screens a registered player picks a game on, each in its scene as
	/// the host's table builds it.
	/// </summary>
	[Collection("Game")]
	public class HomeTests : IDisposable
	{
		/// <summary>The game's mode, package, level and skin when the Game scene is asked for; null while it isn't.</summary>
		string[] started;

		public HomeTests()
		{
			GameBoot.ToTitle(online: true, fresh: true);
			// A registered player, set as the title registers a new one.
			PlayerData.ChangeSelectAvatarId(1);
			PlayerData.RegisterPlayer("Ann");
			StandIn.SceneLoaded += OnSceneLoaded;
		}

		public void Dispose()
		{
			StandIn.SceneLoaded -= OnSceneLoaded;
			StandIn.DestroyAll();
		}

		void OnSceneLoaded(string name, LoadSceneMode mode)
		{
			if (name == "Game") {
				started = new[] { GameInfomationManager.GameMode.ToString(), GameInfomationManager.PackageId.ToString(), GameInfomationManager.GameLevel.ToString(), GameInfomationManager.SkinId.ToString() };
			}
		}

		[Fact]
		public void ThePackageAndLevelChosenReachTheGameAndALockedLevelDoesNotStart()
		{
			Home();
			PackageStateManager.UnLockLevel(1);	// Normal, as clearing Easy does
			Tap(1);
			UISelectModeScene select = Screen<UISelectModeScene>();
			var selector = GameBoot.Get<ScrollSnap>(select, "selector");

			var play = GameBoot.Get<GameObject>(select, "playButton");

			selector.snapIndex = 2;	// Hard: still locked, its play button hidden
			StandIn.Step();
			Assert.False(play.activeSelf);
			Assert.NotNull(Taps.Tap(select, "OnPlayButton"));
			Assert.False(StandIn.StepUntil(() => started != null, 300));

			selector.snapIndex = 1;
			StandIn.Step();
			Assert.True(play.activeSelf);
			GameBoot.Tap(select, "OnPlayButton");
			Assert.True(StandIn.StepUntil(() => started != null, 300));
			Assert.Equal(new[] { "ALBUM", "1", "NORMAL", "-1" }, started);
		}

		[Fact]
		public void TheSkinChosenIsPlayedAndALockedOneCannotBe()
		{
			UIHomeScene home = Home();
			SkinManager.SetUnlocked(2);	// as an achievement's reward does
			GameBoot.Tap(home, "OnSingleSkin");
			UISingleSkinScene single = Screen<UISingleSkinScene>();
			var play = GameBoot.Get<GameObject>(single, "playButtonObject");

			Choose(3);
			Assert.False(play.activeSelf);
			Assert.NotNull(Taps.Tap(single, "OnPlayButton"));
			Choose(2);
			Assert.True(play.activeSelf);
			GameBoot.Tap(single, "OnPlayButton");
			Assert.True(StandIn.StepUntil(() => started != null, 300));
			Assert.Equal(new[] { "SINGLE_SKIN", "1", "ENDLESS", "2" }, started);
		}

		[Fact]
		public void AnUnpaidTrialOffersItsPurchaseWhichEndsUnpaid()
		{
			UIHomeScene home = Home();
			GameBoot.Get<ScrollSnap>(home, "selector").snapIndex = 1;	// package 2's page
			StandIn.Step();
			Tap(2);	// unpaid: its package popup, not the mode select
			StandIn.Step(5);
			Assert.NotNull(Object.FindObjectOfType<PackagePopup>());
			Assert.Null(Object.FindObjectOfType<UISelectModeScene>());
			Assert.True(GameBoot.Get<GameObject>(home, "pickUpButtonOff").activeSelf);
			GameBoot.Tap(home, "OnPickUpOff");
			UIPickUpScene pickUp = Screen<UIPickUpScene>();
			Assert.False(GameBoot.Get<GameObject>(pickUp, "playButtonObject").activeSelf);
			Assert.True(GameBoot.Get<GameObject>(GameBoot.Get<PickUpSkinView>(pickUp, "pickUpSkinView"), "purchaseButton").activeSelf);

			GameBoot.Tap(pickUp, "OnClickPurchaseButton");
			DialogPopup dialog = null;
			Assert.True(StandIn.StepUntil(() => (dialog = Object.FindObjectOfType<DialogPopup>()) != null, 30));
			Assert.Equal(LocalizeManager.Text("PURCHASE_TRIAL_FAILED_TITLE"), GameBoot.Get<Text>(dialog, "titleText").text);
			Assert.False(PurchaseManager.IsPaied(2, PurchaseMaster.Purchase.eType.PackTrial));
			Assert.False(PurchaseManager.IsPaiedPack(2));
		}

		/// <summary>A tap on a skin of the single skin screen's list.</summary>
		static void Choose(int skinId)
		{
			GameBoot.Get<Button>(Object.FindObjectsOfType<SingleSkin>().First(s => s.SkinId == skinId), "button").onClick.Invoke();
		}

		/// <summary>The home screen, reached by a tap on the title.</summary>
		internal static UIHomeScene Home()
		{
			GameBoot.Tap(Object.FindObjectOfType<UITitleScene>(), "OnTouch");
			return Screen<UIHomeScene>();
		}

		/// <summary>A tap on the home page of a package, through its button.</summary>
		static void Tap(int packageId)
		{
			HomePackage page = Object.FindObjectsOfType<HomePackage>().First(p => p.PackageId == packageId);
			GameBoot.Get<Button>(page, "button").onClick.Invoke();
		}

		/// <summary>A screen once started.</summary>
		internal static T Screen<T>() where T : MonoBehaviour
		{
			T screen = null;
			Assert.True(StandIn.StepUntil(() => (screen = Object.FindObjectOfType<T>()) != null, 100), typeof(T).Name + " not loaded");
			StandIn.Step();
			return screen;
		}
	}
}
