using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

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
