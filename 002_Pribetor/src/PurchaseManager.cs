/*
 * Runs in-app purchasing and keeps a saved record of what the player owns. Purchase definitions
 * come from a master asset and are filtered by the player's region. Purchased flags live in a
 * static list that is loaded from and saved to local storage, and saves are also pushed to cloud
 * storage. InitializeAssetBundle and InitializeLoacalData must run before the ownership queries,
 * because purchasedManagementList is used without a null check. BuyProductID stores one pending
 * callback and product id, which ProcessPurchase or OnPurchaseFailed later consume and clear. When
 * usePurchase is false, purchases are simulated and most queries report success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.Linq;

public class PurchaseManager: SingletonMonoBehaviour<PurchaseManager>, IStoreListener
{
	#region パラメータ
	/// <summary>
	/// Set to false in Awake for non-production bundle identifiers, or in InitializePurchasing when
	/// no regional product has an Android id; after that, the dummy paths are taken.
	/// </summary>
	private bool usePurchase = true;

	/// <summary>
	/// Static and shared by every instance; the Get methods load it on first use.
	/// </summary>
	private static PurchaseMaster master;

	/// <summary>
	/// Assigned only in OnInitialized; IsInitialized treats both being non-null as ready.
	/// </summary>
	private static IStoreController storeController;
	private static IExtensionProvider storeExtensionProvider;

	/// <summary>
	/// Set only by RestorePurchases.
	/// </summary>
	private bool isRestored;

	/// <summary>
	/// Holds one pending purchase; a second BuyProductID call before completion overwrites the
	/// first callback.
	/// </summary>
	private Action<bool, string> currentAct;
	private string currentProductId;

	//--購入処理--
	//処理中
	public bool IsBusy {
		// True from the start of BuyProductID or RestorePurchases until a result callback or an
		// early failure resets it.
		get;
		private set;
	}

	//ローカルデータ
	private static List<PurchasedManagement> purchasedManagementList;

	//--購入一覧--
	//Product
	public static IStoreController StoreController {
		get{
			return storeController;
		}
	}
	//リストア済み
	public bool IsRestored {
		get{
			// With purchasing disabled, restore is reported as done even though RestorePurchases
			// did nothing.
			if(!usePurchase){
				return true;
			}
			return isRestored;
		}
	}
	#endregion

	#region 初期化
	/// <summary>
	/// Returns false when the asset has no master; the Get methods call this lazily but ignore the
	/// result.
	/// </summary>
	public static bool InitializeAssetBundle(){
		master = AssetBundleResouces.GetPurchaseMaster();
		if (master == null) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Always returns true; a missing save file leaves an empty list, so every purchased check is
	/// false.
	/// </summary>
	public static bool InitializeLoacalData(){
		purchasedManagementList = FileSaver.Load<List<PurchasedManagement>>(Global.purchasedManagementPath);
		if(purchasedManagementList == null) {
			purchasedManagementList = new List<PurchasedManagement>();
		}
		return true;
	}
	#endregion

	#region Get購入情報
	public static IEnumerable<PurchaseMaster.Purchase> GetPurchaseList(){
		if(master == null){
			InitializeAssetBundle();
		}
		var regionId = RegionManager.GetPlayerRegion().RegionId;
		// Only entries whose RegionId matches the player's region are returned.
		return master.PurchaseList.Where(p => regionId == p.RegionId);
	}

	public static PurchaseMaster.Purchase GetPurchase(int purchaseId){
		if(master == null){
			InitializeAssetBundle();
		}
		var regionId = RegionManager.GetPlayerRegion().RegionId;
		// Returns null when no entry in the player's region has this id.
		return master.PurchaseList.FirstOrDefault(p => regionId == p.RegionId && p.Id == purchaseId);
	}

	public static PurchaseMaster.Purchase GetPurchaseType(int packageId, PurchaseMaster.Purchase.eType type){
		if(master == null){
			InitializeAssetBundle();
		}
		var regionId = RegionManager.GetPlayerRegion().RegionId;
		// Returns the first regional entry matching both package and type, or null.
		return master.PurchaseList.FirstOrDefault(p => regionId == p.RegionId && p.PackageId == packageId && p.Type == type);
	}
	#endregion

	#region Set購入情報
	/// <summary>
	/// Checks the saved flag by purchase id only; there is no region filter here.
	/// </summary>
	public static bool IsPaied(int id){
		return purchasedManagementList.Any (c => c.PurchaseId == id && c.IsPurchased);
	}

	/// <summary>
	/// Checks are tried in order: built-in package, normal Pack, then PackDiscount. PackTrial and
	/// Single ownership never counts here.
	/// </summary>
	public static bool IsPaiedPack(int packageId){
		// まず、ビルトインパックの場合は絶対に購入していることにする
		PackageMaster.Package package = PackageManager.GetPackage(packageId);
		if (package != null && package.BuiltIn) {
			return true;
		}
		
		// 次に、通常購入フラグがオン
		PurchaseMaster.Purchase purchasePack = GetPurchaseType (packageId, PurchaseMaster.Purchase.eType.Pack);
		if (purchasePack != null && purchasedManagementList.Any (c => c.PurchaseId == purchasePack.Id && c.IsPurchased)) {
			return true;
		}
		
		// 最後に、割引購入フラグがオン
		PurchaseMaster.Purchase purchasePackDiscount = GetPurchaseType (packageId, PurchaseMaster.Purchase.eType.PackDiscount);
		if (purchasePackDiscount != null && purchasedManagementList.Any (c => c.PurchaseId == purchasePackDiscount.Id && c.IsPurchased)) {
			return true;
		}
		
		return false;
	}
	
	public static bool IsPaied(int packageId, PurchaseMaster.Purchase.eType type){
		var purchase = GetPurchaseType (packageId, type);
		if(purchase == null){
			return false;
		}
		return purchasedManagementList.Any (c => c.PurchaseId == purchase.Id && c.IsPurchased);
	}

	/// <summary>
	/// Looks up the Android id across every region's entries and uses the first match; an unknown
	/// id ends up ignored by the overload below.
	/// </summary>
	public static void SetPaied(string productId){
		//ローカルリストを更新する
		var purchase = master.PurchaseList.FirstOrDefault((PurchaseMaster.Purchase x) => x.PurchaseAndroidId == productId);
		SetPaied(purchase);
	}

	/// <summary>
	/// Idempotent: an already-paid id returns before the skin unlock and the save. An existing
	/// entry with the flag off is switched on; otherwise a new entry is appended. Each path saves
	/// exactly once.
	/// </summary>
	public static void SetPaied(PurchaseMaster.Purchase purchase){
		if(purchase == null){
			return;
		}
		var purchaseId = purchase.Id;
		if(IsPaied(purchaseId)){
			return;
		}
		// Only Single purchases unlock a skin, through SkinId.
		if(purchase.Type == PurchaseMaster.Purchase.eType.Single){
			SkinManager.SetUnlocked(purchase.SkinId);
		}
		for(var i = 0; i < purchasedManagementList.Count; i++){
			if(purchasedManagementList[i].PurchaseId == purchaseId){
				purchasedManagementList[i].IsPurchased = true;
				SavePurchased();
				return;
			}
		}
		var purchasedManagement = new PurchasedManagement(purchaseId);
		//購入したらフラグをONにする
		purchasedManagement.IsPurchased = true;
		purchasedManagementList.Add(purchasedManagement);
		SavePurchased();
	}

	/// <summary>
	/// The cloud variable is updated only when the local save reports success; Save fills assetPath
	/// through the ref parameter.
	/// </summary>
	public static void SavePurchased(){
		string assetPath = null;
		if(FileSaver.Save(Global.purchasedManagementPath, purchasedManagementList, ref assetPath)){
			Pribetor.CloudOnce.CloudVariables.PurchasedManagement = assetPath;
			AlletraCloud.Instance.SaveToClousStorage();
		}
	}

	/// <summary>
	/// Yields ids of entries whose flag is on, in list order.
	/// </summary>
	public static IEnumerable<int> GetValidPurchasedList(){
		return purchasedManagementList.Where(c => c.IsPurchased).Select(c => c.PurchaseId);
	}
	#endregion

	protected override void Awake() {
		// Production環境以外は購入を止める
		if (!EnvironmentManager.IsProdBundleIdentifier()) {
			usePurchase = false;
		}
		
		base.Awake ();
	}

	#region 購入処理
	// 購入の初期化
	public bool InitializePurchasing(){
		// Always returns true; readiness is known only later through IsInitialized, once
		// OnInitialized has fired.
		if(!usePurchase) {
			return true;
		}

		if (IsInitialized()) { return true; }
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		var googleConfiguration = builder.Configure <IGooglePlayConfiguration>();
		googleConfiguration.SetPublicKey ("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

		// Each regional entry with an Android id is registered as NonConsumable; entries without
		// one are skipped.
		foreach (var purchase in GetPurchaseList()) {
			if(string.IsNullOrEmpty(purchase.PurchaseAndroidId)){
				continue;
			}
			builder.AddProduct(purchase.PurchaseAndroidId, ProductType.NonConsumable);
		}
		// With no products to register, purchasing is turned off, so later calls use the dummy
		// paths.
		if(builder.products.Count > 0) {
			UnityPurchasing.Initialize (this, builder);
		} else {
			usePurchase = false;
		}

		return true;
	}
	
	public bool IsInitialized() {
		// Reports ready while purchasing is disabled.
		if (!usePurchase) { return true; }
		return storeController != null && storeExtensionProvider != null;
	}
	
	// --IStoreListener
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		// Called by the store once initialization succeeds; this is what makes IsInitialized true.
		storeController = controller;
		storeExtensionProvider = extensions;
	}
	
	public void OnInitializeFailed(InitializationFailureReason error) {
		// Only logged; the controller stays null, so BuyProductID keeps reporting failure.
		Debug.LogError ("OnInitializeFailed InitializationFailureReason:" + error);
	}
		
	// 購入処理
	public void BuyProductID(string productId, Action<bool, string> act) {
		Debug.Log ("BuyProductID : " + productId);
		// Set before branching; each immediate failure branch below resets it.
		IsBusy = true;

		// Completes synchronously through DummyProcessPurchase, so the callback fires before this
		// method returns.
		if (!usePurchase) {
			//購入を行わないのでダミー処理して終わる
			currentAct = act;
			currentProductId = productId;
			DummyProcessPurchase();
			return;
		}

		if (IsInitialized()) { 
			Product product = storeController.products.WithID(productId);
			
			// The product must exist in the store catalogue and be available for sale.
			if (product != null && product.availableToPurchase) {
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				currentAct = act;
				currentProductId = productId;
				// Asynchronous: the outcome arrives through ProcessPurchase or OnPurchaseFailed,
				// which invoke the stored callback.
				storeController.InitiatePurchase(product);
			}
			else {
				Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				IsBusy = false; 
				if(act != null){
					act(false, LocalizeManager.Text("PURCHASE_FAILED_DESC"));
				}
			}
		} 
		else {
			Debug.LogError("BuyProductID FAIL. Not initialized.");
			IsBusy = false; 
			if(act != null){
				act(false, LocalizeManager.Text("PURCHASE_FAILED_DESC"));
			}
		}
	}
	
	// DummyPurchaseの場合
	public void DummyProcessPurchase() {
		Debug.Log("DummyProcessPurchase: Product: " + currentProductId);
		// Marks the stored product id as paid, reports success, then clears the pending state.
		IsBusy = false;
		
		//ローカルリストを更新する
		SetPaied(currentProductId);
		if(currentAct != null){
			currentAct(true, string.Empty);
		}
		currentAct = null;
		currentProductId = string.Empty;
	}

	// IAP での買取処理	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		Debug.Log(string.Format("ProcessPurchase: Product: '{0}'", args.purchasedProduct.definition.id));
		// Reset first, so the manager is no longer busy whatever the validation outcome.
		IsBusy = false;
		
		// 購入商品を検証する
		CrossPlatformValidator validator = new CrossPlatformValidator(UnityEngine.Purchasing.Security.GooglePlayTangle.Data(), UnityEngine.Purchasing.Security.AppleTangle.Data(), Application.bundleIdentifier);
		
		try {
			// An invalid receipt reports failure and returns Complete, so content is not unlocked
			// for this delivery.
			validator.Validate (args.purchasedProduct.receipt);
		} catch (IAPSecurityException e) {
			Debug.LogException (e);
			Debug.LogError ("Invalid receipt, not unlocking content");
			if(currentAct != null){
				currentAct(false, "レシートが正しくありません");
			}
			return PurchaseProcessingResult.Complete;
		}

		//ローカルリストを更新する
		SetPaied(args.purchasedProduct.definition.id);

		Product product;
		// Analytics are recorded only for a purchase started through BuyProductID; a delivery with
		// no pending id is still marked paid, but is not tracked.
		if (!string.IsNullOrEmpty (currentProductId)) {
			product = storeController.products.WithID (currentProductId);
			MetapsAnalyticsScript.TrackPurchase (currentProductId, (double)product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
		}

		if (currentAct != null) {
			currentAct(true, string.Empty);
		}
		currentAct = null;
		currentProductId = string.Empty;
		
		// Complete tells the store the purchase is finished and need not be delivered again.
		return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		// Reports the failure through the pending callback and clears it.
		IsBusy = false;
		if(currentAct != null){
			currentAct(false, LocalizeManager.Text("PURCHASE_FAILED_DESC"));
		}
		currentAct = null;
		currentProductId = string.Empty;
	}
	
	// リストア
	public void RestorePurchases() {
		// Returns without changing state when purchasing is disabled.
		if(!usePurchase){
			return;
		}
		// リストア処理中です
		IsBusy = true;
		
		if (!IsInitialized()) {
			// リストア 失敗
			Debug.LogError("RestorePurchases FAIL. Not initialized.");
			IsBusy = false;
			return;
		}
		
		// On Apple platforms the restore goes through the Apple extension; restored purchases
		// arrive through ProcessPurchase.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			// ios用リストア処理
			IAppleExtensions apple = storeExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) => {
				// リストアが終了した際にコールバック される
				IsBusy = false;
				if(result) {
					isRestored = true;
				}
				else {
					Debug.LogError("RestorePurchases FAIL. Failed RestoreTransactions.");
				}
			});
		} else {
			// android用リストア処理 // 非対応
			IsBusy = false;
			// Other platforms are marked restored at once, with no store request.
			isRestored = true;
		}
	}
	
	// レシート確認
	public bool HasReceipt(string purchaseId) {
		// Disabled purchasing reports a receipt; a missing controller or an unknown id reports
		// none.
		if(!usePurchase){
			return true;
		}
		if(storeController == null) {
			return false;
		}
		
		// 対象IDのレシートがあれば有効
		for(int i = 0; i < storeController.products.all.Length; i++) {
			if(storeController.products.all [i].definition.id == purchaseId) {
				return storeController.products.all [i].hasReceipt;
			}
		}
		
		return false;
	}

	/// <summary>
	/// With purchasing disabled, production bundles get an empty string and others get a fixed
	/// display price.
	/// </summary>
	public string GetProductPrice(string productId){
		if(!usePurchase){
			if(EnvironmentManager.IsProdBundleIdentifier()){
				return string.Empty;
			}
			return "¥666";
		}
		
		if (!IsInitialized()) {
			// Returns a message in place of a price when the store is not ready.
			return "you can not get product";
		}
		
		Product item = storeController.products.WithID (productId);
		// The store's localized price string, in the player's currency format.
		return item.metadata.localizedPriceString;
	}
	
	public string GetProductName(string productId){
		if(!usePurchase){
			return string.Empty;
		}

		if (!IsInitialized()) {
			return "you can not get product";
		}
		
		Product item = storeController.products.WithID (productId);
		// The store's localized product title.
		return item.metadata.localizedTitle;
	}
	#endregion
}
