// Stand-in for Unity IAP, a billing service: initialisation answers with the configured products a
// frame later (store-specific id = the GooglePlay id), and every purchase is declined (unpaid).
// Only a test's own call to UnityPurchasing.ApproveNextPurchaseForTest lets one purchase pay; its
// receipt is signed with the SHA-256 of its data in hex, which the server stand-in checks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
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
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IPurchasingModule { }

	public enum ProductType { Consumable }
	public enum FakeStoreUIMode { StandardUser }
	public enum PurchaseProcessingResult { Complete }
	public enum InitializationFailureReason { }
	public enum PurchaseFailureReason { PaymentDeclined }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		public FakeStoreUIMode useFakeStoreUIMode;
		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string store in stores) byStore[store] = id; }
		internal string For(string store) { return byStore.TryGetValue(store, out string id) ? id : null; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new ProductDefinition { id = id, storeSpecificId = storeIDs.For(GooglePlay.Name) ?? id });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		internal static int approved;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, builder);
			Engine.nextFrame.Add(() => listener.OnInitialized(store, store));
		}

		/// <summary>Test only: lets the next purchase pay. Nothing else makes the store pay.</summary>
		public static void ApproveNextPurchaseForTest() { approved++; }
	}

	class Store : IStoreController, IExtensionProvider
	{
		readonly IStoreListener listener;
		readonly ProductCollection collection = new ProductCollection();

		public Store(IStoreListener listener, ConfigurationBuilder builder)
		{
			this.listener = listener;
			foreach (ProductDefinition d in builder.products) collection.all.Add(new Product { definition = d, availableToPurchase = true });
		}

		public ProductCollection products { get { return collection; } }
		public T GetExtension<T>() where T : IStoreExtension { return default(T); }

		public void InitiatePurchase(Product product)
		{
			if (UnityPurchasing.approved == 0)
			{
				Engine.nextFrame.Add(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
				return;
			}
			UnityPurchasing.approved--;
			string transaction = Guid.NewGuid().ToString("N");
			string data = JsonSerializer.Serialize(new Dictionary<string, object> {
				{ "orderId", transaction }, { "productId", product.definition.storeSpecificId },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseToken", Guid.NewGuid().ToString("N") } });
			string signature = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(data)));
			string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", data }, { "signature", signature } });
			product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", GooglePlay.Name }, { "TransactionID", transaction }, { "Payload", payload } });
			Engine.nextFrame.Add(() => listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }));
		}

		public void ConfirmPendingPurchase(Product product) { Console.WriteLine("Store: purchase of " + product.definition.id + " confirmed"); }
	}
}
