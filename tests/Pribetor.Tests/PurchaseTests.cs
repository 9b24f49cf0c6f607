using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Pribetor.Tests
{
	/// <summary>Packs are bought through PurchaseManager over the billing stand-in, which answers unpaid.</summary>
	[Collection("Game")]
	public class PurchaseTests
	{
		const string Declined = "com.example.game.intl.pack001";
		const string Paid = "com.example.game.intl.pack002";

		// The master bundle as the game downloads it: two packs on sale in the player's region (4), each with its Android product id.
		const string Master = @"{
	""PurchaseMaster"": { ""version"": 1, ""purchaseList"": [
		{ ""id"": 101, ""regionId"": 4, ""type"": 1, ""packageId"": 1, ""purchaseAndroidId"": """ + Declined + @""" },
		{ ""id"": 102, ""regionId"": 4, ""type"": 1, ""packageId"": 2, ""purchaseAndroidId"": """ + Paid + @""" } ] },
	""PackageMaster"": { ""packageList"": [ { ""id"": 1 }, { ""id"": 2 } ] },
	""RegionMaster"": { ""regionList"": [ { ""regionId"": 4, ""regionName"": ""Global"", ""packageIdList"": [ 1, 2 ] } ] },
	""CountryMaster"": { }
}";

		/// <summary>What GlobalInitializer and the scene set up: masters from the master bundle, no purchase record,
		/// the cloud save, and a manager whose store has initialized.</summary>
		static PurchaseManager Boot()
		{
			StandIn.DestroyAll();
			// The store lives as long as the process: each test starts with the one its own manager sets up.
			GameBoot.NewProcess(typeof(PurchaseManager));
			new GameObject("AlletraCloud").AddComponent<AlletraCloud>();
			Directory.CreateDirectory(Global.PackageDirPath);
			File.Delete(Global.purchasedManagementPath);
			File.WriteAllText(Global.MasterAssetBundlePath, Master);
			AssetBundleResouces.InitMasterAssets();
			File.Delete(Global.MasterAssetBundlePath);
			LocalizeManager.Initialize();
			PlayerData.Initialize();
			PackageManager.InitializeAssetBundle();
			RegionManager.Initialize();
			Assert.True(PurchaseManager.InitializeAssetBundle());
			PurchaseManager.InitializeLoacalData();
			PurchaseManager manager = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
			manager.InitializePurchasing();
			Assert.False(manager.IsInitialized()); // the store answers later: purchases are not free
			Assert.True(StandIn.StepUntil(manager.IsInitialized, 5));
			return manager;
		}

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
			Assert.False(PurchaseManager.IsPaiedPack(1));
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
			Assert.False(PurchaseManager.IsPaiedPack(1) || PurchaseManager.IsPaiedPack(2));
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
			Assert.False(PurchaseManager.IsPaiedPack(1));
			// A restart reads the record back from its file.
			PurchaseManager.InitializeLoacalData();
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
			Assert.False(PurchaseManager.IsPaiedPack(1));
			StandIn.Step(); // the store's own answer
		}
	}
}
