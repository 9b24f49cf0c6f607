using System;
using System.Collections.Generic;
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
	/// the host's table builds it, with what the scene file holds beyond the placeholders (the pages of its scroll views
	/// and the prefabs it fills them from) set by a root that starts before the screen.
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
			UISelectModeScene select = Screen<UISelectModeScene>(4);
			var selector = GameBoot.Get<ScrollSnap>(select, "selector");

			selector.snapIndex = 2;	// Hard: still locked
			select.OnPlayButton();
			Assert.False(StandIn.StepUntil(() => started != null, 300));

			selector.snapIndex = 1;
			select.OnPlayButton();
			Assert.True(StandIn.StepUntil(() => started != null, 300));
			Assert.Equal(new[] { "ALBUM", "1", "NORMAL", "-1" }, started);
		}

		[Fact]
		public void TheSkinChosenIsPlayedAndALockedOneCannotBe()
		{
			UIHomeScene home = Home();
			SkinManager.SetUnlocked(2);	// as an achievement's reward does
			// The skin list prefab: a slot (its image, button and SingleSkin) for each skin of a package.
			GameObject list = StandIn.RegisterPrefab("Test/SkinList", typeof(SingleSkinListView));
			var slots = new List<RectTransform>();
			for (int i = 0; i < 3; i++) {
				GameObject slot = StandIn.RegisterPrefab("Test/Skin", typeof(Image), typeof(Button), typeof(SingleSkin));
				slot.transform.SetParent(list.transform, false);
				slots.Add((RectTransform)slot.transform);
			}
			GameBoot.Set(list.GetComponent<SingleSkinListView>(), "contentsTransformList", slots);
			GameBoot.Hold<UISingleSkinScene>(s => GameBoot.Set(s, "contentPrefab", list));
			home.OnSingleSkin();
			UISingleSkinScene single = Screen<UISingleSkinScene>(0);
			var play = GameBoot.Get<GameObject>(single, "playButtonObject");

			Choose(3);
			Assert.False(play.activeSelf);
			Choose(2);
			Assert.True(play.activeSelf);
			single.OnPlayButton();
			Assert.True(StandIn.StepUntil(() => started != null, 300));
			Assert.Equal(new[] { "SINGLE_SKIN", "1", "ENDLESS", "2" }, started);
		}

		[Fact]
		public void AnUnpaidTrialOffersItsPurchaseWhichEndsUnpaid()
		{
			UIHomeScene home = Home();
			GameBoot.Get<ScrollSnap>(home, "selector").snapIndex = 1;	// package 2's page
			StandIn.Step();
			// The package popup prefab's skin rows.
			PackageSkinList rows = Resources.Load<GameObject>("Popup/PackagePopup").GetComponentInChildren<PackageSkinList>(true);
			GameBoot.Set(rows, "skinContentObj", StandIn.RegisterPrefab("Test/PackageSkin", typeof(PackageSkinDescription)));
			Tap(2);	// unpaid: its package popup, not the mode select
			StandIn.Step(5);
			Assert.NotNull(Object.FindObjectOfType<PackagePopup>());
			Assert.Null(Object.FindObjectOfType<UISelectModeScene>());
			Assert.True(GameBoot.Get<GameObject>(home, "pickUpButtonOff").activeSelf);
			home.OnPickUpOff();
			UIPickUpScene pickUp = Screen<UIPickUpScene>(0);
			Assert.False(GameBoot.Get<GameObject>(pickUp, "playButtonObject").activeSelf);
			Assert.True(GameBoot.Get<GameObject>(GameBoot.Get<PickUpSkinView>(pickUp, "pickUpSkinView"), "purchaseButton").activeSelf);

			// The dialog prefab's texts, each a Text of its own (its title apart from its message).
			GameBoot.Parts(Resources.Load<GameObject>("Popup/DialogPopup").GetComponent<DialogPopup>());
			pickUp.OnClickPurchaseButton();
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

		/// <summary>The home screen, reached by a tap on the title, with a page prefab per package.</summary>
		UIHomeScene Home()
		{
			GameObject page = StandIn.RegisterPrefab("Test/HomePackage", typeof(Image), typeof(HomePackage));
			GameBoot.Hold<UIHomeScene>(s => GameBoot.Set(s, "contentPrefab", page));
			Object.FindObjectOfType<UITitleScene>().OnTouch();
			return Screen<UIHomeScene>(0);
		}

		/// <summary>A tap on the home page of a package, through its button.</summary>
		static void Tap(int packageId)
		{
			HomePackage page = Object.FindObjectsOfType<HomePackage>().First(p => p.PackageId == packageId);
			GameBoot.Get<Button>(page, "button").onClick.Invoke();
		}

		/// <summary>A screen once started; its scene's scroll view holds the given number of pages.</summary>
		static T Screen<T>(int pages) where T : MonoBehaviour
		{
			if (pages > 0) { GameBoot.Hold<T>(s => { for (int i = 0; i < pages; i++) { new GameObject("Page" + i).transform.SetParent(Content(s), false); } }); }
			T screen = null;
			Assert.True(StandIn.StepUntil(() => (screen = Object.FindObjectOfType<T>()) != null, 100), typeof(T).Name + " not loaded");
			StandIn.Step();
			return screen;
		}

		static Transform Content(MonoBehaviour screen) { return GameBoot.Get<ScrollSnap>(screen, "selector").scrollRect.content; }
	}
}
