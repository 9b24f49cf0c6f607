using System;
using System.Reflection;
using Mobcast.Coffee.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>Packs are bought through the launched game's PurchaseManager over the billing stand-in, which answers unpaid.</summary>
	[Collection("Game")]
	public class PurchaseTests : IDisposable
	{
		// Package 2's pack and its trial, on sale in the player's region in the master the content server ships.
		const string Declined = "com.example.game.intl.pack002.trial";
		const string Paid = "com.example.game.intl.pack002";

		/// <summary>A new launch of the app from an empty data folder, to the title: its store has initialized.</summary>
		static PurchaseManager Boot()
		{
			GameBoot.ToTitle(fresh: true);
			PurchaseManager manager = PurchaseManager.Instance;
			Assert.True(manager.IsInitialized());
			return manager;
		}

		public void Dispose() { StandIn.DestroyAll(); }

		[Fact]
		public void BuyingAPackIsDeclinedAndLeavesItUnpaid()
		{
			PurchaseManager manager = Boot();
			bool? ok = null;
			string text = null;
			manager.BuyProductID(Declined, (r, m) => { ok = r; text = m; });
			Assert.True(manager.IsBusy);
			Assert.True(StandIn.StepUntil(() => ok.HasValue, 5));
			Assert.False(ok.Value);
			Assert.Equal(LocalizeManager.Text("PURCHASE_FAILED_DESC"), text);
			Assert.False(manager.IsBusy);
			Assert.False(PurchaseManager.IsPaied(2, PurchaseMaster.Purchase.eType.PackTrial));
		}

		[Fact]
		public void RestoreFindsNothingToUnlock()
		{
			PurchaseManager manager = Boot();
			manager.RestorePurchases();
			Assert.True(StandIn.StepUntil(() => !manager.IsBusy, 5));
			Assert.True(manager.IsRestored);
			// The option popup then unlocks each purchase that has a receipt: none has.
			foreach (PurchaseMaster.Purchase purchase in PurchaseManager.GetPurchaseList()) {
				Assert.False(manager.HasReceipt(purchase.PurchaseAndroidId));
			}
			Assert.Empty(PurchaseManager.GetValidPurchasedList());
			Assert.False(PurchaseManager.IsPaiedPack(2));
		}

		[Fact]
		public void APaidProductUnlocksItsPackAndTheRecordIsKept()
		{
			PurchaseManager manager = Boot();
			StandIn.SetProductPaid(Paid);
			bool? ok = null;
			string text = null;
			manager.BuyProductID(Paid, (r, m) => { ok = r; text = m; });
			Assert.True(StandIn.StepUntil(() => ok.HasValue, 5));
			Assert.True(ok.Value);
			Assert.Equal(string.Empty, text);
			Assert.True(PurchaseManager.IsPaiedPack(2));
			Assert.False(PurchaseManager.IsPaied(2, PurchaseMaster.Purchase.eType.PackTrial));
			// The next launch reads the record back from its file.
			GameBoot.ToTitle();
			Assert.True(PurchaseManager.IsPaiedPack(2));
		}

		[Fact]
		public void ThePickUpPlaysItsTrialOnlyOnceItIsPaidFor()
		{
			Boot();
			PlayerData.RegisterPlayer("Ann");
			UIPickUpScene pickUp = PickUp("OnPickUpOff");
			Assert.False(GameBoot.Get<GameObject>(pickUp, "playButtonObject").activeSelf);
			Assert.NotNull(Taps.Tap(pickUp, "OnPlayButton"));

			StandIn.SetProductPaid(Declined);
			GameBoot.Tap(pickUp, "OnClickPurchaseButton");
			DialogPopup dialog = null;
			Assert.True(StandIn.StepUntil(() => (dialog = Object.FindObjectOfType<DialogPopup>()) != null, 30));
			Assert.Equal(LocalizeManager.Text("PURCHASE_TRIAL_SUCCESS_TITLE"), GameBoot.Get<Text>(dialog, "titleText").text);
			dialog.OnCancelClick();	// its OK restarts the game
			Assert.True(StandIn.StepUntil(() => GlobalInitializer.IsInited && GameBoot.TapToStartShown(), 5000));
			Assert.Null(Taps.Tap(PickUp("OnPickUpOn"), "OnPlayButton"));
			Assert.True(StandIn.StepUntil(() => SceneManager.GetSceneByName("Game").isLoaded, 300));
		}

		/// <summary>From the title, home's page of package 2 and its pick-up button, to the trial's pick-up screen.</summary>
		static UIPickUpScene PickUp(string pickUpButton)
		{
			UIHomeScene home = HomeTests.Home();
			GameBoot.Get<ScrollSnap>(home, "selector").snapIndex = 1;
			StandIn.Step();
			GameBoot.Tap(home, pickUpButton);
			return HomeTests.Screen<UIPickUpScene>();
		}

		[Fact]
		public void AForgedReceiptUnlocksNothing()
		{
			PurchaseManager manager = Boot();
			bool? ok = null;
			string text = null;
			manager.BuyProductID(Declined, (r, m) => { ok = r; text = m; });
			// Before the store answers, a purchase event arrives with a receipt the store never issued.
			Product product = PurchaseManager.StoreController.products.WithID(Declined);
			typeof(Product).GetProperty("receipt").SetValue(product, "{\"Store\":\"GooglePlay\",\"TransactionID\":\"forged\",\"Payload\":\"" + Declined + "\"}");
			var args = (PurchaseEventArgs)Activator.CreateInstance(typeof(PurchaseEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { product }, null);
			Assert.Equal(PurchaseProcessingResult.Complete, manager.ProcessPurchase(args));
			Assert.False(ok.Value);
			Assert.Equal("レシートが正しくありません", text);
			Assert.False(PurchaseManager.IsPaied(2, PurchaseMaster.Purchase.eType.PackTrial));
			StandIn.Step(); // the store's own answer
		}
	}
}
