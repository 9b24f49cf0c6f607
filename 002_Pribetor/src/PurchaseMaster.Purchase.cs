/*
 * Describes one purchasable item loaded from the master. Type arrives as an int and is cast to
 * eType. All fields are read-only through getters. DisplayName and Description pass their stored
 * keys through LocalizeManager.Text on every read, so they follow the current language.
 */
using UnityEngine;

/// <summary>
/// PurchaseManager上で扱うマスタを定義
/// </summary>
public partial class PurchaseMaster: ScriptableObject
{
	/// <summary>
	/// Serializable so Unity can store the list inside the master asset.
	/// </summary>
	[System.Serializable]
	public class Purchase
	{
		[SerializeField]
		private int id;
		[SerializeField]
		private string purchaseName;
		[SerializeField]
		private string displayName;
		[SerializeField]
		private string description;
		[SerializeField]
		private int regionId;
		[SerializeField]
		private eType type;
		[SerializeField]
		private int packageId;
		[SerializeField]
		private int skinId;
		/// <summary>
		/// Used as the store product id, both when products are registered and when SetPaied looks
		/// an item up.
		/// </summary>
		[SerializeField]
		private string purchaseAndroidId;
		[SerializeField]
		private string purchaseIosId;
		[SerializeField]
		private string url;
		[SerializeField]
		private bool isWebView;
		[SerializeField]
		private int version;

		/// <summary>
		/// The int type is cast without a range check; for example, 5 becomes an eType value that
		/// matches none of the named types.
		/// </summary>
		public Purchase(int id, string purchaseName, string displayName, string description, int regionId, int type, int packageId, int skinId, string purchaseAndroidId, string purchaseIosId, string url, bool isWebView, int version){
			this.id = id;
			this.purchaseName = purchaseName;
			this.displayName = displayName;
			this.description = description;
			this.regionId = regionId;
			this.type = (eType)type;
			this.packageId = packageId;
			this.skinId = skinId;
			this.purchaseAndroidId = purchaseAndroidId;
			this.purchaseIosId = purchaseIosId;
			this.url = url;
			this.isWebView = isWebView;
			this.version = version;
		}

		public int Id { get { return id; } }
		public string PurchaseName { get { return purchaseName; } }
		//ローカライズ
		public string DisplayName { get { return LocalizeManager.Text(displayName); } }
		//ローカライズ
		public string Description { get { return LocalizeManager.Text(description); } }
		public int RegionId { get { return regionId; } }
		public eType Type { get { return type; } }
		public int PackageId { get { return packageId; } }
		public int SkinId { get { return skinId; } }
		public string PurchaseAndroidId { get { return purchaseAndroidId; } }
		public string PurchaseIosId { get { return purchaseIosId; } }
		public string Url { get { return url; } }
		public bool IsWebView { get { return isWebView; } }
		public int Version { get { return version; } }

		/// <summary>
		/// Pack and PackDiscount count toward package ownership in IsPaiedPack, and Single unlocks
		/// the skin given by SkinId.
		/// </summary>
		public enum eType
		{
			// ガチャ購入用
			None = 0,			//指定なし
			Pack = 1,			//通常
			PackTrial = 2,		//おためし
			PackDiscount = 3,	//割引
			// スキン購入用
			Single = 4,
		}
	}
}
