// Stand-in for the engine's billing service (UnityEngine.Purchasing): products come from the store listing the host
// registers; it answers unpaid: a purchase fails unless a test's own call has set pays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Builds products from the registered listing and answers a purchase by the pays flag. Every
	/// listener callback runs inside the method that triggers it.
	/// </summary>
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AmazonApps { public const string Name = "AmazonApps"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class MacAppStore { public const string Name = "MacAppStore"; }

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class ProductDefinition { public string id; public ProductType type; }

	public class ProductMetadata
	{
		public string localizedTitle, localizedDescription, isoCurrencyCode, localizedPriceString;
		public decimal localizedPrice;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase => metadata != null;
	}

	public class ProductCollection
	{
		public Product[] all;
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs { public Product purchasedProduct; }

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The store IDs are ignored, so a product matches the listing only by its own id,
			// while Unity maps each store's ID to the product.
			products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>The store's listing: metadata of each product id that can be bought.</summary>
		public static readonly Dictionary<string, ProductMetadata> listing = new Dictionary<string, ProductMetadata>();
		/// <summary>Whether the store takes payments; only a test's own call sets it.</summary>
		public static bool pays;

		class Controller : IStoreController, IExtensionProvider
		{
			internal IStoreListener listener;
			public ProductCollection products { get; internal set; }
			public void InitiatePurchase(Product product)
			{
				// The answer comes inside this call and the ProcessPurchase result is dropped,
				// while Unity answers later and keeps a Pending purchase open.
				if (pays) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var all = builder.products.Select(d => new Product { definition = d, metadata = listing.TryGetValue(d.id, out var m) ? m : null }).ToArray();
			if (!all.Any(p => p.availableToPurchase)) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
			var controller = new Controller { listener = listener, products = new ProductCollection { all = all } };
			listener.OnInitialized(controller, controller);
		}
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IStoreConfiguration { }
}
