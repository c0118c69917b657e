// Stand-in for Unity IAP (UnityEngine.Purchasing): a plain store that answers unpaid; only a test's own call makes the next purchase pay.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined, DuplicateTransaction }
	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IPurchasingModule { }
	public interface IStoreConfiguration { }
	public interface IStoreExtension { }

	public interface IAppleConfiguration : IStoreConfiguration
	{
		string appReceipt { get; }
		bool canMakePayments { get; }
	}

	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

	public interface ITransactionHistoryExtensions : IStoreExtension
	{
		string GetLastStoreSpecificPurchaseErrorCode();
		PurchaseFailureDescription GetLastPurchaseFailureDescription();
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	/// <summary>Store-specific ids; the caller makes one but adds none.</summary>
	public class IDs { }

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)UnityPurchasing.store; }

		/// <summary>
		/// The product type is ignored and not kept on the definition, unlike Unity IAP, whose
		/// ProductDefinition records it.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition { id = id });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
	}

	/// <summary>AddProduct gives the store no prices, so it has none to answer: no currency, price 0.</summary>
	public class ProductMetadata
	{
		public string localizedTitle, localizedDescription, isoCurrencyCode, localizedPriceString;
		public decimal localizedPrice;
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		public Product[] all { get; internal set; }
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public class PurchaseFailureDescription
	{
		public PurchaseFailureReason reason { get; internal set; }
		public string message { get; internal set; }
	}

	public static class UnityPurchasing
	{
		internal static Store store = new Store();

		static UnityPurchasing()
		{
			EngineHost.OnReset += () => store = new Store();
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Debug.Log("[Purchasing] Initialize " + builder.products.Count + " products");
			if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
			store.listener = listener;
			store.products = new ProductCollection
			{
				all = builder.products.Select(d => new Product
				{
					definition = d, availableToPurchase = true,
					metadata = new ProductMetadata { localizedTitle = d.id, localizedDescription = d.id }
				}).ToArray()
			};
			// OnInitialized is called before Initialize returns, whereas Unity IAP calls it later,
			// once the store has answered.
			listener.OnInitialized(store, store);
		}

		/// <summary>Test only: the next InitiatePurchase pays, and ProcessPurchase gets a Google Play receipt.</summary>
		public static void TestApproveNextPurchase(string transactionId = "TEST-1") { store.approve = transactionId; store.fail = null; }

		/// <summary>Test only: the next InitiatePurchase fails with that reason.</summary>
		public static void TestFailNextPurchase(PurchaseFailureReason reason) { store.fail = reason; store.approve = null; }
	}

	internal class Store : IStoreController, IExtensionProvider, IAppleConfiguration, IAppleExtensions, ITransactionHistoryExtensions
	{
		internal IStoreListener listener;
		internal string approve;
		internal PurchaseFailureReason? fail;
		PurchaseFailureDescription lastFailure;

		public ProductCollection products { get; internal set; }
		public string appReceipt { get { return string.Empty; } }
		/// <summary>
		/// Always true, whereas on Apple platforms Unity IAP reports whether the device allows
		/// payments.
		/// </summary>
		public bool canMakePayments { get { return true; } }

		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		/// <summary>
		/// Reports success at once and replays no purchases, whereas Unity IAP sends restored
		/// purchases through ProcessPurchase.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) { Debug.Log("[Purchasing] RestoreTransactions"); callback(true); }

		public string GetLastStoreSpecificPurchaseErrorCode() { return lastFailure.reason.ToString(); }
		public PurchaseFailureDescription GetLastPurchaseFailureDescription() { return lastFailure; }

		// The answer comes on the next frame, as a real store answers after its own dialog.
		public void InitiatePurchase(Product product)
		{
			Debug.Log("[Purchasing] InitiatePurchase " + product.definition.id);
			string tid = approve;
			PurchaseFailureReason reason = fail ?? PurchaseFailureReason.PaymentDeclined;
			approve = null; fail = null;
			PluginTimer.After(0, () =>
			{
				if (tid == null)
				{
					lastFailure = new PurchaseFailureDescription { reason = reason, message = reason == PurchaseFailureReason.PaymentDeclined ? "Payment declined: this store takes no payment." : reason.ToString() };
					Debug.Log("[Purchasing] Purchase failed " + product.definition.id + ": " + reason);
					listener.OnPurchaseFailed(product, reason);
					return;
				}
				string json = "{\"orderId\":\"" + tid + "\",\"packageName\":\"" + Application.identifier + "\",\"productId\":\"" + product.definition.id
					+ "\",\"purchaseState\":0,\"purchaseToken\":\"token-" + tid + "\"}";
				string signature = Convert.ToBase64String(Encoding.UTF8.GetBytes("signature-" + tid));
				string payload = "{\"json\":\"" + Escape(json) + "\",\"signature\":\"" + signature + "\"}";
				product.transactionID = tid;
				product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + tid + "\",\"Payload\":\"" + Escape(payload) + "\"}";
				Debug.Log("[Purchasing] Purchase paid " + product.definition.id + " " + tid);
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\"", "\\\""); }
	}
}
