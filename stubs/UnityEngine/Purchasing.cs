// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security), a billing service that answers
// unpaid: the store initializes with the products the game adds, each is available to purchase, every purchase ends
// in OnPurchaseFailed and restore finds nothing. Only StandIn.SetProductPaid (a test's own call) makes a product
// paid for; its purchase then comes back through ProcessPurchase with a receipt this store issued, the only kind
// of receipt CrossPlatformValidator accepts; a new store starts with nothing paid. Results come on the next frame,
// as a store answers later.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum InitializationFailureReason { }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { T GetExtension<T>(); }
	public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
	public interface IGooglePlayConfiguration { void SetPublicKey(string key); }
	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id) { this.id = id; }
		public string id { get; private set; }
		public string storeSpecificId { get { return id; } }
		public override bool Equals(object obj) { return obj is ProductDefinition d && d.id == id; }
		public override int GetHashCode() { return id.GetHashCode(); }
	}

	/// <summary>The stand-in's catalogue: every product costs 0.99 USD, shown as the price text "USD 0.99", and is
	/// titled by its product id.</summary>
	public class ProductMetadata
	{
		public string localizedPriceString = "USD 0.99";
		public string localizedTitle;
		public decimal localizedPrice = 0.99m;
		public string isoCurrencyCode = "USD";
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata { localizedTitle = definition.id };
		}
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] all) { this.all = all; }
		public Product[] all { get; private set; }
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; private set; }
	}

	public class ConfigurationBuilder
	{
		internal readonly StandInStore store = new StandInStore();
		public HashSet<ProductDefinition> products { get; private set; }

		ConfigurationBuilder() { products = new HashSet<ProductDefinition>(); }

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
		public T Configure<T>() { return (T)(object)store; }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StandInStore store = builder.store;
			StandInStore.paid.Clear();
			store.listener = listener;
			store.products = new ProductCollection(builder.products.Select(d => new Product(d)).ToArray());
			StandIn.NextFrame(() => listener.OnInitialized(store, store));
		}
	}

	/// <summary>The store: controller, extensions and configuration in one.</summary>
	internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
	{
		/// <summary>Products a test has set to be paid for (StandIn.SetProductPaid).</summary>
		internal static readonly HashSet<string> paid = new HashSet<string>();
		/// <summary>Receipts this store issued for paid purchases.</summary>
		internal static readonly HashSet<string> issued = new HashSet<string>();

		internal IStoreListener listener;
		public ProductCollection products { get; internal set; }

		public void InitiatePurchase(Product product)
		{
			StandIn.NextFrame(() => {
				if (!paid.Contains(product.definition.id)) {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.receipt = JsonConvert.SerializeObject(new { store = "stand-in", transaction = Guid.NewGuid().ToString("N"), product = product.definition.id });
				issued.Add(product.receipt);
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}

		public T GetExtension<T>() { return (T)(object)this; }
		public void RestoreTransactions(Action<bool> callback) { StandIn.NextFrame(() => callback(true)); }
		public void SetPublicKey(string key) { }
	}
}

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		/// <summary>Accepts only a receipt the store issued for a paid purchase.</summary>
		public void Validate(string unityIAPReceipt)
		{
			if (unityIAPReceipt == null || !StandInStore.issued.Contains(unityIAPReceipt)) {
				throw new IAPSecurityException("Receipt not issued by the store");
			}
		}
	}

	// In the game these two are generated from the store keys; here they hold no data.
	public class GooglePlayTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	public class AppleTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}
}
